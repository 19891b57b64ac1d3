using api;

namespace AspUpChkNet2
{
    /// <summary>
    /// Site paths: version XML = SITE_PROTOCOL + ApiSetting.SITE_SERVER + SITE_URL_* + SITE_PAGE_*_XML,
    /// setup file = SITE_PROTOCOL + SITE_SERVER + setup, MyPage = ApiSetting.UrlEcCubeServer + SITE_MYPAGE_URL.
    /// </summary>
    public static class Constants
    {
        /// <summary>The test server (the shop stand-in on this machine) answers plain http.</summary>
        public static string SITE_PROTOCOL
        {
            get { return ApiSetting.GetInstance() != null && ApiSetting.GetInstance().TEST_MODE ? "http://" : "https://"; }
        }

        public const string SITE_URL = "/software/prim/";
        public const string SITE_URL_E = "/software/exceed/";
        public const string SITE_URL_ES = "/software/escon/";
        public const string SITE_PAGE_PM_XML = "version.xml";
        public const string SITE_PAGE_EX_XML = "version.xml";
        public const string SITE_PAGE_ES_XML = "version.xml";
        public const string SITE_MYPAGE_URL = "launcher/mypage.php";
    }

    public static class Util
    {
        /// <summary>The last len characters of str, like VB's Right.</summary>
        public static string Right(string str, int len)
        {
            return len >= str.Length ? str : str.Substring(str.Length - len);
        }
    }

    /// <summary>State of the last support check and the setup file found by the last update check.</summary>
    static class Globals
    {
        public static bool bSupport;
        public static string strSetUpFile;
    }
}
