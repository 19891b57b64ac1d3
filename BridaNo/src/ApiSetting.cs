using BridaNo.Properties;

namespace BridaNo
{
    /// <summary>
    /// The launcher's run state (test mode, login state) and its site URLs: the vendor site, or in test
    /// mode the site root set as UrlCheck in Properties.Settings (the config points it at the shop stand-in).
    /// </summary>
    static class ApiSetting
    {
        public enum modeKbn
        {
            SOGOTEST = 1,
            ML_NOT_TESTMODE = 2,
            ML_TESTMODE = 3
        }

        public const string SITE_PAGE_EX_XML = "version.xml";
        public const string SITE_PAGE_PM_XML = "version.xml";
        public const string SITE_PAGE_ES_XML = "version.xml";

        public static bool TEST_MODE { get; set; }

        public static bool LOGIN_STATE { get; set; }

        /// <summary>Prime-only menu; never switched on.</summary>
        public static bool PRIME_ONLY { get; } = false;

        private static string SiteUrl()
        {
            return TEST_MODE ? Settings.Default.UrlCheck : "https://www.vendor.example/";
        }

        /// <summary>The thumbnail URL the server gives for a product without an image (not fetched).</summary>
        public static string ImgUrl()
        {
            return SiteUrl() + "img/noimage.png";
        }

        public static string ConChkUrl()
        {
            return SiteUrl() + "ConChk/";
        }

        public static string VerInfoXml_EX()
        {
            return SiteUrl() + "software/exceed/";
        }

        public static string VerInfoXml_PM()
        {
            return SiteUrl() + "software/prim/";
        }

        public static string VerInfoXml_ES()
        {
            return SiteUrl() + "software/escon/";
        }
    }
}
