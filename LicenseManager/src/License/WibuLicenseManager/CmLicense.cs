/*
 * Models one license entry of a container: product data fixed at construction, plus usage counts
 * and expiration times that later setter calls fill in. The effective expiry is the earliest
 * non-zero of the expiration, borrow-expiration and usage-period times. It is recomputed against
 * the current clock on every read, so TotalLicenses and AvailableLicenses drop to zero once that
 * moment passes. Until SetUsageStatus runs, the counts are zero and Users is empty. Until an
 * expiration setter runs, the times stay zero, which means no limit, so the license never counts
 * as expired.
 */
using System;
using CodeMeter;

namespace License.WibuLicenseManager
{
    public class CmLicense
    {
        private readonly uint _firmCode;
        private readonly uint _productCode;
        private readonly uint _borrowedLicenses;
        private readonly uint _notConfirmedTransfers;
        private readonly uint _productItemReference;
        private readonly uint _licenseQuantity;
        private readonly CmLicenseTransferType _licenseBorrowType;
        private readonly CmTimeExtended _usagePeriod;
        private readonly uint _maxBorrowSeconds;
        private readonly CmContainer _cmContainer;
        private readonly string _text;
        private readonly string[] _targetCmActIds;
        /// <summary>
        /// The fields from here down change after construction: the counts and users through
        /// SetUsageStatus, and the two times through their setters.
        /// </summary>
        private uint _totalLicenses;
        private uint _availableLicenses;
        private uint _usedLicenses;
        private string[] _users;
        private CmTimeExtended _borrowExpirationTime;
        private CmTimeExtended _expirationTime;

        /// <summary>
        /// ライセンスが登録されているcontainer(box)
        /// </summary>
        public CmContainer CmContainer
        {
            get { return _cmContainer; }
        }

        /// <summary>
        /// Wibu Systems AG が割り当てた独自の番号
        /// </summary>
        public uint FirmCode
        {
            get { return _firmCode; }
        }

        /// <summary>
        /// ユニークな製品コード
        /// </summary>
        public uint ProductCode
        {
            get { return _productCode; }
        }

        /// <summary>
        /// 有効期限切れでない場合ライセンスの総数。そうでない場合、はゼロ。
        /// </summary>
        public uint TotalLicenses
        {
            // Recomputed on each read; returns 0 when IsExpired is true, whatever SetUsageStatus
            // stored.
            get { return GetLicenses(_totalLicenses); }
        }

        /// <summary>
        /// 貸借中のライセンス数
        /// </summary>
        public uint BorrowedLicenses
        {
            get { return _borrowedLicenses; }
        }

        /// <summary>
        /// 使用中のライセンス数
        /// </summary>
        public uint UsedLicenses
        {
            get { return _usedLicenses; }
        }

        /// <summary>
        /// 未使用のライセンス数
        /// </summary>
        public uint AvailableLicenses
        {
            get { return GetLicenses(_availableLicenses); }
        }

        /// <summary>
        /// 確認中のライセンス数
        /// </summary>
        public uint NotConfirmedTransfers
        {
            get { return _notConfirmedTransfers; }
        }

        /// <summary>
        /// ホスト名でユーザを表示する
        /// </summary>
        public string Users
        {
            get { return UsersToString(); }
        }

        /// <summary>
        /// ライセンス期限切れでない場合、製品項目の参照番号。そうでない場合、は0（ゼロ）。
        /// </summary>
        public uint ProductItemReference
        {
            get { return _productItemReference; }
        }

        /// <summary>
        /// 17indexまでのシリアル番号
        /// </summary>
        public ushort Mask
        {
            // Mask and Serial read through to the container, so a license built with a null
            // container throws here.
            get { return _cmContainer.Mask; }
        }

        /// <summary>
        /// Wibu 製品とユーザー固有番号 ([1-8999999])
        /// </summary>
        public uint Serial
        {
            get { return _cmContainer.Serial; }
        }

        /// <summary>
        /// 一度に消費されるライセンス数
        /// </summary>
        public uint LicenseQuantity
        {
            get { return _licenseQuantity; }
        }

        /// <summary>
        /// ライセンスが貸したり、借りたり、移動してすることができる見方を定義します。
        /// </summary>
        public CmLicenseTransferType LicenseTransferType
        {
            get { return _licenseBorrowType; }
        }

        /// <summary>
        /// 注： 借用期限のように、時々、このライセンスの有効期限は、ライセンスの実際に消費した頃を、以下の通りです。
        /// </summary>
        public CmTimeExtended EffectiveExpirationTime
        {
            // Computed fresh on each access, so IsExpired, which reads it twice, builds it twice.
            get { return GetEffectiveExpirationTime(); }
        }

        /// <summary>
        /// 秒単位で最大ローン時間
        /// </summary>
        public uint MaxBorrowSeconds
        {
            get { return _maxBorrowSeconds; }
        }

        /// <summary>
        /// ライセンス品目に記録されて、ライセンスに関連するテキストを表示
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        /// 生き残る「サポートのcmactid 'ライセンスには、オーバーライドの箱で指定、（transferlicenseblockの注Androidを参照）。
        /// </summary>
        public string[] TargetCmContainerIds
        {
            get { return _targetCmActIds; }
        }

        public CmLicense(CmContainer cmContainer, uint firmCode, uint productCode, uint productItemReference, uint licenseQuantity, CmLicenseTransferType licenseBorrowType, uint maxBorrowSeconds, string text, uint borrowedLicenses, uint notConfirmedTransfers, string[] targetCmContainerIds)
        {
            _firmCode = firmCode;
            _productItemReference = productItemReference;
            _licenseQuantity = licenseQuantity;
            _licenseBorrowType = licenseBorrowType;
            _productCode = productCode;
            _maxBorrowSeconds = maxBorrowSeconds;
            _cmContainer = cmContainer;
            _text = text;

            // These start as zero-time objects rather than null so GetMinTime can read them
            // directly; a zero time means no limit.
            _expirationTime = new CmTimeExtended();
            _borrowExpirationTime = new CmTimeExtended();
            _usagePeriod = new CmTimeExtended();
            _totalLicenses = 0;
            _availableLicenses = 0;
            _borrowedLicenses = borrowedLicenses;
            _notConfirmedTransfers = notConfirmedTransfers;
            // An empty array makes Users return "" before any usage status is set.
            _users = new string[0];
            _targetCmActIds = targetCmContainerIds;
        }

        /// <summary>
        /// Replaces all four values together. The users array is stored as passed, and a null one
        /// makes reading Users throw.
        /// </summary>
        public void SetUsageStatus(uint totalLicenses, uint availableLicenses, string[] users, uint usedLicenses)
        {
            _totalLicenses = totalLicenses;
            _availableLicenses = availableLicenses;
            _users = users;
            _usedLicenses = usedLicenses;
        }

        public void SetExpirationTime(CmTime expirationTime)
        {
            _expirationTime = new CmTimeExtended(expirationTime);
        }

        public void SetUsagePeriod()
        {
            throw new Exception("TODO: Read Usage Period.");
        }

        public void SetBorrowExpirationTime(CmTime borrowExpirationTime)
        {
            _borrowExpirationTime = new CmTimeExtended(borrowExpirationTime);
        }

        public bool IsExpired()
        {
            // No non-zero time was set, so there is no limit to pass.
            if (EffectiveExpirationTime == null) { return false; }

            // Only a time strictly after now keeps the license valid; equality counts as expired.
            // Now is turned into UTC by the DateTime constructor of CmTimeExtended.
            if (EffectiveExpirationTime.CompareTo(new CmTimeExtended(DateTime.Now)) > 0) { return false; }

            return true;
        }

        /// <summary>
        /// ライセンスの有効期限を返します。注： 借用期限のように、時々、このライセンスの有効期限は、ライセンスの実際に消費した頃を、以下の通りです。
        /// </summary>
        /// <returns></returns>
        private CmTimeExtended GetEffectiveExpirationTime()
        {
            // Starting from zero works because GetMinTime ignores zero operands. For example,
            // expiration 1000, borrow 0 and usage 500 seconds yield 500.
            CmTimeExtended earliestExpirationTime = new CmTimeExtended();

            earliestExpirationTime = earliestExpirationTime.GetMinTime(_expirationTime);
            earliestExpirationTime = earliestExpirationTime.GetMinTime(_borrowExpirationTime);
            earliestExpirationTime = earliestExpirationTime.GetMinTime(_usagePeriod);

            // All three times were zero, so null signals no expiry to callers such as IsExpired
            // and WibuWrapper.
            if (earliestExpirationTime.SecondsSince01_01_2000 == 0) { return null; }

            return earliestExpirationTime;
        }

        private uint GetLicenses(uint licenses)
        {
            // For example, a stored total of 5 reads as 0 once the effective expiry has passed.
            if (IsExpired()) { return 0; }

            return licenses;
        }

        private string UsersToString()
        {
            string strUsers = "";
            foreach (var user in _users)
            {
                // The separator goes only between entries: ["pc1","pc2"] gives "pc1|pc2", one
                // entry comes back unchanged, and none gives "".
                if (strUsers != "") { strUsers += "|"; }

                strUsers += user;
            }

            return strUsers;
        }
    }
}
