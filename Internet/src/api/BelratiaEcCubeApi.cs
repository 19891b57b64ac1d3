/*
 * Sends login, token-check, subscription and license requests to a web server and keeps the
 * answers in two process-wide login sessions: one for product kinds 0 and 1, one for kind 2. Every
 * request goes through the shared InternetManger to the URL given to GenerateEcCubeApi, and each
 * answer that carries a token is written back into the matching session. regSrvControl mirrors
 * those sessions to persisted storage through PropDataBroker, so chkToken and checkSubScription
 * reload the session from it before calling the server. checkSubScription2, checkOptSubscription
 * and checkLicnese call chkToken first, and chkToken may log in again from the stored id and
 * password.
 */
using System;
using Internet;
using Registry;

namespace api
{
    /// <summary>
    /// One instance per process; the private constructor is reached only through GenerateEcCubeApi.
    /// </summary>
    public class BelratiaEcCubeApi
    {
        /// <summary>
        /// Shared singleton sender used for every request; its out flag marks whether the server
        /// was connected.
        /// </summary>
        private InternetManger _netManger;
        /// <summary>
        /// Same object BelratiaLoginSession.GetInstance returns, so changes made here are seen by
        /// every other holder of the kind 0/1 session.
        /// </summary>
        private BelratiaLoginSession _loginStorage;
        /// <summary>
        /// Session for product kind 2; in regSrvControl it also serves any kind other than 0 or 1.
        /// </summary>
        private BelratiaLoginSession _loginStorageForESCON;
        /// <summary>
        /// Base URL for all requests except a redirected checkSubScription2; it is fixed by the
        /// first GenerateEcCubeApi call.
        /// </summary>
        private string _webServerApi;

        static BelratiaEcCubeApi _EcCubeApi;

        /// <summary>
        /// Returns null until GenerateEcCubeApi has run once.
        /// </summary>
        public static BelratiaEcCubeApi GetEcCubeApi()
        {
            return _EcCubeApi;
        }

        /// <summary>
        /// Creates the instance on the first call only; a later call with a different url still
        /// returns the first instance with its first url.
        /// </summary>
        public static BelratiaEcCubeApi GenerateEcCubeApi(string url)
        {
            if (_EcCubeApi == null)
            {
                _EcCubeApi = new BelratiaEcCubeApi(url);
            }
            return _EcCubeApi;
        }

        /// <summary>
        /// The sessions must be the shared singletons, because BelratiaLoginSession.UpdateToken
        /// writes to those static objects directly rather than to these fields.
        /// </summary>
        private BelratiaEcCubeApi(string webServerApi)
        {
            _loginStorage = BelratiaLoginSession.GenerateInstance();
            _loginStorageForESCON = BelratiaLoginSession.GenerateInstanceForESCON();
            _netManger = InternetManger.GetInstance();
            _webServerApi = webServerApi;

            //ログイン情報ファイルがない場合は作成しておく（差分アップ対応用）
            if (!AppDataManager.ExistFile(PropDataBroker.PropInfoFileName))
            {
                // With the info file absent, these reads run with PropDataBroker(false) and load
                // whatever it holds into both sessions; if "inf" cannot be opened, the sessions
                // keep their current values.
                regSrvControl("", "", "", "", "r", 0);
                regSrvControl("", "", "", "", "r", 2);

                // Any id just read is written back in "w" mode, which writes once through
                // PropDataBroker(false) and once through PropDataBroker(true).
                if(!string.IsNullOrEmpty(_loginStorage.LoginId))
                {
                    regSrvControl(_loginStorage.UserNm, _loginStorage.LoginId, _loginStorage.SecurityToken, _loginStorage.LoginPw, "w", 0, _loginStorage.UserMail);
                }
                if(!string.IsNullOrEmpty(_loginStorageForESCON.LoginId))
                {
                    regSrvControl(_loginStorageForESCON.UserNm, _loginStorageForESCON.LoginId, _loginStorageForESCON.SecurityToken, _loginStorageForESCON.LoginPw, "w", 2, _loginStorageForESCON.UserMail);
                }
            }
        }

        /// <summary>
        /// Returns true only when the server answers with status 0, either directly or after the
        /// status 8 retry. On success the session for para.ProductKbn receives the id, display
        /// name, token, password and mail, and they are persisted. A ProductKbn outside 0 to 2
        /// still returns true but stores nothing. Any exception gives false with status and message
        /// as far as they were set.
        /// </summary>
        public bool doLogin(BelratiaApiRequest.dologinParam para, out int status, out string message)
        {
            bool result = false;
            // 999 is the value callers see when the server was never reached or the call threw
            // before the response was read.
            status = 999;
            message = "";

            try
            {

                ApiSetting apiSetting = ApiSetting.GetInstance();

                // The id and password are URL encoded in the form body, so '&' or '=' in them
                // cannot change the fields the server sees.
                string send = string.Format("loginId={0}&pwd={1}&loginkbn={2}&hostname={3}&CmBoxSerial={4}&ProductCd={5}&FeatureMap={6}",
                    Uri.EscapeDataString(para.LoginId ?? ""),
                    Uri.EscapeDataString(para.Pwd ?? ""),
                    para.LoginKbn,
                    System.Environment.MachineName,
                    "",
                    "",
                    "");

                // Appended only when non-empty, so otherwise the server receives no loginMail
                // field at all.
                if(!string.IsNullOrEmpty(para.UserMail))
                {
                    send += string.Format("&loginMail={0}",
                        para.UserMail);
                }

                bool flg = true;
                string errorMessage;
                BelratiaApiResult.loginResult res = _netManger.doRequest<BelratiaApiResult.loginResult>(_webServerApi, "doLogin", send, out flg, out errorMessage);

                if (flg)
                {
                    status = res.status;
                    message = res.message;

                    if (status == 0)
                    {
                        // Kinds 0 and 1 share one session and one set of persisted slots; kind 2
                        // has its own.
                        switch (para.ProductKbn)
                        {
                            case 0:
                            case 1:
                                 _loginStorage.LoginId = para.LoginId;
                                // The display name prefers the company name and falls back to the
                                // login name when the company name is null or empty; e.g.
                                // CompanyNm "" and loginNm "abc" give "abc".
                                _loginStorage.UserNm = (res.CompanyNm == "" || res.CompanyNm == null) ? res.loginNm : res.CompanyNm;
                                _loginStorage.SecurityToken = res.token;
                                _loginStorage.LoginPw = para.Pwd;
                                _loginStorage.UserMail = para.UserMail;
                                // Persists under the same kind; for kind 0 or 1, "w" fills id0 to
                                // id3 and UserMail.
                                regSrvControl(_loginStorage.UserNm, para.LoginId, _loginStorage.SecurityToken, _loginStorage.LoginPw, "w", para.ProductKbn, _loginStorage.UserMail);
                                break;

                            case 2:
                                _loginStorageForESCON.LoginId = para.LoginId;
                                _loginStorageForESCON.UserNm = (res.CompanyNm == "" || res.CompanyNm == null) ? res.loginNm : res.CompanyNm;
                                _loginStorageForESCON.SecurityToken = res.token;
                                _loginStorageForESCON.LoginPw = para.Pwd;
                                _loginStorageForESCON.UserMail = para.UserMail;
                                regSrvControl(_loginStorageForESCON.UserNm, para.LoginId, _loginStorageForESCON.SecurityToken, _loginStorageForESCON.LoginPw, "w", para.ProductKbn, _loginStorageForESCON.UserMail);
                                break;

                            default:
                                break;
                        }

                        result = true;
                    }
                    else if (status == 8)
                    {
                        // On status 8 the request is rebuilt with res.newloginId in place of the
                        // given id, keeping the same password, and sent exactly once more; on
                        // success the new id, not para.LoginId, is stored and persisted.
                        send = string.Format("loginId={0}&pwd={1}&loginkbn={2}&hostname={3}&CmBoxSerial={4}&ProductCd={5}&FeatureMap={6}",
                                                Uri.EscapeDataString(res.newloginId ?? ""),
                                                Uri.EscapeDataString(para.Pwd ?? ""),
                                                para.LoginKbn,
                                                System.Environment.MachineName,
                                                "",
                                                "",
                                                "");
                        flg = true;
                        // Captured before res is replaced by the second response, which may not
                        // carry the field.
                        string newLoginId = res.newloginId;
                        res = _netManger.doRequest<BelratiaApiResult.loginResult>(_webServerApi, "doLogin", send, out flg, out errorMessage);

                        // From here on, status and message describe the second answer; any status
                        // other than 0 leaves result false.
                        status = res.status;
                        message = res.message;

                        if (status == 0)
                        {
                            switch (para.ProductKbn)
                            {
                                case 0:
                                case 1:
                                    _loginStorage.LoginId = newLoginId;
                                    _loginStorage.UserNm = (res.CompanyNm == "" || res.CompanyNm == null) ? res.loginNm : res.CompanyNm;
                                    _loginStorage.SecurityToken = res.token;
                                    _loginStorage.LoginPw = para.Pwd;
                                    _loginStorage.UserMail = para.UserMail;
                                    regSrvControl(_loginStorage.UserNm, newLoginId, _loginStorage.SecurityToken, _loginStorage.LoginPw, "w", para.ProductKbn, _loginStorage.UserMail);
                                    break;

                                case 2:
                                    _loginStorageForESCON.LoginId = newLoginId;
                                    _loginStorageForESCON.UserNm = (res.CompanyNm == "" || res.CompanyNm == null) ? res.loginNm : res.CompanyNm;
                                    _loginStorageForESCON.SecurityToken = res.token;
                                    _loginStorageForESCON.LoginPw = para.Pwd;
                                    _loginStorageForESCON.UserMail = para.UserMail;
                                    regSrvControl(_loginStorageForESCON.UserNm, newLoginId, _loginStorageForESCON.SecurityToken, _loginStorageForESCON.LoginPw, "w", para.ProductKbn, _loginStorageForESCON.UserMail);
                                    break;

                                default:
                                    break;
                            }
                            
                            result = true;
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Validates the stored token for para.ProductKbn and stores the refreshed one. When the
        /// server rejects it, one auto-login is tried with the stored id and password; if that
        /// fails, the session is cleared and its persisted values deleted. Returns false with no
        /// further change when the server cannot be reached or the kind is not 0, 1 or 2.
        /// </summary>
        public bool chkToken(BelratiaApiRequest.checkTokenParam para)
        {
            //非プロダクトのトークンは登録情報から取得する
            regSrvControl("", "", "", "", "r", para.ProductKbn);
            ApiSetting apiSetting = ApiSetting.GetInstance();

            string parameter = string.Format("loginId={0}&token={1}&loginkbn={2}&hostname={3}&CmBoxSerial={4}&ProductCd={5}&FeatureMap={6}",
                            para.Session.LoginId,
                            para.Session.SecurityToken,
                            para.LoginKbn,
                            System.Environment.MachineName,
                            "",
                            "",
                            "");
            

            string errorMessage = "";
            bool flg = true;
            BelratiaApiResult.checkTokenResult res = _netManger.doRequest<BelratiaApiResult.checkTokenResult>(_webServerApi, "checkToken", parameter, out flg, out errorMessage);

            bool result = false;
            if (flg)//サーバー接続
            {
                switch (para.ProductKbn)
                {
                    case 0:
                    case 1:
                        if (res.status == 0)
                        {
                            // The refreshed token replaces the old one in memory and is persisted
                            // together with the unchanged stored fields.
                            _loginStorage.SecurityToken = res.token;
                            regSrvControl(_loginStorage.UserNm, _loginStorage.LoginId, res.token, _loginStorage.LoginPw, "w", para.ProductKbn, _loginStorage.UserMail);
                            result = true;
                        }
                        else
                        {
                            //with auto-login
                            if (_loginStorage.LoginId != null)
                            {
                                // Login kind "1" is passed for the auto-login, and doLogin itself
                                // rewrites and persists the whole session when it succeeds.
                                BelratiaApiRequest.dologinParam autoLoginParam = new BelratiaApiRequest.dologinParam(_loginStorage.LoginId, _loginStorage.LoginPw, "1",para.ProductKbn, _loginStorage.UserMail);
                                int status = 0;
                                string message = "";
                                if (doLogin(autoLoginParam, out status, out message))
                                {
                                    result = true;
                                }
                                else
                                {
                                    // LoginPw is not reset in memory here; the "d" call removes
                                    // id0 to id3 and UserMail from storage.
                                    _loginStorage.LoginId = "";
                                    _loginStorage.UserNm = "";
                                    _loginStorage.SecurityToken = "";
                                    _loginStorage.UserMail = "";

                                    regSrvControl("", "", "", "", "d", para.ProductKbn);

                                }
                            }
                            else
                            {
                                // Reached only when LoginId is null; it is then set to an empty
                                // string like the other fields.
                                _loginStorage.LoginId = "";
                                _loginStorage.UserNm = "";
                                _loginStorage.SecurityToken = "";
                                _loginStorage.UserMail = "";

                                regSrvControl("", "", "", "", "d", para.ProductKbn);
                            }
                        }
                        break;

                    case 2:
                        if (res.status == 0)
                        {
                            // Same handling as kinds 0 and 1, but on the kind-2 session and the
                            // id4 to id7 slots.
                            _loginStorageForESCON.SecurityToken = res.token;
                            regSrvControl(_loginStorageForESCON.UserNm, _loginStorageForESCON.LoginId, res.token, _loginStorageForESCON.LoginPw, "w", para.ProductKbn, _loginStorageForESCON.UserMail);
                            result = true;
                        }
                        else
                        {
                            //with auto-login
                            if (_loginStorageForESCON.LoginId != null)
                            {
                                BelratiaApiRequest.dologinParam autoLoginParam = new BelratiaApiRequest.dologinParam(_loginStorageForESCON.LoginId, _loginStorageForESCON.LoginPw, "1", para.ProductKbn, _loginStorageForESCON.UserMail);
                                int status = 0;
                                string message = "";
                                if (doLogin(autoLoginParam, out status, out message))
                                {
                                    result = true;
                                }
                                else
                                {
                                    _loginStorageForESCON.LoginId = "";
                                    _loginStorageForESCON.UserNm = "";
                                    _loginStorageForESCON.SecurityToken = "";
                                    _loginStorageForESCON.UserMail = "";
                                    regSrvControl("", "", "", "", "d", para.ProductKbn);

                                }
                            }
                            else
                            {
                                _loginStorageForESCON.LoginId = "";
                                _loginStorageForESCON.UserNm = "";
                                _loginStorageForESCON.SecurityToken = "";
                                _loginStorageForESCON.UserMail = "";

                                regSrvControl("", "", "", "", "d", para.ProductKbn);
                            }
                        }
                        break;

                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// ProductKbn arrives as a string and is parsed with int.Parse in two places; a non-numeric
        /// value throws FormatException, which nothing in this method catches.
        /// </summary>
        public bool checkSubScription(BelratiaApiRequest.checkSubScriptionParam para)
        {
            //非プロダクトのトークンは登録情報から取得する
            regSrvControl("", "", "", "", "r", int.Parse(para.ProductKbn));
            ApiSetting apiSetting = ApiSetting.GetInstance();

            // Unlike checkToken, no hostname or login kind is sent, only the product code and
            // kind.
            string parameter = string.Format("loginId={0}&token={1}&ProductCd={2}&ProductKbn={3}",
                para.Session.LoginId,
                para.Session.SecurityToken,
                para.ProductCd,
                para.ProductKbn);

            string errorMessage = "";
            bool flg = true;
            BelratiaApiResult.checkSubScriptionResult res = _netManger.doRequest<BelratiaApiResult.checkSubScriptionResult>(_webServerApi, "checkSubScription", parameter, out flg, out errorMessage);

            bool result = false;
            if (flg)//サーバー接続
            {
                // The returned token is adopted before status is tested, so it replaces the
                // session token even when the check fails; UpdateToken ignores kinds outside 0 to
                // 2.
                BelratiaLoginSession.UpdateToken(int.Parse(para.ProductKbn), res.token);

                result = res.status == 0;
            }
            return result;
        }

        /// <summary>
        /// Always validates the kind-2 session first, whatever para.ProductKbn holds; if that check
        /// and its auto-login fail, no request is sent and the result is false.
        /// </summary>
        public bool checkSubScription2(BelratiaApiRequest.checkSubScription2Param para)
        {
            if (!chkToken(new BelratiaApiRequest.checkTokenParam("0",2)))
            {
                return false;
            }

            ApiSetting apiSetting = ApiSetting.GetInstance();

            string parameter = string.Format("loginId={0}&token={1}&ProductCd={2}&FeatureMap={3}&ProductKbn={4}",
                para.Session.LoginId,
                para.Session.SecurityToken,
                para.ProductCd,
                para.FeatureMap,
                para.ProductKbn);

            string errorMessage = "";
            bool flg = true;
            string reqUrl = _webServerApi;
            // A non-empty DummyUrlEcCubeServer, which ApiSetting sets only in its test modes,
            // redirects this one request away from _webServerApi.
            if(!string.IsNullOrEmpty(apiSetting.DummyUrlEcCubeServer))
            {
                reqUrl = apiSetting.DummyUrlEcCubeServer;
            }
            BelratiaApiResult.checkSubScription2Result res = _netManger.doRequest<BelratiaApiResult.checkSubScription2Result>(reqUrl, "checkSubScription2", parameter, out flg, out errorMessage);

            bool result = false;
            if (flg)//サーバー接続
            {
                // A token from a redirected request is not adopted, so the kind-2 session keeps
                // the token that chkToken just refreshed.
                if (string.IsNullOrEmpty(apiSetting.DummyUrlEcCubeServer))
                {
                    BelratiaLoginSession.UpdateToken(2, res.token);
                }

                result = res.status == 0;
            }
            return result;
        }

        /// <summary>
        /// Moves one product kind's login data between the sessions and persisted storage: "r"
        /// loads, "w" saves, "d" deletes, and any other mode does nothing. Kinds 0 and 1 use id0 to
        /// id3 and UserMail; every other kind uses id4 to id7 and UserMailEscon. The return value
        /// is always true, so callers cannot detect a failed read or write.
        /// </summary>
        private bool regSrvControl(string loginNm, string loginId, string token, string loginPw, string mode, int productKbn, string userMail = "")
        {
            bool result = true;

            ApiSetting apiSetting = ApiSetting.GetInstance();
            Crypt cObj = new Crypt();
            bool update = false;
            PropDataBroker control;

            // A read runs once; write and delete run twice, first through PropDataBroker(false)
            // and then through PropDataBroker(true).
            int cnt = 1;
            if (mode == "w" || mode == "d")
            {
                cnt++;
            }
            // Must be set before any PropDataBroker is created in the loop below.
            AppDataManager.SetFileSystemPath(PropDataBroker.CompanyName, PropDataBroker.AppName,
                PropDataBroker.PropFolder);

            for (int i = 0; i < cnt; i++)
            {
                if (mode == "r")
                {
                    // For a read the broker flag follows whether the info file exists; e.g. in the
                    // constructor's first-run path it is false.
                    update = AppDataManager.ExistFile(PropDataBroker.PropInfoFileName);
                }
                else
                {
                    update = (i == 0) ? false : true;
                }

                control = new PropDataBroker(update);

                switch (mode)
                {
                    case "w":
                        // A "w" call sets all five values for the kind, empty strings included, so
                        // it overwrites every earlier value in those slots.
                        control.CreateSubKey("inf");
                        if(productKbn == 0 || productKbn == 1)
                        {
                            control.SetValue("id" + 0, loginNm);
                            control.SetValue("id" + 1, loginId);
                            control.SetValue("id" + 2, token);
                            // Only the Crypt.encrypt form of the password is stored; the read path
                            // below reverses it with decrypt.
                            control.SetValue("id" + 3, cObj.encrypt(loginPw));
                            control.SetValue("UserMail", userMail);
                        }
                        else
                        {
                            control.SetValue("id" + 4, loginNm);
                            control.SetValue("id" + 5, loginId);
                            control.SetValue("id" + 6, token);
                            control.SetValue("id" + 7, cObj.encrypt(loginPw));
                            control.SetValue("UserMailEscon", userMail);
                        }
                        control.Close();
                        break;
                    case "r":
                        // If "inf" cannot be opened read-only, the sessions keep their in-memory
                        // values.
                        if (!control.OpenSubKey("inf", false))
                        {
                            break;
                        }
                        if(productKbn == 0 || productKbn == 1)
                        {
                            _loginStorage.UserNm = control.GetValue("id0");
                            _loginStorage.LoginId = control.GetValue("id1");
                            _loginStorage.SecurityToken = control.GetValue("id2");
                            // A null or empty password slot yields "" instead of a decrypt call.
                            if (!string.IsNullOrEmpty(control.GetValue("id3")))
                            {
                                _loginStorage.LoginPw = cObj.decrypt(control.GetValue("id3"));
                            }
                            else
                            {
                                _loginStorage.LoginPw = "";
                            }
                            if (!string.IsNullOrEmpty(control.GetValue("UserMail")))
                            {
                                _loginStorage.UserMail = control.GetValue("UserMail");
                            }
                            else
                            {
                                _loginStorage.UserMail = "";
                            }
                        }
                        else
                        {
                            _loginStorageForESCON.UserNm = control.GetValue("id4");
                            _loginStorageForESCON.LoginId = control.GetValue("id5");
                            _loginStorageForESCON.SecurityToken = control.GetValue("id6");
                            if (!string.IsNullOrEmpty(control.GetValue("id7")))
                            {
                                _loginStorageForESCON.LoginPw = cObj.decrypt(control.GetValue("id7"));
                            }
                            else
                            {
                                _loginStorageForESCON.LoginPw = "";
                            }
                            if (!string.IsNullOrEmpty(control.GetValue("UserMailEscon")))
                            {
                                _loginStorageForESCON.UserMail = control.GetValue("UserMailEscon");
                            }
                            else
                            {
                                _loginStorageForESCON.UserMail = "";
                            }
                        }
                        
                        control.Close();
                        break;
                    case "d":
                        // Opened writable; if it cannot be opened, nothing is deleted and nothing
                        // needs closing.
                        if (control.OpenSubKey("inf", true))
                        {
                            if(productKbn == 0 || productKbn == 1)
                            {
                                // k runs from 1 to 4, so k - 1 names id0 to id3; slots that read
                                // empty are skipped rather than deleted.
                                for (int k = 1; k < 5; k++)
                                {
                                    if (!string.IsNullOrEmpty(control.GetValue("id" + (k - 1))))
                                    {
                                        control.DeleteValue("id" + (k - 1));
                                    }
                                }
                                if (!string.IsNullOrEmpty(control.GetValue("UserMail")))
                                {
                                    control.DeleteValue("UserMail");
                                }
                            }
                            else
                            {
                                // k runs from 5 to 8, so k - 1 names id4 to id7; e.g. k = 5
                                // deletes "id4".
                                for (int k = 5; k < 9; k++)
                                {
                                    if (!string.IsNullOrEmpty(control.GetValue("id" + (k - 1))))
                                    {
                                        control.DeleteValue("id" + (k - 1));
                                    }
                                }
                                if (!string.IsNullOrEmpty(control.GetValue("UserMailEscon")))
                                {
                                    control.DeleteValue("UserMailEscon");
                                }
                            }

                            control.Close();
                        }
                        break;
                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null, without sending a request, when chkToken for para.ProductKbn fails.
        /// Otherwise returns the server's result object and adopts its token when the server was
        /// reached.
        /// </summary>
        public BelratiaApiResult.checkOptSubscriptionResult checkOptSubscription(BelratiaApiRequest.checkOptSubscriptionParam para, bool logout)
        {
            logout = false;

            if(!chkToken(new BelratiaApiRequest.checkTokenParam("0", para.ProductKbn)))
            {
                logout = true;
                return null;
            }
            ApiSetting apiSetting = ApiSetting.GetInstance();

            string parameter = string.Format("loginId={0}&token={1}&productKbn={2}",
                para.Session.LoginId,
                para.Session.SecurityToken,
                para.ProductKbn.ToString());
            string errorMessage;
            bool flg;
            BelratiaApiResult.checkOptSubscriptionResult res = _netManger.doRequest<BelratiaApiResult.checkOptSubscriptionResult>(_webServerApi, "checkOptSubscription", parameter, out flg, out errorMessage);
            if (flg)//サーバー接続OK
            {
                BelratiaLoginSession.UpdateToken(para.ProductKbn, res.token);
            }

            return res;
        }

        /// <summary>
        /// Same flow as checkOptSubscription, but the checkLicense request also carries ProductCd
        /// and featureMap.
        /// </summary>
        public BelratiaApiResult.checkLicenseResult checkLicnese(BelratiaApiRequest.checkLicenseParam para, bool logout)
        {
            logout = false;

            if (!chkToken(new BelratiaApiRequest.checkTokenParam("0",para.ProductKbn)))
            {
                logout = true;
                return null;
            }
            ApiSetting apiSetting = ApiSetting.GetInstance();

            string parameter = string.Format("loginId={0}&token={1}&ProductCd={2}&featureMap={3}&productKbn={4}",
                para.Session.LoginId,
                para.Session.SecurityToken,
                para.ProductCd,
                para.FeatureMap,
                para.ProductKbn.ToString());
            string errorMessage;
            bool flg;
            BelratiaApiResult.checkLicenseResult res = _netManger.doRequest<BelratiaApiResult.checkLicenseResult>(_webServerApi, "checkLicense", parameter, out flg, out errorMessage);
            if (flg)//サーバー接続OK
            {
                BelratiaLoginSession.UpdateToken(para.ProductKbn, res.token);
                
            }

            return res;
        }
    }
}
