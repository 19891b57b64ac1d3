/*
 * Tracks one license order, taking its product code, feature map, install kind and container from
 * the WizardSetting and CmContainerInfo singletons when it is constructed. doOrder asks
 * BelratiaEcCubeApi for a ticket ID, and getRental loads the user's rental tickets. getRental must
 * run before IsAvailableRental, IsAvailableRental2 or getRentalTicket, because it is the only code
 * that fills LstRentalTicket; until then that list is null. TicketActivate reads Ticket,
 * ContainerInfo and ProductKbn from an instance, and rewrites parts of Ticket and ContainerInfo
 * while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LicenseManager.License;
using LicenseManager;

namespace License
{
    /// <summary>
    /// チケット周り
    /// </summary>
    public partial class TicketService
    {

        /// <summary>
        /// チケット　発行/データベース登録
        /// </summary>
        public class OrderTicket
        {
            /// <summary>
            /// インストール種別
            /// </summary>
            public enum INSTALL_KBN
            {
                /// <summary>
                /// The numbers matter: TicketActivate compares WizardSetting.InstallKbn with
                /// NEW_INSTALL and UNINSTALL to decide whether the added or the removed license
                /// list refines the ticket. The alias names below share these values, so an alias
                /// compares equal to the name it repeats.
                /// </summary>
                NEW_INSTALL = 1,
                UPGRADE = 2,
                UNINSTALL = 3,
                REPAIR_LICENSE = 4,
                // WelvaVex's names for the same values (the launcher passes 1 to activate, 3 to release)
                NEW_OR_REPAIR = NEW_INSTALL, NOAUTH_REMOVE = UPGRADE, REMOVE_SOFTEND = UNINSTALL, NOAUTH_REMOVE_REGULAR = REPAIR_LICENSE
            }
            /// <summary>
            /// 製品番号
            /// </summary>
            string _ProductCd;
            /// <summary>
            /// 機能マッピング
            /// </summary>
            uint _FeatureMap;
            /// <summary>
            /// 利用者のインストール種別
            /// </summary>
            INSTALL_KBN _InstallKbn;
            /// <summary>
            /// カードコンテナ構造体
            /// </summary>
            CmContainerInfo _ContainerInfo;
            /// <summary>
            /// チケット構造体
            /// </summary>
            TicketInfomation _Ticket;
            /// <summary>
            /// プロダクト種別
            /// </summary>
            int _productKbn;

            /// <summary>
            /// レンタルチケット情報
            /// </summary>
            List<RentalTicket> _lstRentalTicket;

            /// <summary>
            /// 製品番号
            /// </summary>
            public string ProductCd { get => _ProductCd; set => _ProductCd = value; }

            /// <summary>
            /// 機能マッピング
            /// </summary>
            public uint FeatureMap { get => _FeatureMap; set => _FeatureMap = value; }

            /// <summary>
            /// 利用者のインストール種別
            /// </summary>
            public INSTALL_KBN InstallKbn { get => _InstallKbn; set => _InstallKbn = value; }

            /// <summary>
            /// カードコンテナ構造体
            /// </summary>
            public CmContainerInfo ContainerInfo { get => _ContainerInfo; }

            /// <summary>
            /// チケット構造体
            /// </summary>
            public TicketInfomation Ticket { get => _Ticket; set => _Ticket = value; }

            /// <summary>
            /// プロダクト種別
            /// </summary>
            public int ProductKbn { get => _productKbn; set => _productKbn = value; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public OrderTicket()
            {

                //ライセンス追加・修復ウィザード情報インスタンス化
                WizardSetting ws = WizardSetting.GetInstance();

                //製品番号
                _ProductCd = ws.ProductCd;

                //機能マッピング
                _FeatureMap = ws.FeatureMap;

                //利用者のインストール種別
                _InstallKbn = ws.InstallKbn;

                //CMコンテナ情報
                _ContainerInfo = CmContainerInfo.GetInstance();
                // int.Parse throws when SOFT_KIND is not a plain integer (FormatException or
                // OverflowException) or is null (ArgumentNullException), so construction fails
                // instead of leaving ProductKbn at zero.
                ProductKbn = int.Parse(ws.SOFT_KIND);
            }

            /// <summary>
            /// This stays null until getRental runs; getRentalTicket calls FindAll on it directly
            /// and throws NullReferenceException before then.
            /// </summary>
            public List<RentalTicket> LstRentalTicket
            {
                get { return _lstRentalTicket; }

            }
            /// <summary>
            /// ライセンスチケットを発行します
            /// </summary>
            /// <returns></returns>
            public BelratiaApiResult.ticketIdResult doOrder()
            {
                // getTicketId overwrites this by-value argument before reading it, so the value
                // passed here has no effect.
                bool logout = false;

                // ライセンスチケットIDを発行
                return BelratiaEcCubeApi.GetEcCubeApi().getTicketId(new BelratiaApiRequest.getTicketIdParam(this), logout);
            }

            /// <summary>
            /// レンタル情報を取得
            /// </summary>
            public void getRental()
            {
                // getRentalTicket overwrites this by-value argument before reading it, so the
                // value passed here has no effect.
                bool logout = false;

                // レンタルチケット情報を取得
                BelratiaApiResult.RentalTicketResult rentalTicketResult = BelratiaEcCubeApi.GetEcCubeApi().getRentalTicket(
                    new BelratiaApiRequest.getRentalTicketParam(this),
                    logout);

                // The list is replaced before the status check, so a null or failed result leaves
                // an empty list rather than null. In that case IsAvailableRental returns false and
                // getRentalTicket returns null.
                this._lstRentalTicket = new List<RentalTicket>();
                if (rentalTicketResult == null || rentalTicketResult.status != (int)CmCast.E_ERR_KBN.E_ERR_KBN_NONE)
                {
                    return;
                }
                // The result holds parallel arrays read with the same index i. ticketId sets the
                // count, so every other array needs at least that many entries, otherwise indexing
                // throws.
                for (int i = 0; i < rentalTicketResult.ticketId.Count(); i++)
                {
                    this._lstRentalTicket.Add(new RentalTicket(rentalTicketResult.ticketId[i],
                                rentalTicketResult.itemIdentification[i],
                                rentalTicketResult.ExpiredDate[i],
                                rentalTicketResult.RentalKbn[i],
                                rentalTicketResult.EccubeId[i]));
                }

            }
            /// <summary>
            /// チケットIDでレンタル情報が取得可能かチェックします
            /// </summary>
            /// <param name="ticketId">チケットID</param>
            /// <returns></returns>
            public bool IsAvailableRental(string ticketId)
            {
                // Returns true only if rentals are loaded, at least one exists, and none has this
                // ticketId with RentalKbn NEW. Example: with two rentals, a match on ticketId with
                // a kind other than NEW still gives true, a match with NEW gives false, and an
                // empty or null list gives false.
                bool ret = false;

                if (this._lstRentalTicket != null
                    && !this.LstRentalTicket.Exists(obj => (obj.ticketId == ticketId && obj.RentalKbn == RentalTicket.ticketKbn.NEW)))
                {
                    if (this._lstRentalTicket.Count > 0)
                    {
                        ret = true;
                    }
                }
                return ret;
            }
            /// <summary>
            /// チケットIDでレンタル情報が取得可能かチェックします
            /// </summary>
            /// <param name="ticketId">チケットID</param>
            /// <returns></returns>
            public bool IsAvailableRental2(string ticketId)
            {
                // Works like IsAvailableRental, except that any entry with this ticketId gives
                // false, whatever its RentalKbn.
                bool ret = false;

                if (this._lstRentalTicket != null
                    && !this.LstRentalTicket.Exists(obj => (obj.ticketId == ticketId)))
                {
                    if (this._lstRentalTicket.Count > 0)
                    {
                        ret = true;
                    }
                }
                return ret;

            }
            /// <summary>
            /// レンタル区分でレンタル情報を返却します
            /// 取得できない場合は null を返します
            /// </summary>
            /// <param name="kbn">レンタル区分</param>
            /// <returns>レンタル情報</returns>
            public RentalTicket getRentalTicket(RentalTicket.ticketKbn kbn)
            {
                // Keeps the rentals of kind kbn and sorts them by ExpiredDateInt, newest first, so
                // the one with the latest expiry wins. OrderByDescending is stable, so on a tie
                // the earlier entry in the list wins.
                List<RentalTicket> list = this.LstRentalTicket.FindAll(obj => (obj.RentalKbn == kbn)).OrderByDescending(x => x.ExpiredDateInt).ToList();

                RentalTicket ret = null;

                if (list.Count > 0)
                {
                    ret = list[0];
                }
                return ret;
            }
            /// <summary>
            /// Makes the same latest-expiry pick over the list it is given, but takes every kind
            /// except FREE. It returns null when nothing is left, and plst must not be null.
            /// </summary>
            public RentalTicket getRentalTicketByExipireDate(List<RentalTicket> plst)
            {
                List<RentalTicket> list = plst.FindAll(obj => obj.RentalKbn != RentalTicket.ticketKbn.FREE).OrderByDescending(x => x.ExpiredDateInt).ToList();

                RentalTicket ret = null;

                if (list.Count > 0)
                {
                    ret = list[0];
                }
                return ret;
            }

        }


    }
}
