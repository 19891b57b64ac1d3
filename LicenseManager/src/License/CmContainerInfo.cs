/*
 * Keeps one process-wide record of the license container the wizard works with: box serial, host
 * name, CmAct id, dongle flag and, outside login, whether the install is new, an upgrade, or a
 * repair or uninstall of a present license. GenerateInstance builds it once and afterwards returns
 * the same object whatever arguments follow. RefreshInstance always rebuilds it with a REFRESH
 * search, Close drops it, and GetInstance only reads it. The constructor finds the serial through
 * WibuWrapper, splits the text on '|' into serial and EccubeId, and writes EccubeId into the
 * shared WizardSetting. It then classifies the install from the cached serial list.
 */
namespace License
{
    using System.Collections.Generic;
    using static License.WibuWrapper;

    /// <summary> CmContainerInformation  </summary>
    public class CmContainerInfo
    {
        /// <summary>
        /// The single shared instance. It is set by GenerateInstance only while empty, replaced by
        /// RefreshInstance, and cleared by Close.
        /// </summary>
        private static CmContainerInfo _CmContainerInfo = null;
        /// <summary>
        /// There is no initializer, so the serial is null until a constructor fills it. The
        /// two-argument constructor never does.
        /// </summary>
        private string _CmBoxSerial;
        private string _HostName = string.Empty;
        /// <summary>
        /// The install flags start false and are changed only by the install classification. After
        /// a LOGIN build, or for INSTALL_KBN.UPGRADE, all three stay false.
        /// </summary>
        private bool _IsNewInstall = false;
        private bool _IsUpgrade = false;
        private bool _IsRepairOrUnInstall = false;
        private bool _IsDongle = false;
        private string _CmActId = string.Empty;

        /// <summary>serialのリスト</summary>
        private List<SerialBoxLicense> serialStore { get; set; }

        /// <summary> Instance Generate </summary>
        /// <returns>インスタンス</returns>
        public static CmContainerInfo GenerateInstance(uint firmCd, string cmActId, string productCd, uint featureMap, SEARCH_KBN kbn)
        {
            // Arguments are used only on the first call. Once an instance exists they are ignored,
            // so a later call with another product code still returns the earlier container data;
            // RefreshInstance is the way to rebuild.
            if (_CmContainerInfo == null)
            {
                _CmContainerInfo = new CmContainerInfo(firmCd, cmActId, productCd, featureMap, kbn);
            }

            return _CmContainerInfo;
        }

        /// <summary> Instance Generate  リフレッシュ機能の場合</summary>
        /// <returns>インスタンス</returns>
        public static CmContainerInfo RefreshInstance(uint firmCd, string cmActId, string productCd, uint featureMap)
        {
            // The old instance is dropped before the new one is built, so if the constructor
            // throws, GetInstance returns null rather than the previous data.
            _CmContainerInfo = null;
            _CmContainerInfo = new CmContainerInfo(firmCd, cmActId, productCd, featureMap, SEARCH_KBN.REFRESH);
            return _CmContainerInfo;
        }

        /// <summary> Instances Close </summary>
        public static void Close()
        {
            _CmContainerInfo = null;
        }

        /// <summary> Instance Getter </summary>
        /// <returns>インスタンス</returns>
        public static CmContainerInfo GetInstance()
        {
            // Never builds an instance. It returns null before GenerateInstance or RefreshInstance
            // has run, and after Close.
            return _CmContainerInfo;
        }

        /// <summary> SerialBox Protperty </summary>
        public string CmBoxSerial
        {
            get
            {
                return _CmBoxSerial;
            }

            set
            {
                this._CmBoxSerial = value;
            }
        }

        /// <summary> HostName Protperty </summary>
        public string HostName
        {
            get
            {
                return this._HostName;
            }

            set
            {
                this._HostName = value;
            }
        }

        /// <summary> IsNew Protperty </summary>
        public bool IsNewInstall
        {
            get
            {
                return this._IsNewInstall;
            }
        }

        /// <summary> IsUpGrade Protperty </summary>
        public bool IsUpgrade
        {
            get
            {
                return this._IsUpgrade;
            }
        }

        /// <summary> IsRepair Protperty </summary>
        public bool IsRepairOrUnInstall
        {
            get
            {
                return this._IsRepairOrUnInstall;
            }
        }

        /// <summary> IsDongle Protperty </summary>
        public bool IsDongle
        {
            get
            {
                return this._IsDongle;
            }
        }

        /// <summary> CmAct Protperty </summary>
        public string CmActId
        {
            get
            {
                return _CmActId;
            }

            set
            {
                this._CmActId = value;
            }
        }

        /// <summary>constructor</summary>
        private CmContainerInfo(uint firmCd, string cmActId, string productCd, uint featureMap, SEARCH_KBN kbn)
        {
            // Building an instance reads WizardSetting for the CmAct ids, firm code, install kbn,
            // feature map and SOFT_KIND. It also overwrites WizardSetting.EccubeId, so
            // construction changes that shared setting.
            WizardSetting wizardSetting = WizardSetting.GetInstance();

            // LOGIN does not search with the cmActId argument. It tries wizardSetting.CmActId,
            // then CmDongleActId, each matched on both product code and feature map.
            if (kbn == SEARCH_KBN.LOGIN)
            {
                SEARCH_KBN kbnNew = SEARCH_KBN.PRO_AND_FEATURE;
                string[] cmactidArr = new string[] { wizardSetting.CmActId, wizardSetting.CmDongleActId };
                string cmSerialEccube = string.Empty;
                foreach (string str in cmactidArr)
                {
                    // For each id the local server is queried first. Only when that returns empty
                    // are the remote servers from GetRemoteServerList tried, in list order, until
                    // one returns a serial. The remote list is fetched with
                    // wizardSetting.CmActFirmCd, while each lookup uses the firmCd argument.
                    cmSerialEccube = this.GetCmBoxSerial(firmCd, str, productCd, featureMap, kbnNew, "localhost");
                    if (cmSerialEccube == string.Empty)
                    {
                        List<string> lstServer = WibuWrapper.GetRemoteServerList(wizardSetting.CmActFirmCd);
                        foreach (string server in lstServer)
                        {
                            cmSerialEccube = this.GetCmBoxSerial(firmCd, str, productCd, featureMap, kbnNew, server);
                            if (cmSerialEccube != string.Empty)
                            {
                                break;
                            }
                        }
                    }

                    // The first non-empty result wins, so a match under CmActId means the dongle
                    // id is never searched.
                    if (cmSerialEccube != string.Empty)
                    {
                        break;
                    }
                }

                // The result is the serial and the EccubeId joined by '|'. For example "S1|E9"
                // gives serial "S1" and EccubeId "E9", while "S1" alone gives an empty EccubeId.
                // When nothing matched, the split yields a single empty element, so both end up
                // empty rather than null.
                string[] strAyyay = cmSerialEccube.Split('|');
                this._CmBoxSerial = strAyyay[0];
                wizardSetting.EccubeId = strAyyay.Length > 1 ? strAyyay[1] : string.Empty;
            }
            else
            {
                // Non-LOGIN builds read the local serial list once and cache it in serialStore.
                // Both the serial lookup and judgeInstallKbn2 search this list instead of querying
                // again, and only localhost is consulted.
                this.serialStore = WibuWrapper.GetLstSerialByProductCd(firmCd, cmActId, productCd, "localhost");

                // GetCmBoxSerial2 returns empty when no entry matches, which leaves the serial and
                // EccubeId empty, as in the LOGIN path.
                string[] strAyyay = this.GetCmBoxSerial2(this.serialStore, productCd, featureMap, kbn).Split('|');
                this._CmBoxSerial = strAyyay[0];
                wizardSetting.EccubeId = strAyyay.Length > 1 ? strAyyay[1] : string.Empty;
                // In this branch kbn is never LOGIN, so install classification runs for every
                // non-LOGIN build. It depends on serialStore, which only this branch fills.
                if (kbn != SEARCH_KBN.LOGIN)
                {
                    this.judgeInstallKbn2(firmCd, cmActId, productCd, featureMap);
                }
            }

            this._HostName = System.Environment.MachineName;
            // IsDongle compares the cmActId argument, not the id that produced a LOGIN match.
            // After LOGIN it therefore reflects what the caller passed.
            this._IsDongle = (cmActId == wizardSetting.CmDongleActId) ? true : false;
            this._CmActId = cmActId;
        }

        /// <summary>constructor(カセット情報を取得しない場合)</summary>
        private CmContainerInfo(uint firmCd, string cmActId)
        {
            // Sets only host name, dongle flag and CmActId. The serial stays null, serialStore
            // stays null and every install flag stays false.
            WizardSetting wizardSetting = WizardSetting.GetInstance();
            this._HostName = System.Environment.MachineName;
            this._IsDongle = (cmActId == wizardSetting.CmDongleActId) ? true : false;
            this._CmActId = cmActId;
        }

        /// <summary>CmContainerSerial存在チェック（完全一致）</summary>
        /// <param name="firmCd">FIRM_CD</param>
        /// <param name="cmActId">CmActId</param>
        /// <param name="productCd">プロダクトコード</param>
        /// <param name="featureMap">フィーチャーマップ</param>
        /// <param name="kbn">サーチ区分 0:None 1:Productのみ、2:プロダクトコードとFeatureMap</param>
        /// <param name="server">サーバー</param>
        /// <returns>SerialNo</returns>
        private string GetCmBoxSerial(uint firmCd, string cmActId, string productCd, uint featureMap, SEARCH_KBN kbn, string server, bool upgrade = false)
        {
            // strSerial starts empty and only the listed search cases overwrite it, so NONE, and
            // any kbn not handled below such as LOGIN, returns empty.
            string strSerial = string.Empty;
            switch (kbn)
            {
                case SEARCH_KBN.PRODUCT_CD:
                    // プロダクトコードのみ

                    if (!upgrade)
                    {
                        // Without upgrade the product-only search passes feature map 0 and false
                        // as the fifth argument. With upgrade it passes the real feature map,
                        // still with false.
                        strSerial = WibuWrapper.GetSerialByProductCdAndFeatureMap(
                            firmCd,
                            cmActId,
                            productCd,
                            0,
                            false,
                            server,
                            upgrade);
                    }
                    else
                    {
                        // 20131006 バージョンアップの場合はFeatureMapを条件にいれること
                        strSerial = WibuWrapper.GetSerialByProductCdAndFeatureMap(
                            firmCd,
                            cmActId,
                            productCd,
                            featureMap,
                            false,
                            server,
                            upgrade);
                    }

                    break;
                // PRO_AND_FEATURE and REFRESH make the same call with the fifth argument true;
                // they differ only in which caller selects them.
                case SEARCH_KBN.PRO_AND_FEATURE:

                    // プロダクトコードとFeatureMap
                    strSerial = WibuWrapper.GetSerialByProductCdAndFeatureMap(
                        firmCd,
                        cmActId,
                        productCd,
                        featureMap,
                        true,
                        server,
                        upgrade);

                    break;
                case SEARCH_KBN.REFRESH:

                    // リフレッシュは従来の処理
                    strSerial = WibuWrapper.GetSerialByProductCdAndFeatureMap(
                        firmCd,
                        cmActId,
                        productCd,
                        featureMap,
                        true,
                        server,
                        upgrade);
                    break;
                case SEARCH_KBN.NONE:
                    break;
            }

            return strSerial;
        }

        /// <summary>CmContainerSerial存在チェック（完全一致）</summary>
        /// <param name="data">シリアル一覧</param>
        /// <param name="productCd">プロダクトコード</param>
        /// <param name="featureMap">フィーチャーマップ</param>
        /// <param name="kbn">サーチ区分 0:None 1:Productのみ、2:プロダクトコードとFeatureMap</param>
        /// <returns>SerialNo</returns>
        private string GetCmBoxSerial2(List<SerialBoxLicense> data, string productCd, uint featureMap, SEARCH_KBN kbn, bool upgrade = false)
        {
            // Searches the cached list in memory instead of calling WibuWrapper. List.Find returns
            // the first matching entry, so when entries repeat, the earliest one wins.
            SerialBoxLicense outdata = null;
            switch (kbn)
            {
                case SEARCH_KBN.PRODUCT_CD:
                    // プロダクトコードのみ
                    if (!upgrade)
                    {
                        // Only the product code has to match, so any feature map qualifies. For
                        // example, with entries (P1, 3) and (P1, 7), a search for P1 returns (P1,
                        // 3).
                        outdata = data.Find(obj => obj.Productcd == productCd);
                    }
                    else
                    {
                        // 20131006 バージョンアップの場合はFeatureMapを条件にいれること
                        outdata = data.Find(obj => obj.Productcd == productCd && obj.Featuremap == featureMap);
                    }

                    break;
                case SEARCH_KBN.PRO_AND_FEATURE:

                    // プロダクトコードとFeatureMap
                    outdata = data.Find(obj => obj.Productcd == productCd && obj.Featuremap == featureMap);

                    break;
                case SEARCH_KBN.REFRESH:

                    // プロダクトコードとFeatureMap
                    outdata = data.Find(obj => obj.Productcd == productCd && obj.Featuremap == featureMap);
                    break;
                case SEARCH_KBN.NONE:
                    break;
            }

            // No match, or a NONE or LOGIN search, yields an empty string. A match is turned into
            // text by the entry's ToString, which the constructor then splits on '|'.
            if (outdata != null)
            {
                return outdata.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>インストール種別判定</summary>
        /// <param name="firmCd">FIRM_CD</param>
        /// <param name="cmActId">CmActiD</param>
        /// <param name="productCd">ProductCode</param>
        /// <param name="featureMap">FeatureMap</param>
        private void judgeInstallKbn2(uint firmCd, string cmActId, string productCd, uint featureMap)
        {
            WizardSetting wizardSetting = WizardSetting.GetInstance();

            // ※すでに動いているserialBoxが存在するかどうか確認
            SerialBoxLicense sbLicense = null;
            // Branches on wizardSetting.InstallKbn, not on the search kbn. UPGRADE and any
            // unlisted value change no flag.
            switch (wizardSetting.InstallKbn)
            {
                case TicketService.OrderTicket.INSTALL_KBN.NEW_INSTALL:
                    // An entry with the same product code and feature map means the license is
                    // already present, so the install is not new.
                    sbLicense = this.serialStore.Find(obj => obj.Productcd == productCd && obj.Featuremap == featureMap);
                    this._IsNewInstall = sbLicense == null;
                    if (this._IsNewInstall)
                    {
                        // With no exact match, any entry of the same product marks an upgrade. For
                        // example, stored (P1, 3) and requested (P1, 7): the exact search misses,
                        // the product search finds (P1, 3), so IsUpgrade becomes true and
                        // IsNewInstall is reset to false.
                        sbLicense = this.serialStore.Find(obj => obj.Productcd == productCd);
                        this._IsUpgrade = sbLicense != null;
                        if (this._IsUpgrade)
                        {
                            // Only when SOFT_KIND is "0" are the serial and EccubeId replaced by
                            // the found entry's, with a null or empty Eccube becoming empty.
                            // Otherwise the serial found by the constructor's search is kept.
                            if (wizardSetting.SOFT_KIND == "0")
                            {
                                // PC版でSerialも取り直しだ
                                this._CmBoxSerial = sbLicense.Serial;
                                wizardSetting.EccubeId = string.IsNullOrEmpty(sbLicense.Eccube) ? string.Empty : sbLicense.Eccube;
                            }

                            this._IsNewInstall = false;
                        }
                    }
                    else
                    {
                        // The found entry already has the requested feature map, so this flags an
                        // upgrade only when wizardSetting.FeatureMap differs from the featureMap
                        // argument.
                        this._IsUpgrade = wizardSetting.FeatureMap == sbLicense.Featuremap ? false : true;
                    }

                    break;
                case TicketService.OrderTicket.INSTALL_KBN.UNINSTALL:
                    sbLicense = this.serialStore.Find(obj => obj.Productcd == productCd && obj.Featuremap == featureMap);
                    // Uninstall and license repair only record whether an exact match exists; the
                    // new-install and upgrade flags stay false.
                    this._IsRepairOrUnInstall = sbLicense != null;
                    break;
                case TicketService.OrderTicket.INSTALL_KBN.REPAIR_LICENSE:
                    sbLicense = this.serialStore.Find(obj => obj.Productcd == productCd && obj.Featuremap == featureMap);
                    this._IsRepairOrUnInstall = sbLicense != null;
                    break;
                case TicketService.OrderTicket.INSTALL_KBN.UPGRADE:
                    break;
            }
        }

        /// <summary>インストール種別判定</summary>
        /// <param name="firmCd">FIRM_CD</param>
        /// <param name="cmActId">CmActiD</param>
        /// <param name="productCd">ProductCode</param>
        /// <param name="featureMap">FeatureMap</param>
        private void judgeInstallKbn(uint firmCd, string cmActId, string productCd, uint featureMap)
        {
            WizardSetting wizardSetting = WizardSetting.GetInstance();

            // ※すでに動いているserialBoxが存在するかどうか確認
            string tmpSerial = string.Empty;
            // Same classification as judgeInstallKbn2, but each lookup is a fresh GetCmBoxSerial
            // query on localhost rather than a search of serialStore, so it needs no cached list.
            switch (wizardSetting.InstallKbn)
            {
                case TicketService.OrderTicket.INSTALL_KBN.NEW_INSTALL:
                    // コンテナ存在チェック
                    tmpSerial = this.GetCmBoxSerial(firmCd, cmActId, productCd, featureMap, SEARCH_KBN.PRO_AND_FEATURE, "localhost");
                    this._IsNewInstall = tmpSerial == string.Empty;
                    if (this._IsNewInstall)
                    {
                        // The product-only query passes feature map 0 without upgrade, so any
                        // feature map of the product matches.
                        tmpSerial = this.GetCmBoxSerial(firmCd, cmActId, productCd, 0, SEARCH_KBN.PRODUCT_CD, "localhost");
                        this._IsUpgrade = tmpSerial != string.Empty;

                        // バージョンアップ判定した
                        if (this._IsUpgrade)
                        {
                            if (wizardSetting.SOFT_KIND == "0")
                            {
                                // PC版でSerialも取り直しだ
                                string[] strAyyay = tmpSerial.Split('|');
                                this._CmBoxSerial = strAyyay[0];
                                wizardSetting.EccubeId = strAyyay.Length > 1 ? strAyyay[1] : string.Empty;
                            }

                            this._IsNewInstall = false;
                        }
                    }
                    else
                    {
                        string[] strLicense = tmpSerial.Split('|');
                        // The third '|'-separated field of the exact-match text is parsed as the
                        // stored feature map. Too few fields throws IndexOutOfRangeException, and
                        // non-numeric text throws FormatException.
                        this._IsUpgrade = wizardSetting.FeatureMap == uint.Parse(strLicense[2]) ? false : true;
                    }

                    break;
                case TicketService.OrderTicket.INSTALL_KBN.UNINSTALL:

                    // アンインストール・リペア・
                    tmpSerial = this.GetCmBoxSerial(firmCd, cmActId, productCd, featureMap, SEARCH_KBN.PRO_AND_FEATURE, "localhost");
                    this._IsRepairOrUnInstall = tmpSerial != string.Empty;
                    break;
                case TicketService.OrderTicket.INSTALL_KBN.REPAIR_LICENSE:

                    // アンインストール・リペア・
                    tmpSerial = this.GetCmBoxSerial(firmCd, cmActId, productCd, featureMap, SEARCH_KBN.PRO_AND_FEATURE, "localhost");
                    this._IsRepairOrUnInstall = tmpSerial != string.Empty;
                    break;
                case TicketService.OrderTicket.INSTALL_KBN.UPGRADE:
                    break;
            }
        }

        /// <summary> ContainerSerachKbn </summary>
        public enum SEARCH_KBN
        {
            /// <summary>なし（機能を取得したいのみ</summary>
            NONE = 0,

            /// <summary>プロダクトコードのみ</summary>
            PRODUCT_CD = 1,

            /// <summary>プロダクトコードとFeatureMap</summary>
            PRO_AND_FEATURE = 2,

            /// <summary>ログイン</summary>
            LOGIN = 3,

            /// <summary>Refresh process</summary>
            REFRESH = 4,

            /// <summary>WelvaVex's names: CmAct container only / every container (LOGIN search)</summary>
            CM_ONLY = PRO_AND_FEATURE, DONGLE_FIRST = LOGIN,
        }
    }
}
