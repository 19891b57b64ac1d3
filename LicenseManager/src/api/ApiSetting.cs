/*
 * Holds the endpoint URLs, storage path and test flags in one process-wide object.
 * GenerateInstance fixes them from its first argument: production defaults normally, or values
 * from the application settings when a test-mode name is passed.
 */
namespace api
{
    public class ApiSetting
    {
        static ApiSetting _ApiSetting;

        /// <summary>
        /// Kind codes exposed as strings; nothing in this class reads them.
        /// </summary>
        public readonly string DOKO_APP_TESTMODE = "1";
        public readonly string MENUELAUNCHER_NOT_TESTMODE = "2";
        public readonly string MENUELAUNCHER_TESTMODE = "3";

        private string _UrlCheck = "https://www.vendor.example/ConChk/Connection.html";
        private string _UrlEcCubeServer = "https://www.vendor.example/customer/software/";
        private string _UrlIzonXml = "https://www.vendor.example/ConChk/";
        private string _RegPath = @"Software\Example Vendor\ActivationWizard\";
        private string _SITE_SERVER = "www.vendor.example";
        private bool _TEST_MODE = false;

        /// <summary>
        /// Stays empty outside test mode, which makes checkSubScription2 use the normal server URL
        /// and adopt its token.
        /// </summary>
        private string _DummyUrlEcCubeServer = "";


        public string UrlCheck
        {
            get
            {
                return _UrlCheck;
            }
        }

        public string UrlEcCubeServer
        {
            get
            {
                return _UrlEcCubeServer;
            }
        }

        public string UrlIzonXml
        {
            get
            {
                return _UrlIzonXml;
            }
        }

        public string RegPath
        {
            get
            {
                return _RegPath;
            }
        }

        public string SITE_SERVER
        {
            get
            {
                return _SITE_SERVER;
            }
        }

        /// <summary>
        /// Only the first call's TestCmd counts; later calls return the existing instance
        /// unchanged.
        /// </summary>
        public static ApiSetting GenerateInstance(string TestCmd)
        {
            if (_ApiSetting == null)
            {
                _ApiSetting = new ApiSetting(TestCmd);
            }
            return _ApiSetting;
        }

        public bool TEST_MODE
        {
            get { return _TEST_MODE; }
        }

        public string DummyUrlEcCubeServer
        {
            get
            {
                return _DummyUrlEcCubeServer;
            }
        }

        /// <summary>
        /// Returns null until GenerateInstance has run; checkSubScription2 reads a property from
        /// it, so GenerateInstance must come first.
        /// </summary>
        public static ApiSetting GetInstance()
        {
            return _ApiSetting;
        }

        private ApiSetting(string TestCmd)
        {
            // TestCmd is compared with the enum names, because Enum.ToString gives "SOGOTEST" or
            // "ML_TESTMODE", not the numbers 1 or 3. Any other value, including ML_NOT_TESTMODE,
            // keeps the production defaults and TEST_MODE false.
            if(TestCmd == modeKbn.SOGOTEST.ToString() || TestCmd == modeKbn.ML_TESTMODE.ToString())
            {
                _UrlCheck = AspUpChkNet2.Properties.Settings.Default.UrlCheck;
                _UrlEcCubeServer = AspUpChkNet2.Properties.Settings.Default.UrlEcCubeServer;
                _RegPath = AspUpChkNet2.Properties.Settings.Default.RegPath;
                _SITE_SERVER = AspUpChkNet2.Properties.Settings.Default.TEST_SERVER;
                _UrlIzonXml = AspUpChkNet2.Properties.Settings.Default.UrlIzoXml;
                _TEST_MODE = true;
                _DummyUrlEcCubeServer = AspUpChkNet2.Properties.Settings.Default.DummyUrlEcCubeServer;
            }
        }
        public enum modeKbn
        {
            SOGOTEST = 1,
            ML_NOT_TESTMODE = 2,
            ML_TESTMODE = 3
        }
    }
}
