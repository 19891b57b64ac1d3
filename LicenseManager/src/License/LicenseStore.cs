/*
 * Holds the licenses the program currently knows and works out which ones were added or removed
 * when a newer list arrives. LicenseStore is a single instance created on first use. Callers set
 * lstLicense, then call checkChange or checkChange2. Both match entries by EccubeId, fill the add
 * and delete lists, stamp ActivateDate and replace lstLicense with the new list. checkChange also
 * reads LicenseManageSkip records through Serializer and leaves out entries recorded for today.
 * The query methods filter lstLicense by product code and feature map, and getCodeMeterLicense
 * looks a license up through WibuWrapper, first locally and then on remote servers, before
 * checking its expiry against the container clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace License
{
    /// <summary>
    /// One license entry. The constructor does not set bExpired; getCodeMeterLicense sets it after
    /// an ExpiredCheck.
    /// </summary>
    public class LicenseData
    {
        /// <summary>
        /// シリアル番号
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// CodeMeterActid
        /// </summary>
        public string CmActId { get; set; }

        /// <summary>
        /// 製品コード
        /// </summary>
        public string ProductCd { get; set; }

        /// <summary>
        /// ライセンスフラグ
        /// </summary>
        public uint FeatureMap { get; set; }

        /// <summary>
        /// EccubeID
        /// </summary>
        public string EccubeId { get; set; }

        /// <summary>
        /// 期限
        /// </summary>
        public string ExpiredDate { get; set; }

        /// <summary>
        /// ExpiredDate with its slashes removed, parsed as an integer. It stays 0 when ExpiredDate
        /// is empty.
        /// </summary>
        public int ExpiredDateInt { get; set; }

        /// <summary>
        /// Date handed to ExpiredCheck. It stays at default(DateTime) unless the constructor
        /// receives a non-default value, and ExpiredCheck treats that default as no license date.
        /// </summary>
        public DateTime LicenseDate { get; set; }

        /// <summary>
        /// 期限切れか
        /// </summary>
        public bool bExpired { get; set; }

        /// <summary>
        /// プロダクト名
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// ドングルかを判定する
        /// </summary> 
        public bool bDongle
        {
            get
            {
                WizardSetting _setting = WizardSetting.GetInstance();
                // Read from the shared WizardSetting on every access, so the result follows the
                // current CmDongleActId.
                return this.CmActId == _setting.CmDongleActId;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseData(string productNm,
            string serial
            , string cmActId
            , string productCd
            , uint featureMap
            , string eccubeId
            , string expireddate = ""
            , DateTime expDateTime = new DateTime())
        {
            Serial = serial;
            CmActId = cmActId;
            ProductCd = productCd;
            FeatureMap = featureMap;
            EccubeId = eccubeId;
            ExpiredDate = expireddate;
            ProductName = productNm;

            // Text in yyyy/MM/dd form becomes an eight-digit integer in yyyyMMdd order. Any other
            // non-digit character makes int.Parse throw FormatException.
            if (expireddate != "") ExpiredDateInt = int.Parse(expireddate.Replace("/", ""));
            if (expDateTime.CompareTo(new DateTime()) != 0)
            {
                LicenseDate = expDateTime;
            }
        }
    }

    /// <summary>
    /// Marks an EccubeId to be left out of checkChange's add and delete lists on the day it was
    /// created. It is written and read with BinaryFormatter through Serializer, which is why it is
    /// Serializable.
    /// </summary>
    [Serializable]
    public class LicenseManageSkip
    {
        /// <summary>
        /// EccubeID
        /// </summary>
        public string EccubeId { get; set; }

        /// <summary>
        /// ActivateData
        /// </summary>
        public string ActivateDate { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseManageSkip(string eccubeId)
        {
            EccubeId = eccubeId;
            // Stored as yyyyMMdd text, which checkChange parses as an integer and compares with
            // today's value.
            ActivateDate = DateTime.Now.ToString("yyyyMMdd");
        }
    }

    /// <summary>
    /// LICENSE情報保持クラス
    /// トランザクション格納の為Storeは使用しない
    /// </summary>
    public class LicenseStore
    {
        /// <summary>
        /// 現在のライセンス情報
        /// </summary>
        public List<LicenseData> lstLicense { get; set; }

        /// <summary>
        /// アクティベート予定の新規追加分
        /// </summary>
        private List<LicenseData> _lstAddLicense = null;
        /// <summary>
        /// Null until the first checkChange or checkChange2 call. After that it holds fresh copies
        /// of the entries that were new in the latest list.
        /// </summary>
        public List<LicenseData> LstAddLicense
        {
            get { return _lstAddLicense; }
        }

        /// <summary>
        /// アクティベート予定の削除分
        /// </summary>
        private List<LicenseData> _lstDelLicense = null;
        /// <summary>
        /// Null until the first diff. After that it holds copies of the entries that disappeared
        /// from the latest list.
        /// </summary>
        public List<LicenseData> LstDelLicense
        {
            get { return _lstDelLicense; }
        }

        private static LicenseStore _LicenseStore = null;

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards. The private
        /// constructor leaves lstLicense null, so callers must assign it before running a diff.
        /// </summary>
        public static LicenseStore GetInstanse()
        {

            if (_LicenseStore == null)
            {
                _LicenseStore = new LicenseStore();
            }

            return _LicenseStore;
        }

        /// <summary>
        /// 結果反映日
        /// </summary>
        private DateTime _activateDate;
        /// <summary>
        /// Time of the last checkChange or checkChange2 call; default(DateTime) until then.
        /// </summary>
        public DateTime ActivateDate
        {
            get { return _activateDate; }
        }

        private LicenseStore() { }

        /// <summary>
        /// 引数に現在LICENSE情報を指定し、差異をADDとDELにセットする
        /// </summary>
        /// <param name="latestLicense"></param>
        public void checkChange(List<LicenseData> latestLicense)
        {
            // Both lists are replaced rather than cleared, so lists obtained earlier from
            // LstAddLicense or LstDelLicense keep the previous result.
            _lstAddLicense = new List<LicenseData>();
            _lstDelLicense = new List<LicenseData>();

            _activateDate = DateTime.Now;

            // シリアライズファイルの生成（Timestampをつける為）を待つ為に無駄False情報をログに書き込む場合があった為
            System.Threading.Thread.Sleep(3000);
            // deserialize deletes each file it reads, so a skip record affects only the first
            // checkChange run that loads it.
            var managerSkip = Serializer.deserialize<LicenseManageSkip>("LicenseManageSkip");

            // Today as an integer in yyyyMMdd form. A skip record from any other day parses to a
            // different number and is ignored.
            ulong currentDate = ulong.Parse(DateTime.Now.ToString("yyyyMMdd"));

            // An entry counts as new when no current entry has the same EccubeId. Other fields
            // such as FeatureMap are not compared, so a changed feature map under the same
            // EccubeId shows up in neither list.
            foreach (LicenseData latest in latestLicense)
            {
                bool exists = false;
                foreach (LicenseData now in lstLicense)
                {
                    exists = (latest.EccubeId == now.EccubeId);
                    if (exists)
                        break;
                }

                if (!exists)
                {
                    bool exists_skip = false;
                    foreach (var skipItem in managerSkip)
                    {
                        if (currentDate == ulong.Parse(skipItem.ActivateDate) && latest.EccubeId == skipItem.EccubeId)
                        {
                            exists_skip = true;
                            break;
                        }

                    }
                    if (!exists_skip)
                    {
                        // The copy is built from constructor arguments only, so it does not carry
                        // LicenseDate or bExpired.
                        _lstAddLicense.Add(new LicenseData(latest.ProductName, latest.Serial, latest.CmActId, latest.ProductCd, latest.FeatureMap, latest.EccubeId, latest.ExpiredDate));
                    }
                }

            }

            // Mirrors the loop above: a current entry whose EccubeId is missing from the new list
            // becomes a deletion unless a skip record for today names it.
            foreach (LicenseData now in lstLicense)
            {
                bool exists = false;
                foreach (LicenseData latest in latestLicense)
                {
                    exists = (latest.EccubeId == now.EccubeId);
                    if (exists)
                        break;
                }

                if (!exists)
                {
                    bool exists_skip = false;
                    foreach (var skipItem in managerSkip)
                    {
                        if (currentDate == ulong.Parse(skipItem.ActivateDate) && now.EccubeId == skipItem.EccubeId)
                        {
                            exists_skip = true;
                            break;
                        }
                    }
                    if (!exists_skip)
                    {
                        _lstDelLicense.Add(new LicenseData(now.ProductName, now.Serial, now.CmActId, now.ProductCd, now.FeatureMap, now.EccubeId, now.ExpiredDate));
                    }
                }
            }

            // Must run after both loops, because they read the old lstLicense.
            updateLicense(latestLicense);

        }

        /// <summary>
        /// Runs the same diff as checkChange but without the wait and without skip records, so
        /// every difference is reported.
        /// </summary>
        public void checkChange2(List<LicenseData> latestLicense)
        {
            _lstAddLicense = new List<LicenseData>();
            _lstDelLicense = new List<LicenseData>();

            _activateDate = DateTime.Now;

            foreach (LicenseData latest in latestLicense)
            {
                bool exists = false;
                foreach (LicenseData now in lstLicense)
                {
                    exists = (latest.EccubeId == now.EccubeId);
                    if (exists)
                        break;
                }

                if (!exists)
                {
                    _lstAddLicense.Add(new LicenseData(latest.ProductName, latest.Serial, latest.CmActId, latest.ProductCd, latest.FeatureMap, latest.EccubeId, latest.ExpiredDate));
                }

            }

            foreach (LicenseData now in lstLicense)
            {
                bool exists = false;
                foreach (LicenseData latest in latestLicense)
                {
                    exists = (latest.EccubeId == now.EccubeId);
                    if (exists)
                        break;
                }

                if (!exists)
                    _lstDelLicense.Add(new LicenseData(now.ProductName, now.Serial, now.CmActId, now.ProductCd, now.FeatureMap, now.EccubeId, now.ExpiredDate));
            }

            updateLicense(latestLicense);
        }

        /// <summary>
        /// 最新LICENSE情報を現在LICENSE情報に更新する
        /// </summary>
        /// <param name="latestLicense"></param>
        public void updateLicense(List<LicenseData> latestLicense)
        {
            //古いライセンスリストをクリア
            lstLicense.Clear();
            // The old list object is emptied first, so anything else holding it sees it empty.
            // lstLicense then refers to the caller's list itself rather than a copy.
            lstLicense = latestLicense;
        }

        /// <summary>
        /// When kbn is "ADD" it counts in the add list; any other value counts in the delete list.
        /// It needs a prior checkChange or checkChange2, since both lists are null before that.
        /// </summary>
        public int getCount(string productcd, uint featuremap, string kbn)
        {
            int rtnCnt = 0;
            if (kbn == "ADD")
            {
                rtnCnt = _lstAddLicense.Where(x => x.ProductCd == productcd && x.FeatureMap == featuremap).Count();
            }
            else
            {
                rtnCnt = _lstDelLicense.Where(x => x.ProductCd == productcd && x.FeatureMap == featuremap).Count();
            }
            return rtnCnt;
        }

        public List<LicenseData> getLicenseData(string productCd, string featureMap)
        {
            // featureMap is parsed with uint.Parse once per entry checked, so a non-numeric value
            // throws unless lstLicense is empty.
            return lstLicense.FindAll(obj => (obj.ProductCd == productCd && obj.FeatureMap == uint.Parse(featureMap)));
        }

        public List<LicenseData> getUpgradeData(string productCd, string featureMap)
        {
            // Returns entries of the same product whose feature map differs from the given one.
            return lstLicense.FindAll(obj => (obj.ProductCd == productCd && obj.FeatureMap != uint.Parse(featureMap)));
        }

        public List<LicenseData> getExpiredData(string productCd, string featureMap)
        {
            // Works like getLicenseData but keeps only entries with a non-empty ExpiredDate.
            return lstLicense.FindAll(obj => (obj.ProductCd == productCd && obj.FeatureMap == uint.Parse(featureMap) && obj.ExpiredDate != ""));
        }

        /// <summary>
        /// Returns null when no local or remote license matches both productCd and featureMap.
        /// </summary>
        public LicenseData getCodeMeterLicense(string firmCd, string cmActId, string productCd, uint featureMap)
        {
            List<LicenseData> licenses = null;
            LicenseData license = null;

            //ローカルライセンスを取得する
            licenses = WibuWrapper.GetLicenseAll(uint.Parse(firmCd));

            bool licenseNothing = false;

            if (licenses.Count > 0)
            {
                license = licenses.Find(obj => (obj.ProductCd == productCd && obj.FeatureMap == featureMap));
                licenseNothing = (license == null);
            }
            else { licenseNothing = true; }

            // Remote servers are tried in list order, and the search stops at the first server
            // holding a match. bExpired is set only on the license that is returned.
            if (licenseNothing)
            {
                //ローカルライセンスが見つからない場合サーバーライセンスを探す
                var serverAdressList = WibuWrapper.GetRemoteServerList(uint.Parse(firmCd));
                foreach (string svr in serverAdressList)
                {
                   licenses = WibuWrapper.GetLicenseAllFromSvr(uint.Parse(firmCd), svr);

                    if (licenses.Count > 0)
                    {
                        license = licenses.Find(obj => (obj.ProductCd == productCd && obj.FeatureMap == featureMap));

                        if (license != null)
                        {
                            license.bExpired = ExpiredCheck(uint.Parse(firmCd),cmActId, license.Serial, license.LicenseDate, svr);
                            break;
                        }
                    }
                }
            }
            else
            {
                // An empty server name marks a local license; ExpiredCheck turns it into null for
                // GetCmBoxTimeEx.
                license.bExpired = ExpiredCheck(uint.Parse(firmCd),cmActId, license.Serial, license.LicenseDate, "");
            }

            return license;
        }

        /// <summary>
        /// Returns true (expired) by default. It returns false only when the container time was
        /// obtained and LicenseDate is either unset or on or after that time.
        /// </summary>
        public bool ExpiredCheck(uint firmCd,string cmActId,string CmboxSerial ,DateTime LicenseDate,string svr)
        {
            bool blnRtn = true;

            DateTime cmBoxTimeDateTime = WibuWrapper.GetCmBoxTimeEx(firmCd, cmActId, CmboxSerial, svr == "" ? null : svr);

            // A default result from GetCmBoxTimeEx means no container time was obtained, so the
            // license stays reported as expired.
            if (cmBoxTimeDateTime.CompareTo(new DateTime()) != 0)
            {
                if (LicenseDate.CompareTo(new DateTime()) != 0)
                {
                    // CompareTo gives -1 only when LicenseDate is earlier. For example, a license
                    // date one day after the container time gives 1 and blnRtn becomes false; one
                    // day before gives -1 and blnRtn stays true.
                    if (LicenseDate.CompareTo(cmBoxTimeDateTime) != -1)
                    {
                        blnRtn = false;
                    }
                }
                else
                {
                    blnRtn = false;
                }
            }
            return blnRtn;
        }


    }
}
