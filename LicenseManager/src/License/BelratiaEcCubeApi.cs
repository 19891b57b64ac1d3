/*
 * Wraps every call to one web API URL behind a single shared BelratiaEcCubeApi instance. The calls
 * cover login, token check, logout, ticket lookup, activation reports, license checks and
 * subscription checks, each sent as an ampersand-joined parameter string through
 * InternetManger.doRequest. Two BelratiaLoginSession singletons hold the credentials: one for
 * PRODUCT_KBN_LS_INT and PRODUCT_KBN_LS, one for PRODUCT_KBN_ESCON. regSrvControl mirrors each
 * session into a PropDataBroker store under the "inf" key with modes "r", "w" and "d". Most
 * request methods call chkToken first, which reloads the stored values, checks the token and falls
 * back to doLogin, and call updateToken after a good reply so the newest token reaches both memory
 * and store. GenerateEcCubeApi must run before GetEcCubeApi returns anything but null.
 */
using System;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using CmCast;
using System.Xml;
using Registry;


namespace License
{
    /// <summary>
    /// PridadexConnectとのAPI通信クラスを生成する。
    /// </summary>
    /// <remarks>
    /// Instance = BelratiaEcCubeApi.GenerateEcCubeApi([ApiURL]);
    /// </remarks>
    public class BelratiaEcCubeApi
    {
        #region メンバ変数  //----------------------------------------------------------
        /// <summary>
        /// Shared handler from InternetManger.GetInstance; every request in this class goes through
        /// its doRequest or doRequestXmlReader, always with _webServerApi as the target.
        /// </summary>
        private Internet.InternetManger _netManger; //外部通信ハンドラ
        /// <summary>
        /// Session for PRODUCT_KBN_LS_INT and PRODUCT_KBN_LS. It is the same object
        /// BelratiaLoginSession.GetInstance returns, so a token set through the static UpdateToken
        /// is seen here too.
        /// </summary>
        private BelratiaLoginSession _loginStorage; //セッション管理（ls指定ECCUBE）
        /// <summary>
        /// Session for PRODUCT_KBN_ESCON, the same object GetInstanceForESCON returns. It is kept
        /// apart from _loginStorage so both products can be logged in at once.
        /// </summary>
        private BelratiaLoginSession _loginStorageForESCON; //セッション管理（escon指定ECCUBE）
        /// <summary>
        /// Base URL handed to every request; set once in the constructor and never changed
        /// afterwards.
        /// </summary>
        private string _webServerApi; //アクセス先APIのURL
        /// <summary>
        /// Stays null until the first GenerateEcCubeApi call creates it.
        /// </summary>
        private static BelratiaEcCubeApi _EcCubeApi;  //BelratiaEcCubeApi唯一のインスタンス
        #endregion  //==========================================================

        #region //インスタンス関連  //-----------------------------------------------
        /// <summary>
        /// 唯一のインスタンスを取得する。
        /// </summary>
        /// <returns></returns>
        /// <remarks>GenerateEcCubeApi(URL)で唯一のインスタンスが生成されている前提。</remarks>
        public static BelratiaEcCubeApi GetEcCubeApi()
        {
            // Returns null if GenerateEcCubeApi has not run yet, so callers that may run first
            // must use GenerateEcCubeApi instead.
            return _EcCubeApi;
        }

        /// <summary>
        /// 唯一のインスタンスを生成する。
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static BelratiaEcCubeApi GenerateEcCubeApi(string url)
        {
            // Only the first call builds the instance; later calls ignore their url. For example,
            // GenerateEcCubeApi("a") followed by GenerateEcCubeApi("b") keeps "a" as the target
            // URL.
            if (_EcCubeApi == null)
                _EcCubeApi = new BelratiaEcCubeApi(url);
            return _EcCubeApi;
        }

        /// <summary>
        /// URLを指定して初期化する
        /// </summary>
        /// <param name="webServerApi"></param>
        private BelratiaEcCubeApi(string webServerApi)
        {
            // The two session singletons are fetched before any regSrvControl call below, because
            // mode "r" writes straight into their fields.
            _loginStorage = BelratiaLoginSession.GenerateInstance();
            _loginStorageForESCON = BelratiaLoginSession.GenerateInstanceForESCON();  //eSCON
            // The handler and URL are set in the constructor, so every public method can assume
            // both are present.
            _netManger = Internet.InternetManger.GetInstance();
            _webServerApi = webServerApi;

            //2015/09/16(s)
            if (!Registry.AppDataManager.ExistFile(Registry.PropDataBroker.PropInfoFileName))
            {
                //最初はレジストリを初期化する
                regSrvControl("", "", "", "", "r", (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT);
                // This block runs only when the properties file does not exist yet. In mode "r"
                // the broker is then built with saveFile false. Values found under "inf" overwrite
                // the fields of the matching session; if "inf" cannot be opened, the fields are
                // left as they were.
                regSrvControl("", "", "", "", "r", (int)PRODUCT_KBN.PRODUCT_KBN_ESCON);

                //ログインセッションの初期値があれば、レジストリへ書き込み
                if (!String.IsNullOrEmpty(_loginStorage.LoginId))
                {
                    // Checked after both reads, so LoginId is whatever the read left behind. A
                    // non-empty id is written back in mode "w", which runs two passes, with
                    // saveFile false and then true, and fills id0 to id3 plus UserMail.
                    regSrvControl(_loginStorage.UserNm, _loginStorage.LoginId,
                        _loginStorage.SecurityToken, _loginStorage.LoginPw, "w", (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT, _loginStorage.UserMail);  //regSrvControl
                }
                // Same step for the PRODUCT_KBN_ESCON session, which is kept in id4 to id7 and
                // UserMailEscon.
                if (!String.IsNullOrEmpty(_loginStorageForESCON.LoginId))  //eSCON
                {                                                          //eSCON
                    // The password goes in as held in the session; regSrvControl passes it through
                    // crypt.encrypt before SetValue.
                    regSrvControl(_loginStorageForESCON.UserNm, _loginStorageForESCON.LoginId,
                        _loginStorageForESCON.SecurityToken, _loginStorageForESCON.LoginPw, "w", (int)PRODUCT_KBN.PRODUCT_KBN_ESCON, _loginStorageForESCON.UserMail);  //regSrvControl
                }                                                          //eSCON

            }
            //2015/09/16(e)
        }
        #endregion  //----------------------------------------------
        #region //ログイン認証（2014.03.17で、認証接続しない方式を変更）
        /// <summary>
        /// Sends doLogin. On status E_ERR_KBN_NONE it copies the id, name, token, password and mail
        /// into the session chosen by para.ProductKbn and stores them. On E_ERR_KBN_OUT_OF_SERIAL
        /// it retries once with the newloginId the server returned. Returns true only when a reply
        /// has status NONE. A ProductKbn that matches no case still returns true but stores
        /// nothing. The status and message outputs carry the last reply read.
        /// </summary>
        public bool doLogin(BelratiaApiRequest.dologinParam para, out int status, out string message)//引数para-パラメータ
        {
            var isSucceededLogin = false;
            // 999 stays in status when the request fails or throws before a reply is read; message
            // then stays "".
            status = 999;  //999-まだ認証してない
            message = "";

            // Any exception, including one from WizardSetting or a reply without fields, ends in
            // the catch and returns false; status may already hold a server value by then.
            try
            {

                //ライセンスファイル情報の取得
                WizardSetting LisSet = WizardSetting.GetInstance();

                // Only the host name uses this encoding; the other values are escaped with
                // Uri.EscapeDataString or sent as they are.
                System.Text.Encoding encoding = System.Text.Encoding.UTF8; //重要
                // The host name is URL-encoded as UTF-8, login id and password by EscapeDataString,
                // which gives no '+' for doRequest to escape again; mail goes in as given.
                string hostName = para.ContainerInfo != null ? para.ContainerInfo.HostName : Environment.MachineName;
                // UTF-8 URL encoding turns a space into '+', so "PC 01" is sent as "PC+01". When
                // ContainerInfo is null the local machine name is used instead.
                hostName = HttpUtility.UrlEncode(hostName, encoding);  //重要//20161223
                // The fields go in a fixed order. EscapeDataString keeps a '&' or '=' inside the
                // id or password from splitting the query; for example "a&b" becomes "a%26b".
                // ProductCd and FeatureMap are sent empty unless LoginKbn is "1", and CmBoxSerial
                // is empty when ContainerInfo is null.
                string parameterStr = string.Format("loginId={0}" +
                                                "&pwd={1}" +
                                                "&loginkbn={2}" +
                                                "&hostname={3}" +
                                                "&CmBoxSerial={4}" +
                                                "&ProductCd={5}" +
                                                "&FeatureMap={6}",
                                                Uri.EscapeDataString(para.LoginId ?? ""),
                                                Uri.EscapeDataString(para.Pwd ?? ""),
                                                para.LoginKbn,
                                                hostName,
                                                para.ContainerInfo != null ? para.ContainerInfo.CmBoxSerial : "",
                                                (para.LoginKbn == "1" ? LisSet.ProductCd : ""),  //ログインの場合だけ、製品情報をセットする。
                                                (para.LoginKbn == "1" ? LisSet.FeatureMap.ToString() : "")); //ログインの場合だけ、機能情報をセットする。


                //メール情報の追加
                if (!string.IsNullOrEmpty(para.UserMail))
                    parameterStr = parameterStr + string.Format("&loginMail={0}", para.UserMail);  //送信するGETパラメータを渡す。

                // Both values are overwritten through the out parameters of doRequest before they
                // are read.
                bool is_success = true;
                string response_text;
                // The reply is read as a loginResult. Its fields are used only when is_success
                // comes back true.
                var resultObject = _netManger.doRequest<BelratiaApiResult.loginResult>(
                    _webServerApi, "doLogin", parameterStr, out is_success, out response_text);  //VerUP 2013/07/06

                //***2014/06/16共通使用子機Lite対応
                if (is_success == true)
                {
                    // status and message are exposed to the caller even when the login fails, so
                    // the caller can show the server's reason.
                    status = resultObject.status;
                    message = resultObject.message;

                    // Only E_ERR_KBN_NONE counts as a successful login on this first attempt.
                    if (status == (int)E_ERR_KBN.E_ERR_KBN_NONE)
                    {
                        // PRODUCT_KBN_LS_INT and PRODUCT_KBN_LS share one session and one set of
                        // stored keys.
                        switch (para.ProductKbn)
                        {
                            case (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT:
                            case (int)PRODUCT_KBN.PRODUCT_KBN_LS:
                                _loginStorage.LoginId = para.LoginId;
                                // The display name is CompanyNm, or loginNm when CompanyNm is null
                                // or "". For example, CompanyNm "" with loginNm "taro" stores
                                // "taro".
                                _loginStorage.UserNm = (resultObject.CompanyNm == "" || (resultObject.CompanyNm == null)) ? resultObject.loginNm : resultObject.CompanyNm;
                                _loginStorage.SecurityToken = resultObject.token;
                                // The session keeps the password as given, because chkToken reuses
                                // it for a silent re-login when the token is rejected.
                                _loginStorage.LoginPw = para.Pwd;
                                _loginStorage.UserMail = para.UserMail;  //2015/06/19

                                //登録情報の保存
                                regSrvControl(_loginStorage.UserNm, para.LoginId,
                                    _loginStorage.SecurityToken, _loginStorage.LoginPw, "w", para.ProductKbn, _loginStorage.UserMail);  //regSrvControl
                                // The session fields are assigned before regSrvControl writes
                                // them, so the store always matches memory after this branch.
                                break;

                            // The PRODUCT_KBN_ESCON branch does the same steps, with its own
                            // session and stored keys.
                            case (int)PRODUCT_KBN.PRODUCT_KBN_ESCON:
                                _loginStorageForESCON.LoginId = para.LoginId;
                                _loginStorageForESCON.UserNm = (resultObject.CompanyNm == "" || (resultObject.CompanyNm == null)) ? resultObject.loginNm : resultObject.CompanyNm;
                                _loginStorageForESCON.SecurityToken = resultObject.token;
                                _loginStorageForESCON.LoginPw = para.Pwd;
                                _loginStorageForESCON.UserMail = para.UserMail;

                                //登録情報の保存
                                regSrvControl(_loginStorageForESCON.UserNm, para.LoginId,
                                    _loginStorageForESCON.SecurityToken, _loginStorageForESCON.LoginPw, "w", para.ProductKbn, _loginStorageForESCON.UserMail);  //regSrvControl
                                // Leaves the switch; success is decided after it, not per branch.
                                break;
                        }

                        // Set after the switch, so the result does not depend on which session was
                        // updated.
                        isSucceededLogin = true;

                    }
                    else if (status == (int)E_ERR_KBN.E_ERR_KBN_OUT_OF_SERIAL)
                    {
                        //2015/06/05 ログイン変更されていたら、自動ログイン
                        //再度リクエスト
                        parameterStr = string.Format("loginId={0}" +
                                                "&pwd={1}" +
                                                "&loginkbn={2}" +
                                                "&hostname={3}" +
                                                "&CmBoxSerial={4}" +
                                                "&ProductCd={5}" +
                                                "&FeatureMap={6}",
                                                Uri.EscapeDataString(resultObject.newloginId ?? ""),
                                                Uri.EscapeDataString(para.Pwd ?? ""),
                                                para.LoginKbn,
                                                hostName,
                                                para.ContainerInfo != null ? para.ContainerInfo.CmBoxSerial : "",
                                                (para.LoginKbn == "1" ? LisSet.ProductCd : ""),  //ログインの場合だけ、製品情報をセットする。
                                                (para.LoginKbn == "1" ? LisSet.FeatureMap.ToString() : "")); //ログインの場合だけ、機能情報をセットする。

                        // Reset before the retry. The retry request differs from the first only in
                        // sending newloginId instead of para.LoginId; hostName is reused already
                        // encoded.
                        is_success = true;
                        // Saved now because resultObject is about to be replaced by the retry's
                        // reply, and this id is what gets stored on success.
                        string newloginId = resultObject.newloginId;
                        // There is only one retry. If the retry again returns
                        // E_ERR_KBN_OUT_OF_SERIAL, the method ends with false.
                        resultObject = _netManger.doRequest<BelratiaApiResult.loginResult>(
                            _webServerApi, "doLogin", parameterStr, out is_success, out response_text);  //VerUP2013/07/03
                        // From here on, status and message describe the retry's reply, not the
                        // first one.
                        status = resultObject.status;
                        message = resultObject.message;

                        // The session is replaced only when the retry itself returns
                        // E_ERR_KBN_NONE.
                        if (status == (int)E_ERR_KBN.E_ERR_KBN_NONE)
                        {
                            switch (para.ProductKbn)
                            {
                                case (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT:
                                case (int)PRODUCT_KBN.PRODUCT_KBN_LS:
                                    // The stored id is the server's newloginId, so later chkToken
                                    // and doLogout calls use the new id.
                                    _loginStorage.LoginId = newloginId;
                                    _loginStorage.UserNm = (resultObject.CompanyNm == "" || (resultObject.CompanyNm == null)) ? resultObject.loginNm : resultObject.CompanyNm;
                                    _loginStorage.SecurityToken = resultObject.token;
                                    _loginStorage.LoginPw = para.Pwd;
                                    _loginStorage.UserMail = para.UserMail; //2015/06/19

                                    //登録情報の保存
                                    regSrvControl(_loginStorage.UserNm, newloginId,
                                        _loginStorage.SecurityToken, _loginStorage.LoginPw, "w", para.ProductKbn, _loginStorage.UserMail);  //regSrvControl
                                    // The password and mail still come from para, because only the
                                    // id changed on the server side.
                                    break;

                                // PRODUCT_KBN_ESCON counterpart of the retry storage step.
                                case (int)PRODUCT_KBN.PRODUCT_KBN_ESCON:
                                    _loginStorageForESCON.LoginId = newloginId;
                                    _loginStorageForESCON.UserNm = (resultObject.CompanyNm == "" || (resultObject.CompanyNm == null)) ? resultObject.loginNm : resultObject.CompanyNm;
                                    _loginStorageForESCON.SecurityToken = resultObject.token;
                                    _loginStorageForESCON.LoginPw = para.Pwd;
                                    _loginStorageForESCON.UserMail = para.UserMail;

                                    //登録情報の保存
                                    regSrvControl(_loginStorageForESCON.UserNm, newloginId,
                                        _loginStorageForESCON.SecurityToken, _loginStorageForESCON.LoginPw, "w", para.ProductKbn, _loginStorageForESCON.UserMail);  //regSrvControl
                                    // Leaves the switch for the retry path.
                                    break;
                            }

                            // Reached only on the retry's NONE status; any other status leaves the
                            // result false.
                            isSucceededLogin = true;
                        }

                    }
                    else
                    {
                        //失敗
                        isSucceededLogin = false;
                    }


                }
                else
                {
                    //はじめから登録していなければアクティベートできない。

                    //VerUP2013/07/03
                    isSucceededLogin = false;
                }
            }
            catch
            {
                //ここに来るのはネットワーク障害時
                isSucceededLogin = false;
            }

            // Callers must treat false together with status: 999 means no reply was read, and any
            // other value came from the server.
            return isSucceededLogin;

        }

        /// <summary>
        /// セキュリティトークンの有効性チェックを行います。
        /// </summary>
        /// <returns>処理結果。[true]-有効[false]-無効</returns>
        /// <remarks>
        /// checkToken にgetPara()で取得したパラメータリストを渡す。
        /// チェック結果が真の時にのみ、getTicketIDメソッドで製品識別子を取得できる。
        /// </remarks>
        public bool chkToken(BelratiaApiRequest.checkTokenParam para)
        {
            // Reloads the stored values for para.ProductKbn into the matching session before the
            // check. It then sends checkToken; on E_ERR_KBN_NONE it saves the returned token,
            // otherwise it tries doLogin with the stored id and password. If that login fails, or
            // no id exists, the session and stored values are cleared. When the request itself
            // fails, it returns false and leaves everything unchanged.
            regSrvControl("", "", "", "", "r", para.ProductKbn);  //2015/09/16

            //ライセンスファイル情報の取得
            WizardSetting LisSet = WizardSetting.GetInstance();

            // The encoding is used only for the host name, as in doLogin.
            System.Text.Encoding encoding = System.Text.Encoding.UTF8; //重要
            string hostName = para.ContainerInfo != null ? para.ContainerInfo.HostName : Environment.MachineName;
            // Falls back to the local machine name when ContainerInfo is null, then URL-encodes it
            // as UTF-8.
            hostName = HttpUtility.UrlEncode(hostName,encoding);  //重要//20161223
            // ProductCd and FeatureMap are filled only for LoginKbn "1". Every caller in this
            // class passes "0" except getMenuLanucherXML, which forwards its own para.
            string parameterStr = string.Format("loginId={0}&token={1}&loginkbn={2}&hostname={3}&CmBoxSerial={4}&ProductCd={5}&FeatureMap={6}",
                                    para.Session.LoginId,
                                    para.Session.SecurityToken, para.LoginKbn, hostName, para.ContainerInfo != null ? para.ContainerInfo.CmBoxSerial : "",
                                    (para.LoginKbn == "1" ? LisSet.ProductCd : ""),  //ログインの場合だけ、製品情報をセットする。
                                    (para.LoginKbn == "1" ? LisSet.FeatureMap.ToString() : "")); //ログインの場合だけ、機能情報をセットする。
            // Both values are replaced by the out parameters of doRequest.
            string response_text = "";
            bool is_success = true;

            // Only the status and token fields of this reply are used below.
            var resultObject = _netManger.doRequest<BelratiaApiResult.checkTokenResult>(
                _webServerApi, "checkToken", parameterStr, out is_success, out response_text);  //VerUP2013/07/06
            // Stays false when there is no reply or ProductKbn matches no case.
            var isSucceededCheck_Result = false;

            //通信結果
            if (is_success == true)
            {
                //片一方の子機ライトだけ、ネットワーク未接続にする検知
                switch (para.ProductKbn)
                {
                    // PRODUCT_KBN_LS_INT and PRODUCT_KBN_LS both check and repair _loginStorage.
                    case (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT:
                    case (int)PRODUCT_KBN.PRODUCT_KBN_LS:
                        // A NONE status means the server accepted the token and may have issued a
                        // new one.
                        if (resultObject.status == (int)E_ERR_KBN.E_ERR_KBN_NONE)
                        {
                            // The new token replaces the old one in memory and is then written
                            // with the session's other stored values.
                            _loginStorage.SecurityToken = resultObject.token;

                            //登録情報の保存
                            regSrvControl(_loginStorage.UserNm, _loginStorage.LoginId,
                                resultObject.token, _loginStorage.LoginPw, "w", para.ProductKbn, _loginStorage.UserMail);  //regSrvControl
                            // No re-login is needed on this path.
                            isSucceededCheck_Result = true;
                        }
                        else
                        {
                            // Only null skips the re-login; an empty id left by an earlier clear
                            // still goes to doLogin, with "" as the id.
                            if (_loginStorage.LoginId != null)
                            {
                                //トークン認証
                                BelratiaApiRequest.dologinParam dologinpara = new BelratiaApiRequest.dologinParam(_loginStorage.LoginId, _loginStorage.LoginPw, "1", para.ProductKbn, _loginStorage.UserMail);  //2015/07/09
                                // The status and message of this silent login are not passed on to
                                // the caller.
                                int status = 0;
                                string resultMessage = "";
                                //ログイン認証すれば、トークンOK
                                if (doLogin(dologinpara, out status, out resultMessage))
                                {
                                    // doLogin already stored the new session and token, so nothing
                                    // more is written here.
                                    isSucceededCheck_Result = true;
                                }
                                else
                                {
                                    //ログイン認証失敗
                                    _loginStorage.LoginId = "";
                                    // LoginPw is not cleared in memory, while mode "d" removes id3
                                    // from the store.
                                    _loginStorage.UserNm = "";
                                    _loginStorage.SecurityToken = "";
                                    _loginStorage.UserMail = "";

                                    //登録情報の削除
                                    regSrvControl("", "", "", "", "d", para.ProductKbn);  //regSrvControl
                                }
                            }
                            else
                            {
                                // A null id cannot be used for a login, so the session is cleared
                                // and the stored keys are deleted right away.
                                _loginStorage.LoginId = "";
                                _loginStorage.UserNm = "";
                                _loginStorage.SecurityToken = "";
                                _loginStorage.UserMail = "";

                                //登録情報の削除
                                regSrvControl("", "", "", "", "d", para.ProductKbn);  //regSrvControl
                            }
                        }
                        // The ESCON session is left untouched when an LS kind is checked.
                        break;

                    // PRODUCT_KBN_ESCON mirror of the branch above, acting on
                    // _loginStorageForESCON and keys id4 to id7.
                    case (int)PRODUCT_KBN.PRODUCT_KBN_ESCON:
                            // A NONE status saves the returned token for the ESCON session.
                            if (resultObject.status == (int)E_ERR_KBN.E_ERR_KBN_NONE)
                            {
                                _loginStorageForESCON.SecurityToken = resultObject.token;

                                //登録情報の保存
                                regSrvControl(_loginStorageForESCON.UserNm, _loginStorageForESCON.LoginId,
                                    resultObject.token, _loginStorageForESCON.LoginPw, "w", para.ProductKbn, _loginStorageForESCON.UserMail);  //regSrvControl
                                // No re-login is needed on this path.
                                isSucceededCheck_Result = true;
                            }
                            else
                            {
                                // As for the LS branch, an empty id still leads to a doLogin
                                // attempt.
                                if (_loginStorageForESCON.LoginId != null)
                                {
                                    //トークン認証
                                    BelratiaApiRequest.dologinParam dologinpara = new BelratiaApiRequest.dologinParam(_loginStorageForESCON.LoginId, _loginStorageForESCON.LoginPw, "1", para.ProductKbn, _loginStorageForESCON.UserMail);  //2015/07/09
                                    // The status and message of this silent login are discarded.
                                    int status = 0;
                                    string resultMessage = "";
                                    //ログイン認証すれば、トークンOK
                                    if (doLogin(dologinpara, out status, out resultMessage))
                                    {
                                        // doLogin has already refreshed the ESCON session and its
                                        // stored keys.
                                        isSucceededCheck_Result = true;
                                    }
                                    else
                                    {
                                        //ログイン認証失敗
                                        _loginStorageForESCON.LoginId = "";
                                        // LoginPw is kept in memory; the other four fields are
                                        // cleared.
                                        _loginStorageForESCON.UserNm = "";
                                        _loginStorageForESCON.SecurityToken = "";
                                        _loginStorageForESCON.UserMail = "";

                                        //登録情報の削除
                                        regSrvControl("", "", "", "", "d", para.ProductKbn);  //regSrvControl
                                    }
                                }
                                else
                                {
                                    // With no id, the ESCON session is cleared without any request
                                    // being sent.
                                    _loginStorageForESCON.LoginId = "";
                                    _loginStorageForESCON.UserNm = "";
                                    _loginStorageForESCON.SecurityToken = "";
                                    _loginStorageForESCON.UserMail = "";
                                    //登録情報の削除
                                    regSrvControl("", "", "", "", "d", para.ProductKbn);  //regSrvControl
                                }
                            }
                            // Leaves the switch; any other product kind returns false.
                            break;

                }

            }

            // True means the session for this product kind now holds a token the server accepted.
            return isSucceededCheck_Result;

        }

        /// <summary>
        /// PridadexConnectからのログアウト
        /// </summary>
        public bool doLogout()
        {
            //ライセンス製品
            string parameterStr = string.Format("loginId={0}&token={1}", _loginStorage.LoginId, _loginStorage.SecurityToken);
            // Sends doLogout for the LS session, then for the ESCON session, whether or not either
            // has an id. It then clears both sessions and deletes both stored slots, and always
            // returns true.
            string response_text;
            bool is_success;

            // The reply is not examined, so a failed request still leads to the local logout
            // below.
            var resultObject = _netManger.doRequest<BelratiaApiResult.logoutResult>(
                _webServerApi, "doLogout", parameterStr, out is_success, out response_text);

            //eSCON
            parameterStr = string.Format("loginId={0}&token={1}", _loginStorageForESCON.LoginId, _loginStorageForESCON.SecurityToken);
            // The ESCON request reuses the same out variables, so the first reply is overwritten.
            resultObject = _netManger.doRequest<BelratiaApiResult.logoutResult>(
                _webServerApi, "doLogout", parameterStr, out is_success, out response_text);

            //セッションテーブルの消す
            _loginStorage.LoginId = "";
            // LoginPw is not cleared in memory; mode "d" below removes its stored copy in id3.
            _loginStorage.UserNm = "";
            _loginStorage.SecurityToken = "";
            _loginStorage.UserMail = "";

            //登録情報の削除
            regSrvControl("", "", "", "", "d", (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT);

            //eSCON
            //セッションテーブルの消す
            _loginStorageForESCON.LoginId = "";
            // The ESCON session is cleared the same way, keeping its LoginPw in memory.
            _loginStorageForESCON.UserNm = "";
            _loginStorageForESCON.SecurityToken = "";
            _loginStorageForESCON.UserMail = "";

            //登録情報の削除
            regSrvControl("", "", "", "", "d", (int)PRODUCT_KBN.PRODUCT_KBN_ESCON);

            // Always true; the local state is cleared whatever the server replied.
            return true;
        }
        #endregion  //ログイン認証（2014.03.17で、認証接続しない方式を変更）-ここまで

        #region //製品情報取得  //------------------------------------------------
        //2014.04.19
        /// <summary>
        /// PridadexConnectWebAPIを使用して、BelratiaEccubeAPIに接続し、オーダ情報を取得する。
        /// </summary>
        /// <param name="para">セキュリティトークン</param>
        /// <returns></returns>
        public BelratiaApiResult.ticketIdResult getTicketId(BelratiaApiRequest.getTicketIdParam para, bool logout)
        {
            logout = false;  //2015/0728

            // Checks the token before the request with send kind "0", so ProductCd and FeatureMap
            // are not sent to checkToken.
            if (!chkToken(new BelratiaApiRequest.checkTokenParam("0", para.OrderTicket.ProductKbn))) //送信区分未使用
            {
                logout = true;  //2015/0728

                // null means the token check and the re-login both failed; no getTicketId request
                // was sent.
                return null;
            }

            //ライセンスファイル情報の取得
            WizardSetting LisSet = WizardSetting.GetInstance();

            //パラメータ指定
            String parameterStr = string.Format("loginId={0}" +
                                                "&token={1}" +
                                                "&EccubeId={2}" +
                                                "&CmBoxSerial={3}" +
                                                "&HostName={4}" +
                                                "&ProductCd={5}" +
                                                "&FeatureMap={6}" +
                                                "&InstallKbn={7}",
                                                para.Session.LoginId,
                                                para.Session.SecurityToken,
                                                LisSet.EccubeId,
                                                para.OrderTicket.ContainerInfo.CmBoxSerial,
                                                HttpUtility.UrlEncode(para.OrderTicket.ContainerInfo.HostName,Encoding.UTF8),  //重要//20161223
                                                para.OrderTicket.ProductCd,           //ここは起動2旧式で試すと数字チェック機能引っ掛かる。
                                                para.OrderTicket.FeatureMap,
                                                (int)LisSet.InstallKbn);                                          //2014/04/02

            // The parameters take EccubeId and InstallKbn from WizardSetting and the rest from
            // para. OrderTicket.ContainerInfo must be non-null, because its CmBoxSerial and
            // HostName are read without a null check.
            string response_text;
            bool is_success;
            //WebServer　請求koid取得
            BelratiaApiResult.ticketIdResult result =
                _netManger.doRequest<BelratiaApiResult.ticketIdResult>(_webServerApi, "getTicketId", parameterStr, out is_success, out response_text);

            //成功したらトークンを更新
            if ((is_success == true) && (result.status == (int)E_ERR_KBN.E_ERR_KBN_NONE))
            {
                // The token is refreshed only when the transport succeeded and the status is NONE;
                // updateToken updates both the session and the store.
                updateToken(para.OrderTicket.ProductKbn, result.token);
            }

            // The result may be non-null with an error status, so callers must check status as
            // well as null.
            return result;
        }

        //2014.04.19
        public BelratiaApiResult.RentalTicketResult getRentalTicket(BelratiaApiRequest.getRentalTicketParam para, bool logout)
        {
            // Returns null without a request when chkToken fails; otherwise sends four fields and
            // returns the server's RentalTicketResult.
            logout = false;  //2015/0728

            // Checks the token with send kind "0" before any request.
            if (!chkToken(new BelratiaApiRequest.checkTokenParam("0", para.OrderTicket.ProductKbn))) //送信区分未使用
            {
                logout = true;  //2015/0728

                // null here means the token check failed.
                return null;
            }

            //ライセンスファイル情報の取得
            WizardSetting LisSet = WizardSetting.GetInstance();

            //パラメータ指定
            String parameterStr = string.Format("loginId={0}" +
                                                "&token={1}" +
                                                "&ProductCd={2}" +
                                                "&FeatureMap={3}",
                                                para.Session.LoginId,
                                                para.Session.SecurityToken,
                                                para.OrderTicket.ProductCd,
                                                para.OrderTicket.FeatureMap);

            // Only loginId, token, ProductCd and FeatureMap are sent for a rental ticket.
            string response_text;
            bool is_success;
            //WebServer　請求koid取得
            BelratiaApiResult.RentalTicketResult result =
                _netManger.doRequest<BelratiaApiResult.RentalTicketResult>(_webServerApi, "getRentalTicket", parameterStr, out is_success, out response_text);

            //成功したらトークンを更新
            if (is_success == true)
            {
                // Unlike getTicketId, the token is stored whenever the transport succeeded,
                // whatever the status.
                updateToken(para.OrderTicket.ProductKbn, result.token);
            }

            // Callers must check both null and status.
            return result;
        }

        //メニュー・ランチャーXML取得
        public System.Xml.XmlReader getMenuLanucherXML(BelratiaApiRequest.checkTokenParam para, bool logout)
        {
            // Returns the launcher XML as an XmlReader, or null when chkToken fails.
            logout = false;  //2015/0728

            //トークン認証
            //2014.03.31
            if (!chkToken(para))
            {
                // Unlike the other callers, this passes the caller's checkTokenParam through
                // unchanged, including its LoginKbn.
                return null;
            }

            //ライセンスファイル情報の取得
            WizardSetting LisSet = WizardSetting.GetInstance();

            // Only the token is sent; the login id is not part of this request.
            string parameterStr = string.Format("token={0}", para.Session.SecurityToken);
            string responseText;
            bool isSuccess;
            // isSuccess is not examined, so the reader from doRequestXmlReader is returned as is.
            return _netManger.doRequestXmlReader(
                _webServerApi, "launcher/app", parameterStr, out isSuccess, out responseText);
        }

        //20161014
        //***共通キット対応 新規追加
        public bool sendActivateInfo(BelratiaApiRequest.sendActivateInfoParam para, bool logout = false)
        {
            // Settings are read first because ProductCd below comes from WizardSetting, not from
            // para.
            WizardSetting licSet = WizardSetting.GetInstance();

            logout = false;  //2015/0728

            //アクティベート情報登録
            if (!chkToken(new BelratiaApiRequest.checkTokenParam("0", para.ProductKbn)))  //送信区分未使用
            {
                //VerUP ver2.Beta
                logout = true;  //2015/0728  切断要求を返却して、actkoに運用を任せる

                // false here means the token check failed and nothing was sent.
                return false;
            }

            // The encoding is used only for the host name.
            System.Text.Encoding encoding = System.Text.Encoding.UTF8; //重要
            // Container must be non-null; its HostName, CmBoxSerial, CmActId and IsDongle are read
            // without a check.
            string hostName = HttpUtility.UrlEncode(para.Container.HostName, encoding);
            // The body is built piece by piece in a fixed field order.
            System.Text.StringBuilder postData = new System.Text.StringBuilder();
            // Login id and token come from para.Session, not from the session fields of this
            // class.
            postData.AppendFormat("loginId={0}&token={1}", para.Session.LoginId, para.Session.SecurityToken);
            postData.AppendFormat("&ticketId={0}&ItemIdentification={1}&EccubeID={2}",
                para.TicketInfo.TicketId, para.TicketInfo.ItemIdentification, para.TicketInfo.EcCubeID);
            postData.AppendFormat("&LicenseTicketId={0}&CmBoxSerial={1}",
                para.TicketInfo.LicenseTicketId, para.Container.CmBoxSerial);
            postData.AppendFormat("&CmActId={0}&DongleFlg={1}",
                para.Container.CmActId, para.Container.IsDongle ? "1" : "0");
            postData.AppendFormat("&HostName={0}&ProductCd={1}",
                hostName, licSet.ProductCd);
            postData.AppendFormat("&FeatureMap={0}&ActivateDateTime={1}&ActivateTool={2}",
                para.TicketInfo.FeatureMap, para.ActivateDateTime, "1");

            //***共通キット対応
            postData.AppendFormat("&activationKbn={0}&CodeMeterInfo_CmBoxSerial={1}",
                para.ActivationKbn, para.CodeMeterErrInfo != null ? para.CodeMeterErrInfo.CodeMeterInfo_CmBoxSerial : "");
            // The item identification value is read from CodeMeterInfo_ItemIdentifiation and sent
            // under the key CodeMeterInfo_ItemIdentification.
            postData.AppendFormat("&CodeMeterInfo_ItemIdentification={0}&CodeMeterInfo_LicenseTicketId={1}",
                para.CodeMeterErrInfo != null ? para.CodeMeterErrInfo.CodeMeterInfo_ItemIdentifiation : "", para.CodeMeterErrInfo != null ? para.CodeMeterErrInfo.CodeMeterInfo_LicenseTicketId : "");
            // The status and error message fields follow the same null rule.
            postData.AppendFormat("&CodeMeterInfo_statusKbn={0}&CodeMeterInfo_ErrMsg={1}",
                para.CodeMeterErrInfo != null ? para.CodeMeterErrInfo.CodeMeterInfo_statusKbn : "", para.CodeMeterErrInfo != null ? para.CodeMeterErrInfo.CodeMeterInfo_ErrMsg : "");

            // The finished string is passed to doRequest like the other query strings.
            string parameterStr = postData.ToString();

            string response_text;
            bool is_success;
            // The reply is read as a sendActivateInfo result; only status and token are used.
            var resultObject = _netManger.doRequest<BelratiaApiResult.sendActivateInfo>(
                _webServerApi, "sendActivateInfo", parameterStr, out is_success, out response_text);

            // The token is refreshed only on transport success and NONE status.
            if ((is_success == true) && (resultObject.status == (int)E_ERR_KBN.E_ERR_KBN_NONE))
            {
                // updateToken writes the new token to memory and to the store.
                updateToken(para.ProductKbn, resultObject.token);
            }

            // Returns true whenever the token check passed, even if the request failed or the
            // status was an error.
            return true;
        }

        //***2014/06/16契約済み共通キット対応
        private bool regSrvControl(String loginNm, String loginId, String token, String loginPw, String mode, int productKbn, string userMail = "")
        {//***2014/06/16
            //==============================
            //レジストリ処理呼出し
            //機能                        ： 次回使用レジストリ、削除、更新
            //==============================
            bool result = true;

            // Mode "r" reads the slot for productKbn into the matching session. Modes "w" and "d"
            // write or delete it. LS_INT and LS use id0 to id3 plus UserMail; any other kind uses
            // id4 to id7 plus UserMailEscon. Passwords go through crypt.encrypt and crypt.decrypt.
            Internet.Crypt crypt = new Internet.Crypt();

            // Passed to the PropDataBroker constructor on each pass.
            bool saveFile = false;
            // Holds whether "inf" could be opened for reading.
            bool BRETURN = false;


            // Number of passes. For example, "r" gives one pass, while "w" and "d" give two: i=0
            // with saveFile false and i=1 with saveFile true.
            int doTime = 1;
            //***2014/06/16
            if ((mode == "w") || (mode == "d"))
                doTime++;

            //2016/0720
            Registry.AppDataManager.SetFileSystemPath(Registry.PropDataBroker.CompanyName
                                                            ,Registry.PropDataBroker.AppName
                                                            ,Registry.PropDataBroker.PropFolder);

            // Each pass builds a new broker and repeats the same mode.
            for (int i = 0; i < doTime; i++)
            {
                if (mode == "r")
                {
                    // For reads, saveFile follows whether the properties file already exists.
                    saveFile = Registry.AppDataManager.ExistFile(Registry.PropDataBroker.PropInfoFileName);
                }
                else
                {
                    // For writes and deletes, the first pass uses false and the second uses true,
                    // so both broker kinds receive the change.
                    saveFile = (i != 0);
                }

                // A new broker is built per pass; its mode depends on saveFile.
                Registry.PropDataBroker registryKey = new Registry.PropDataBroker(saveFile);  //レジストリインスタンス化
                switch (mode)
                {
                    // Mode "w" writes the whole slot for the product kind in one pass.
                    case "w":
                        // "inf" is created before any SetValue, so the first write works on an
                        // empty store.
                        registryKey.CreateSubKey("inf");  //2011/12/14//レジストリファイル作成

                        //レジストリ書込み
                        if (productKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || productKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                        {
                            // id0 holds the display name, id1 the login id and id2 the token.
                            registryKey.SetValue("id0", loginNm);
                            registryKey.SetValue("id1", loginId);
                            registryKey.SetValue("id2", token);
                            // The password is stored only after crypt.encrypt.
                            registryKey.SetValue("id3", crypt.encrypt(loginPw));
                            registryKey.SetValue("UserMail", userMail);
                        }
                        else
                        {
                            //2014/06/16
                            registryKey.SetValue("id4", loginNm);
                            // ESCON slot: id4 name, id5 login id, id6 token, id7 password and
                            // UserMailEscon.
                            registryKey.SetValue("id5", loginId);
                            registryKey.SetValue("id6", token);
                            registryKey.SetValue("id7", crypt.encrypt(loginPw));
                            registryKey.SetValue("UserMailEscon", userMail);
                        }
                        // Closed at the end of each pass, before the next broker is built.
                        registryKey.Close();
                        break;

                    case "r":
                        // Opened read-only. When "inf" is missing, the session is left as it was.
                        BRETURN = registryKey.OpenSubKey("inf", false);
                        if (BRETURN)
                        {
                            if (productKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || productKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                            {
                                // Name, id and token are copied as read, so a missing value is
                                // assigned as GetValue returns it.
                                _loginStorage.UserNm = registryKey.GetValue("id0");
                                _loginStorage.LoginId = registryKey.GetValue("id1");
                                _loginStorage.SecurityToken = registryKey.GetValue("id2");
                                // An empty id3 gives LoginPw "" instead of trying to decrypt an
                                // empty value.
                                if (!string.IsNullOrEmpty(registryKey.GetValue("id3")))
                                {
                                    _loginStorage.LoginPw = crypt.decrypt(registryKey.GetValue("id3"));
                                }
                                else
                                {
                                    _loginStorage.LoginPw = ""; //2015/09/16
                                }
                                if (!string.IsNullOrEmpty(registryKey.GetValue("UserMail")))
                                {
                                    _loginStorage.UserMail = registryKey.GetValue("UserMail");
                                }
                                else
                                {
                                    _loginStorage.UserMail = ""; //2015/09/16
                                }
                            }
                            else
                            {
                                // Reads the ESCON slot into _loginStorageForESCON with the same
                                // rules.
                                _loginStorageForESCON.UserNm = registryKey.GetValue("id4");
                                _loginStorageForESCON.LoginId = registryKey.GetValue("id5");
                                _loginStorageForESCON.SecurityToken = registryKey.GetValue("id6");
                                if (!string.IsNullOrEmpty(registryKey.GetValue("id7")))
                                {
                                    _loginStorageForESCON.LoginPw = crypt.decrypt(registryKey.GetValue("id7"));
                                }
                                else
                                {
                                    _loginStorageForESCON.LoginPw = ""; //2015/09/16
                                }
                                if (!string.IsNullOrEmpty(registryKey.GetValue("UserMailEscon"))) //2015/09/21バグ修正
                                {
                                    _loginStorageForESCON.UserMail = registryKey.GetValue("UserMailEscon");
                                }
                                else
                                {
                                    _loginStorageForESCON.UserMail = ""; //2015/09/16
                                }
                            }
                            // Closed only when the open succeeded.
                            registryKey.Close();
                        }
                        break;
                    // Mode "d" removes one product kind's values and leaves the other slot in
                    // place.
                    case "d":
                        // Opened writable; when "inf" is missing, nothing is deleted.
                        if (registryKey.OpenSubKey("inf", true))
                        {
                            if (productKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || productKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                            {
                                // j runs from 1 to 4 and the key is "id"+(j-1), so it deletes id0
                                // to id3; only non-empty values are removed.
                                for (int j = 1; j <= 4; j++)
                                {
                                    if (!string.IsNullOrEmpty(registryKey.GetValue("id" + (j - 1).ToString())))
                                    {
                                        registryKey.DeleteValue("id" + (j - 1).ToString());
                                    }
                                }
                                if (!string.IsNullOrEmpty(registryKey.GetValue("UserMail")))
                                {
                                    registryKey.DeleteValue("UserMail");
                                }
                            }
                            else
                            {
                                //2014/06/16
                                for (int j = 5; j <= 8; j++)
                                {
                                    // j runs from 5 to 8, giving keys id4 to id7.
                                    if (!string.IsNullOrEmpty(registryKey.GetValue("id" + (j - 1).ToString())))
                                    {
                                        registryKey.DeleteValue("id" + (j - 1).ToString());
                                    }
                                }
                                // The mail key for this slot is UserMailEscon.
                                if (!string.IsNullOrEmpty(registryKey.GetValue("UserMailEscon")))
                                {
                                    registryKey.DeleteValue("UserMailEscon");
                                }
                            }

                            // Closed after the deletes on each pass.
                            registryKey.Close();
                        }
                        break;
                }
            }  //次回使用レジストリ、削除、更新-END

            // Always returns true; no caller in this class reads it.
            return result;
        }




        //***共通キット対応 新規追加
        public BelratiaApiResult.ticketIdResult getTicketIdForCollect(BelratiaApiRequest.getTicketIdParamForCollect para, string kbn, bool logout)
        {
            // Unlike getTicketId, this method runs no chkToken first and uses para.Session
            // directly.
            System.Text.Encoding encoding = System.Text.Encoding.UTF8; //重要
            string hostName = HttpUtility.UrlEncode(para.CollectInfo.HostName, encoding);
            // The request sends pEccubeId from CollectInfo, an empty CmBoxSerial and kbn as
            // InstallKbn.
            String parameterStr = string.Format("loginId={0}" +
                                                "&token={1}" +
                                                "&EccubeId={2}" +
                                                "&CmBoxSerial={3}" +
                                                "&HostName={4}" +
                                                "&ProductCd={5}" +
                                                "&FeatureMap={6}" +
                                                "&InstallKbn={7}",
                                                para.Session.LoginId,
                                                para.Session.SecurityToken,
                                                para.CollectInfo.pEccubeId,  //CodeMeterのID or ETOKENのID
                                                "",
                                                hostName,
                                                para.CollectInfo.ProductCd,           //ここは起動2旧式で試すと数字チェック機能引っ掛かる。
                                                para.CollectInfo.FeatureMap,
                                                kbn);                                          //2014/04/02
            // Both out values are filled by doRequest.
            string response_text;
            bool is_success;
            //WebServer　請求koid取得
            var result = _netManger.doRequest<BelratiaApiResult.ticketIdResult>(
                _webServerApi, "getTicketId", parameterStr, out is_success, out response_text);

            // Removes every "0:" from the first element of each of the three arrays; for example,
            // "0:ABC" becomes "ABC". Each array needs at least one element.
            if (result != null)
            {
                result.ticketId[0] = result.ticketId[0].Replace("0:", "");
                result.EccubeId[0] = result.EccubeId[0].Replace("0:", "");
                result.itemIdentification[0] = result.itemIdentification[0].Replace("0:", "");
            }

            //成功したらトークンを更新
            if ((is_success == true) && (result.status == (int)E_ERR_KBN.E_ERR_KBN_NONE))
            {
                // The token is refreshed only on transport success and NONE status.
                updateToken(para.CollectInfo.ProductKbn, result.token);
            }

            // The cleaned result is returned whatever its status.
            return result;
        }
        //試用版対応
        public BelratiaApiResult.RentalTicketResult getRentalTicketForCollect(BelratiaApiRequest.getTicketIdParamForCollect para, bool logout)
        {
            // Same flow as getRentalTicket, with the values taken from CollectInfo.
            logout = false;

            //トークン認証
            if (!chkToken(new BelratiaApiRequest.checkTokenParam("0", para.CollectInfo.ProductKbn)))  //2015/06/18  //送信区分未使用
            {
                // The token check and re-login both failed.
                logout = true;
                // No request is sent in this case.
                return null;
            }

            //ライセンスファイル情報の取得
            WizardSetting LisSet = WizardSetting.GetInstance();

            //パラメータ指定
            String parameterStr = string.Format("loginId={0}" +
                                                "&token={1}" +
                                                "&ProductCd={2}" +
                                                "&FeatureMap={3}",
                                                para.Session.LoginId,
                                                para.Session.SecurityToken,
                                                para.CollectInfo.ProductCd,
                                                para.CollectInfo.FeatureMap);

            // Out values filled by doRequest.
            string response_text;
            bool is_success;
            //WebServer　請求koid取得
            BelratiaApiResult.RentalTicketResult result =
                _netManger.doRequest<BelratiaApiResult.RentalTicketResult>(_webServerApi, "getRentalTicket", parameterStr, out is_success, out response_text);

            //成功したらトークンを更新
            if (is_success == true)
            {
                // The token is stored on any transport success, as in getRentalTicket.
                updateToken(para.CollectInfo.ProductKbn, result.token);
            }

            // Callers must check null and status.
            return result;
        }

        //***共通キット対応 新規追加
        public bool sendActivateInfoCollect(BelratiaApiRequest.sendActivateInfoParamForCollect para, bool logout)
        {
            //ライセンスファイル情報の取得
            WizardSetting licSet = WizardSetting.GetInstance();

            // Same flow as sendActivateInfo, with every field taken from para.Collect.
            logout = false;  //2015/0728

            //アクティベート情報登録
            if (!chkToken(new BelratiaApiRequest.checkTokenParam("0", para.Collect.ProductKbn)))  //2015/06/18  //送信区分未使用
            {
                // Token check failed, so no activation data was sent.
                logout = true;
                // Returns false only in this case.
                return false;
            }

            // The encoding is used only for the host name.
            System.Text.Encoding encoding = System.Text.Encoding.UTF8; //重要
            string hostName = HttpUtility.UrlEncode(para.Collect.HostName, encoding);
            // The body uses the same keys and order as sendActivateInfo.
            System.Text.StringBuilder postData = new System.Text.StringBuilder();
            // Login id and token come from para.Session.
            postData.AppendFormat("loginId={0}&token={1}", para.Session.LoginId, para.Session.SecurityToken);
            postData.AppendFormat("&ticketId={0}&ItemIdentification={1}&EccubeID={2}",
                para.Collect.ticketId, para.Collect.ItemIdentifiation, para.Collect.EccubeID.ToString());
            postData.AppendFormat("&LicenseTicketId={0}&CmBoxSerial={1}",
                para.Collect.LicenseTicketId, para.Collect.CmBoxSerial);
            // DongleFlg is sent as given, not mapped to "1" or "0".
            postData.AppendFormat("&CmActId={0}&DongleFlg={1}",
                para.Collect.CmActId, para.Collect.DongleFlg);
            postData.AppendFormat("&HostName={0}&ProductCd={1}",
                hostName, para.Collect.ProductCd);
            // ActivateTool comes from para here instead of the fixed "1".
            postData.AppendFormat("&FeatureMap={0}&ActivateDateTime={1}&ActivateTool={2}",
                para.Collect.FeatureMap, para.Collect.ActivateDateTime, para.Collect.activateTool);

            //***共通キット対応
            postData.AppendFormat("&activationKbn={0}&CodeMeterInfo_CmBoxSerial={1}",
                para.Collect.activationKbn, "");
            // All CodeMeterInfo fields except activationKbn are always sent empty.
            postData.AppendFormat("&CodeMeterInfo_ItemIdentification={0}&CodeMeterInfo_LicenseTicketId={1}",
                "", "");
            postData.AppendFormat("&CodeMeterInfo_statusKbn={0}&CodeMeterInfo_ErrMsg={1}",
                "", "");

            // Finished query string.
            string parameterStr = postData.ToString();

            string response_text;
            bool is_success;
            // Only status and token of the reply are used.
            var resultObject = _netManger.doRequest<BelratiaApiResult.sendActivateInfo>(
                _webServerApi, "sendActivateInfo", parameterStr, out is_success, out response_text);

            // Refresh requires transport success and NONE status.
            if ((is_success == true) && (resultObject.status == (int)E_ERR_KBN.E_ERR_KBN_NONE))
            {
                // New token goes to memory and store.
                updateToken(para.Collect.ProductKbn, resultObject.token);
            }

            // True whenever the token check passed.
            return true;
        }
        #region // 製品ライセンス

        //20161014
        /// <summary>
        /// 製品ライセンス情報取得
        /// </summary>
        /// <param name="para">パラメータ</param>
        /// <returns>製品ライセンス情報結果</returns>
        public BelratiaApiResult.checkLicenseResult checkLicnese(BelratiaApiRequest.checkLicenseParam para, bool logout)
        {
            // Returns null when chkToken fails; otherwise returns the server's checkLicenseResult.
            logout = false;
            //トークン認証
            if (!chkToken(new BelratiaApiRequest.checkTokenParam("0", para.ProductKbn)))  //送信区分未使用 デモ画面から呼び出しのときは,対応
            {
                // Tells the caller the token check failed.
                logout = true;
                // No request is sent in this case.
                return null;  //2015/0728
            }

            //ライセンスファイル情報の取得 //2014/06/16
            WizardSetting licSet = WizardSetting.GetInstance();

            //パラメータ指定
            String parameterStr = string.Format("loginId={0}" +
                                                "&token={1}" +
                                                "&ProductCd={2}" +
                                                "&featureMap={3}" +
                                                "&productKbn={4}",
                                                para.Session.LoginId,
                                                para.Session.SecurityToken,
                                                para.ProductCd,
                                                para.FeatureMap,
                                                para.ProductKbn.ToString());
            // The request sends productKbn through ToString, with the lower-case key featureMap.
            string response_text;
            bool is_success;
            //WebServer　契約状況情報取得
            var result = _netManger.doRequest<BelratiaApiResult.checkLicenseResult>(_webServerApi, "checkLicense", parameterStr, out is_success, out response_text);
            // The token is stored on any transport success, whatever the status.
            if (is_success == true)
            {
                // updateToken writes both memory and store.
                updateToken(para.ProductKbn, result.token);
            }

            // Callers must check null and status.
            return result;
        }


        /// <summary>
        /// サブスクリプション確認
        /// </summary>
        /// <param name="para">パラメータ</param>
        /// <returns>契約状況有無チェック結果状態</returns>
        public bool checkSubScription(BelratiaApiRequest.checkSubScriptionParam para)
        {
            //トークン認証
            chkToken(new BelratiaApiRequest.checkTokenParam("0", int.Parse(para.ProductKbn)));  //送信区分未使用

            // chkToken's result is ignored. This read then reloads the session from the store,
            // picking up any token chkToken wrote. int.Parse throws a FormatException for a
            // non-numeric ProductKbn such as "x".
            regSrvControl("", "", "", "", "r", int.Parse(para.ProductKbn));  //2015/09/16

            // The request sends ProductKbn as the caller's string.
            string parameterStr = string.Format("loginId={0}" +
                                                "&token={1}" +
                                                "&ProductCd={2}" +
                                                "&ProductKbn={3}",
                                                para.Session.LoginId,
                                                para.Session.SecurityToken,//VerUP 2013/07/03 
                                                para.ProductCd,
                                                para.ProductKbn);
            // Overwritten by doRequest.
            string response_text = "";
            bool is_success = true;
            //WebServer　契約状況情報取得
            var resultObject = _netManger.doRequest<BelratiaApiResult.checkSubScriptionResult>(
                _webServerApi, "checkSubScription", parameterStr, out is_success, out response_text);  //VerUP2013/07/06

            // Stays false when the transport fails.
            bool results = false;
            if (is_success == true)
            {
                //セッションのトークン更新しないと、WebAPIでDB引くときに、さらにトークン切れているから
                BelratiaLoginSession.UpdateToken(int.Parse(para.ProductKbn), resultObject.token);  //VerUP 2013/07/03

                // True only for transport success and status E_ERR_KBN_NONE. The token above is
                // set only in memory through the static UpdateToken, not in the store.
                results = (resultObject.status == (int)E_ERR_KBN.E_ERR_KBN_NONE);
            }

            return results;
        }

        #endregion

        /// <summary>
        /// オプションサブスクリプション確認
        /// </summary>
        /// <param name="para">パラメータ</param>
        /// <returns>契約状況有無チェック結果状態</returns>
        public BelratiaApiResult.checkOptSubscriptionResult checkOptSubscription(BelratiaApiRequest.checkOptSubscriptionParam para, bool logout)
        {
            // Returns null when chkToken fails; otherwise returns the server's
            // checkOptSubscriptionResult.
            logout = false;
            if (!chkToken(new BelratiaApiRequest.checkTokenParam("0", para.ProductKbn)))  //送信区分未使用
            {
                // Tells the caller the token check failed.
                logout = true;
                // No request is sent in this case.
                return null;  //2015/0728。
            }

            //ライセンスファイル情報の取得 //2014/06/16
            WizardSetting licSet = WizardSetting.GetInstance();

            //パラメータ指定
            String parameterStr = string.Format("loginId={0}" +
                                                "&token={1}" +
                                                "&productKbn={2}",
                                                para.Session.LoginId,
                                                para.Session.SecurityToken,
                                                para.ProductKbn.ToString());
            // Only loginId, token and productKbn are sent.
            string response_text;
            bool is_success;
            //WebServer　契約状況情報取得
            var result = _netManger.doRequest<BelratiaApiResult.checkOptSubscriptionResult>(
                _webServerApi, "checkOptSubscription", parameterStr, out is_success, out response_text);

            //成功したらトークンを更新
            if (is_success == true)
            {
                // The token is stored on any transport success.
                updateToken(para.ProductKbn, result.token);
            }

            // Callers must check null and status.
            return result;
        }


        /// <summary>
        /// Sets the token in the static session for productKbn, then writes that session's whole
        /// slot, with the current name, id, password and mail, in mode "w". For a product kind
        /// other than LS_INT, LS and ESCON, neither step changes anything.
        /// </summary>
        private void updateToken(int productKbn, string token)
        {
            //セッションのトークン更新しないと、WebAPIでDB引くときに、さらにトークン切れているから
            BelratiaLoginSession.UpdateToken(productKbn, token);

            //***2014/06/16
            switch (productKbn)
            {
                // LS_INT and LS both write the _loginStorage slot.
                case (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT:
                case (int)PRODUCT_KBN.PRODUCT_KBN_LS:
                    //2011/12/14
                    //登録情報の保存
                    regSrvControl(_loginStorage.UserNm, _loginStorage.LoginId,
                        token, _loginStorage.LoginPw, "w", productKbn, _loginStorage.UserMail);  //regSrvControl
                    break;
                // ESCON writes the _loginStorageForESCON slot.
                case (int)PRODUCT_KBN.PRODUCT_KBN_ESCON:
                    regSrvControl(_loginStorageForESCON.UserNm, _loginStorageForESCON.LoginId,
                        token, _loginStorageForESCON.LoginPw, "w", productKbn, _loginStorageForESCON.UserMail);  //regSrvControl
                    break;
            }
        }

        #endregion  //-------------------------------------------------製品情報取得

    }

    #region //ログインセッション情報（2014.04.11）

    //ログインセッション情報
    public class BelratiaLoginSession
    {
        /// <summary>
        /// Created lazily by GenerateInstance; GetInstance and UpdateToken read it directly.
        /// </summary>
        private static BelratiaLoginSession _BelratiaLoginSession;       //(LS)BelratiaLoginSession唯一のインスタンス
        /// <summary>
        /// Created lazily by GenerateInstanceForESCON.
        /// </summary>
        private static BelratiaLoginSession _BelratiaLoginSessionForESCON;       //(ESCON)BelratiaLoginSession唯一のインスタンス

        /// <summary>
        /// Replaced from the store by regSrvControl in mode "r" and cleared to "" on logout.
        /// </summary>
        private string _LoginId;       //ログインＩＤ
        private string _UserNm;        //担当者名
        /// <summary>
        /// Replaced after each accepted token check or request, through the instance setter or the
        /// static UpdateToken.
        /// </summary>
        private string _SecurityToken; //セッションの検証キー
        /// <summary>
        /// Held in memory as given; only the stored copy passes through crypt.encrypt.
        /// </summary>
        private string _LoginPw;       //パスワード

        private string _UserMail; // E-Mail  //2015/06/22

        //BelratiaLoginSessionの生成
        public static BelratiaLoginSession GenerateInstance()
        {
            // Only the first call creates the instance; later calls return the same object.
            if (_BelratiaLoginSession == null)
                _BelratiaLoginSession = new BelratiaLoginSession();
            return _BelratiaLoginSession;
        }

        //BelratiaLoginSessionインスタンスの取得
        public static BelratiaLoginSession GetInstance()
        {
            // Returns null before GenerateInstance has run.
            return _BelratiaLoginSession;
        }

        #region //ログインセッション情報（ESCON）


        //BelratiaLoginSessionの生成
        public static BelratiaLoginSession GenerateInstanceForESCON()
        {
            // Same rule as GenerateInstance, for the ESCON session.
            if (_BelratiaLoginSessionForESCON == null)
                _BelratiaLoginSessionForESCON = new BelratiaLoginSession();
            return _BelratiaLoginSessionForESCON;
        }

        //BelratiaLoginSessionインスタンスの取得
        public static BelratiaLoginSession GetInstanceForESCON()
        {
            // Returns null before GenerateInstanceForESCON has run.
            return _BelratiaLoginSessionForESCON;
        }
        #endregion

        #region //ログインセッション情報ここから

        /// <summary>
        /// ログインＩＤ
        /// </summary>
        public string LoginId
        {
            set { this._LoginId = value; }
            get { return this._LoginId; }
        }

        /// <summary>
        /// 担当者名
        /// </summary>
        public string UserNm
        {
            set { this._UserNm = value; }
            get { return this._UserNm; }
        }

        /// <summary>
        /// セッションの検証キー
        /// </summary>
        public string SecurityToken
        {
            set { this._SecurityToken = value; }
            get { return this._SecurityToken; }
        }

        ///<summary>
        /// パスワード
        ///</summary>
        public string LoginPw
        {
            set { this._LoginPw = value; }
            get { return this._LoginPw; }
        }

        ///<summary>
        /// E-Mail
        ///</summary>
        public string UserMail  //2015/06/22
        {
            set { this._UserMail = value; }
            get { return this._UserMail; }
        }
        #endregion  //ログインセッション情報ここまで-----------------------



        /// <summary>
        /// 動的更新
        /// </summary>
        /// <param name="productKbn"></param>
        /// <param name="token">トークン</param>
        public static void UpdateToken(int productKbn, String token)  //VerUP 2013/07/03
        {
            // Routes by product kind to one of the two static sessions. The matching Generate
            // method must have run first, or the assignment throws a NullReferenceException. Other
            // kinds are ignored.
            switch (productKbn)
            {
                case (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT:
                case (int)PRODUCT_KBN.PRODUCT_KBN_LS:
                    // LS_INT and LS share the same session.
                    _BelratiaLoginSession.SecurityToken = token;
                    break;
                case (int)PRODUCT_KBN.PRODUCT_KBN_ESCON:
                    // Changes only the token; the other ESCON fields stay as they were.
                    _BelratiaLoginSessionForESCON.SecurityToken = token;
                    break;
            }
        }
    }
    #endregion  //ログインセッション情報（2014.04.11）
}
