/*
 * Holds the connection values read by InternetManger: base URL, timeout, proxy and HTTP basic
 * credentials, and a registry path. Each value is a plain get/set pair with no checks;
 * InternetManger keeps a reference to the object and writes proxy values back into it.
 */
namespace Internet
{
    public class InternetSetting
    {
        private string _BASE_URL;
        /// <summary>
        /// Milliseconds, as InternetManger assigns it to HttpWebRequest.Timeout for its base-URL
        /// requests.
        /// </summary>
        private int _TIME_OUT = 0;
        /// <summary>
        /// When InternetManger is constructed, these two proxy values are replaced by stored data
        /// if any is found.
        /// </summary>
        private string _PROXY_AUTU_USERID;
        private string _PROXY_AUTU_PASSWORD;
        private string _REG_PATH;
        private string _BASIC_USERID;
        private string _BASIC_PWD;

        /// <summary>
        /// The basic credentials default to "", which InternetManger reads as "no basic
        /// authentication".
        /// </summary>
        public InternetSetting(string base_url, int time_out, string proxy_auth_userid, string proxy_auth_password, string reg_path, string basic_uid = "",string basic_pass = "")
        {
            this._BASE_URL = base_url;
            this._TIME_OUT = time_out;
            this._PROXY_AUTU_USERID = proxy_auth_userid;
            this._PROXY_AUTU_PASSWORD = proxy_auth_password;
            this._REG_PATH = reg_path;
            this._BASIC_USERID =basic_uid;
            this._BASIC_PWD = basic_pass;
        }

        /// <summary>
        /// Leaves every string null. Null is not treated as empty by InternetManger's empty checks,
        /// so set the values before use.
        /// </summary>
        public InternetSetting()
        {
        }

        public string BASE_URL
        {
            get
            {
                return this._BASE_URL;
            }
            set
            {
                this._BASE_URL = value;
            }
        }
        public int TIME_OUT
        {
            get
            {
                return this._TIME_OUT;
            }
            set
            {
                this._TIME_OUT = value;
            }
        }
        public string PROXY_AUTU_USERID
        {
            get
            {
                return this._PROXY_AUTU_USERID;
            }
            set
            {
                this._PROXY_AUTU_USERID = value;
            }
        }
        public string PROXY_AUTU_PASSWORD
        {
            get
            {
                return this._PROXY_AUTU_PASSWORD;
            }
            set
            {
                this._PROXY_AUTU_PASSWORD = value;
            }
        }
        public string REG_PATH
        {
            get
            {
                return this._REG_PATH;
            }
            set
            {
                this._REG_PATH = value;
            }
        }
        public string BASIC_USERID
        {
            get
            {
                return this._BASIC_USERID;
            }
            set
            {
                this._BASIC_USERID = value;
            }
        }
        public string BASIC_PWD
        {
            get
            {
                return this._BASIC_PWD;
            }
            set
            {
                this._BASIC_PWD = value;
            }
        }
    }
}
