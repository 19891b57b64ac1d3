/*
 * Keeps the activation wizard's settings in one process-wide instance. GenerateInstance builds it
 * on the first call from its string arguments and the application settings, and returns that same
 * instance on every later call; GetInstance returns null until then. A demo flag of "1" picks the
 * demo variants of the check and sales URLs, the firm code, the two container IDs and the file
 * name. The server URL and registry path are the same in both modes. The constructor replaces the
 * field initializers for every field it reads from the settings.
 */
using LicenseManager.Properties;

namespace License
{
    public class WizardSetting
    {
		/// <summary>ライセンス確認API実行先サーバURL</summary>
        private string _UrlServer = "http://lc.codemeter.com/10001/gateways/";

        /// <summary>ライセンスセンターURL</summary>
		private string _UrlCheck = "https://www.vendor-site.example/";

        /// <summary>ECCUBE販売サーバURL</summary>
        private string _UrlEcCubeServer = "https://www.vendor-site.example/";

        /// <summary>レジストリパス</summary>
        private string _RegPath = @"Software\ExampleVendor\ActivationWizard\";

        /// <summary>ウィブの国番号 ライセンスアカウントごとに独自番号を割り当て</summary>
        private uint _CmActFirmCd = 6000010;

        /// <summary>USBドングルのCCD登録ID</summary>
        private string _CmDongleActId = "1000";

        /// <summary>ソフトウェアキー用のCCD登録ID</summary>
        private string _CmActId = "2002";

        /// <summary>ソフトキー,ドングルのステイタス</summary>
        private bool _ExportExchangeFiles = false;

        /// <summary>デモ／リリース モード フラグ</summary>
        private bool _DemoMode = false;

        /// <summary>製品コード</summary>
		private string _ProductCd;

        /// <summary>図番</summary>
        private uint _FeatureMap;

        /// <summary>ECCUBE ID</summary>
        private string _EccubeId;

		/// <summary>dongle有無フラグ</summary>
		private string _dongleFlg;

		/// <summary>ISIM/IKVM区分</summary>
		private string _loginkbn;

        /// <summary>インストール区分</summary>
        private TicketService.OrderTicket.INSTALL_KBN _installKbn = TicketService.OrderTicket.INSTALL_KBN.NEW_INSTALL;

        /// <summary>ソフト種別</summary>
        private string _SOFT_KIND = "0";
        private string _LifFile = "";
        private bool _MenuLauncher = false;
        private bool _UpdateRental = false;
        private bool _FltingMode = false;
        private bool _FreeTicket = false;

        /// <summary>インスタンス</summary>
        static private WizardSetting _WizardSetting = null;

        static public WizardSetting GenerateInstance(string productCd, string FeatureMap, string installKbn, string dongleFlg, string loginkbn,string softkind,string demo,bool menuLauncher=false,bool updateRent=false, bool fltingMode=false,bool freeticket=false)
        {
            // Later calls return the first instance unchanged, so their arguments are ignored,
            // even a different product code.
            if (_WizardSetting == null)
            {
                _WizardSetting = new WizardSetting(productCd, FeatureMap, installKbn, dongleFlg,loginkbn,softkind, demo, menuLauncher, updateRent, fltingMode,freeticket);
            }
            return _WizardSetting;
        }

        static public WizardSetting GetInstance()
        {
            // Returns null until GenerateInstance has run; WibuWrapper reads the container IDs
            // from here.
            return _WizardSetting;
        }


        public string UrlServer
        {
            get { return _UrlServer; }
        }

        public string UrlCheck
        {
            get { return _UrlCheck; }
        }

        public string UrlEcCubeServer
        {
            get { return _UrlEcCubeServer; }
        }

        public string RegPath
        {
            get { return _RegPath; }
        }

        public bool ExportExchangeFiles
        {
            get { return _ExportExchangeFiles; }
        }

        public uint CmActFirmCd
        {
            get { return _CmActFirmCd; }
        }

		/// <summary>USBドングルのCCD登録ID</summary>
		public string CmDongleActId
		{
			get { return _CmDongleActId; }
		}

        /// <summary>ソフトウェアキー用のCCD登録ID</summary>
        public string CmActId
        {
            get { return _CmActId; }
        }

        public bool DemoMode
        {
            get { return _DemoMode; }
            // Changing this after construction does not reselect the URLs, firm code or IDs; those
            // were fixed from the flag at construction.
            set { _DemoMode = value; }
        }

        /// <summary>製品コード</summary>
		public string ProductCd
		{
			get { return _ProductCd; }
		}

        /// <summary>図番</summary>
        public uint FeatureMap
        {
            get { return _FeatureMap; }
            // FeatureMap and EccubeId can be replaced after construction, unlike the product code.
            set { _FeatureMap = value; }
        }

        /// <summary>ECCUBE ID</summary>
        public string EccubeId
        {
            get { return _EccubeId; }
            set { _EccubeId = value; }
        }

        /// <summary>dongle有無フラグ</summary>
        public string DongleFlg
        {
            get { return _dongleFlg; }
        }

        /// <summary>ISIM/IKVM区分</summary>
        public string Loginkbn
        {
            get { return _loginkbn; }
        }

        /// <summary>インストール区分</summary>
        public TicketService.OrderTicket.INSTALL_KBN InstallKbn
        {
            get { return _installKbn; }
            // The install kind can also be reset after construction.
            set { _installKbn = value; }
        }

        public string SOFT_KIND
        {
            get { return _SOFT_KIND; }
        }

        public string LifFile
        {
            get { return _LifFile; }
        }

        public bool MenuLauncher
        {
            get { return _MenuLauncher; }
        }

        public bool UpdateRental
        {
            get { return _UpdateRental; }
        }

        public bool FltingMode
        {
            get { return _FltingMode; }
        }

        public bool FreeTicket
        {
            get { return _FreeTicket; }
        }

        private WizardSetting(string productCd, string FeatureMap, string installKbn, string dongleFlg, string loginkbn, string softkind,string demo, bool menulauncher=false, bool updateRent=false, bool fltingMode=false, bool freeticket=false)
        {
            // Only the exact string "1" turns demo mode on; "true", "0" or null give release mode.
            _DemoMode = demo == "1";

            // The server URL is read from the same setting in both modes.
            _UrlServer = Settings.Default.UrlServer;
            _UrlCheck = _DemoMode ? Settings.Default.UrlCheck_Demo : Settings.Default.UrlCheck;
            _UrlEcCubeServer = _DemoMode ? Settings.Default.UrlEcCubeServer_Demo : Settings.Default.UrlEcCubeServer;

            _RegPath = Settings.Default.RegPath;
            // A setting that is not a valid uint throws out of GenerateInstance. The static field
            // then stays null, so a later call tries again.
            _CmActFirmCd = _DemoMode ? uint.Parse(Settings.Default.FirmCd_Demo) : uint.Parse(Settings.Default.FirmCd);
            _CmDongleActId = _DemoMode ? Settings.Default.DonglCmActId_Demo : Settings.Default.DonglCmActId;
            _CmActId = _DemoMode ? Settings.Default.CmActId_Demo : Settings.Default.CmActId;

            _ProductCd = productCd;
            // For example, "12" gives 12, while null, "abc" or "-1" throws, with the same effect
            // as above.
            _FeatureMap = uint.Parse(FeatureMap);
            _dongleFlg = dongleFlg;
            // Parsing ignores case, so "new_install" matches NEW_INSTALL; a name not in the enum
            // throws.
            _installKbn = (TicketService.OrderTicket.INSTALL_KBN)System.Enum.Parse(typeof(TicketService.OrderTicket.INSTALL_KBN), installKbn, true);
            _loginkbn = loginkbn;
            _SOFT_KIND = softkind;
            // The file name follows the demo flag like the URLs and IDs above.
            _LifFile = _DemoMode ? Settings.Default.LifFileName_Demo : Settings.Default.LifFileName;

            // These optional flags default to false when the caller leaves them out.
            _MenuLauncher = menulauncher;
            _UpdateRental = updateRent;
            _FltingMode = fltingMode;
            _FreeTicket = freeticket;
        }
    }
}
