/*
 * Wraps HTTP access behind one shared instance built from an InternetSetting. It checks
 * connectivity, posts form queries to PHP endpoints and either deserializes the JSON reply or
 * hands back an XML reader, reads file dates from the server, and downloads images through a local
 * file cache. Each request first sets the process-wide TLS protocol list, and adds HTTP basic
 * credentials whenever both basic values are non-empty. Proxy credentials live in the setting
 * object: the constructor loads stored ones through ProxyInfoControl, and CheckOnline asks the
 * user for them on an HTTP error status and stores them encrypted once a request succeeds.
 * GenerateInstance must run before GetInstance returns anything but null.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Xml;

using System.Web.Script.Serialization;
using LicenseManager;

namespace Internet
{
    public partial class InternetManger
    {
        /// <summary>
        /// The shared instance, set by the first GenerateInstance call and never replaced
        /// afterwards.
        /// </summary>
        private static InternetManger _InternetManger;
        /// <summary>
        /// This is the caller's own setting object, not a copy, so proxy values that
        /// ProxyInfoControl or the dialog flow write here are also visible to the caller.
        /// </summary>
        private InternetSetting _ISetting = null;
        private DateTime? lastMessageDate = null;

        /// <summary>
        /// Only the first call builds the instance. For example, calling with setting A and then
        /// setting B returns the object built from A both times, and B is ignored.
        /// </summary>
        public static InternetManger GenerateInstance(InternetSetting setting)
        {
            if (_InternetManger == null)
            {
                _InternetManger = new InternetManger(setting);
            }

            return _InternetManger;
        }

        /// <summary>
        /// Returns null until GenerateInstance has run once.
        /// </summary>
        public static InternetManger GetInstance()
        {
            return _InternetManger;
        }

        /// <summary>
        /// Changes only the in-memory setting; nothing is persisted until ProxyInfoControl is
        /// called with mode "w".
        /// </summary>
        public void setProxyInfo(string proxy_id, string proxy_pwd)
        {
            _ISetting.PROXY_AUTU_USERID = proxy_id;
            _ISetting.PROXY_AUTU_PASSWORD = proxy_pwd;
        }
        public string getProxyId()
        {
            return _ISetting.PROXY_AUTU_USERID;
        }
        public string getProxyPwd()
        {
            return _ISetting.PROXY_AUTU_PASSWORD;
        }

        /// <summary>
        /// ネットに接続出来るかどうか
        /// </summary>
        public bool IsInterNetConnection
        {
            // Runs a live network check on every read, so it can block for the configured timeout
            // and may open the proxy dialog.
            get
            {
                return CheckOnline();
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="setting"></param>
        private InternetManger(InternetSetting setting)
            {
            // The setting must be stored before ProxyInfoControl runs, because the read mode
            // writes the loaded proxy values into it.
            this._ISetting = setting;

            // Mode "r" with empty id and pwd loads any stored proxy ID and password into the
            // setting and replaces the values the caller passed in. If no stored subkey opens, the
            // caller's values stay.
            ProxyInfoControl("", "", "r");
        }

        public bool IsEmptyProxyInfo()
        {
            // True when either proxy value is exactly "". A null value does not match this test,
            // so it counts as filled.
            return (this._ISetting.PROXY_AUTU_USERID == "" || this._ISetting.PROXY_AUTU_PASSWORD == "");
        }
        public bool IsEmptyBasicInfo()
        {
            // Same test for the HTTP basic pair: both values must be non-empty strings for basic
            // credentials to be sent.
            return (this._ISetting.BASIC_USERID == "" || this._ISetting.BASIC_PWD == "");
        }

        /// <summary>
        /// 1 指定したURLに接続し処理を行う
        /// </summary>
        private bool CheckOnline()
        {
            // 8 KB buffer for one read of the response body; the bytes read into it are not
            // examined.
            byte[] placeHolder = new byte[8192];
            HttpWebRequest hReq = null;
            Stream streamPlaceHolder = null;

            try
            {
                // This assignment is process-wide, so it also governs every other request made in
                // the process afterwards.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

                // HEAD asks only for status and headers, which is all this check needs.
                hReq = (HttpWebRequest)WebRequest.Create(_ISetting.BASE_URL);
                hReq.Timeout = _ISetting.TIME_OUT;
                hReq.Method = "HEAD";
                if (!this.IsEmptyBasicInfo())
                {
                    hReq.Credentials = new System.Net.NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
                }

                // GetResponse throws a WebException on an error status, a timeout or a failed
                // connection; the Status of that exception chooses the catch branch below.
                streamPlaceHolder = ((System.Net.HttpWebResponse)hReq.GetResponse()).GetResponseStream();
                streamPlaceHolder.Read(placeHolder, 0, placeHolder.Length);
                InternetDate(hReq.GetResponse().Headers.Get("Date")); // server date (SvrNowDate) for AspUpChkNet2's expiry check


                //処理中断                
                return true;

            }
            catch (System.Net.WebException e)
            {
                //ログ
                StringBuilder log = new StringBuilder();
                log.Append("fn:CheckOnline(proxy) ");
                log.Append("status:" + e.Status.ToString() + " ");
                log.Append("message：");
                log.Append(e.Message);
                LogManager.Write(log.ToString(), "");

                // ProtocolError means the server answered with an HTTP error status, such as a
                // proxy demanding authentication. The loop below retries with proxy credentials
                // until a request returns 200 or the user cancels the dialog.
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    //認証エラーの場合
                    bool InputFlg = false; //入力ウィンドウ表示有無
                    // The loop condition never becomes false before a return, so the loop only
                    // ends through one of its return statements.
                    bool OutputFlg = false; //ループ解除フラグ

                    do
                    {

                        try
                        {
                            // On the first pass the dialog appears only when an ID or password is
                            // missing, so stored credentials are tried without asking. After any
                            // failed attempt InputFlg forces the dialog.
                            if ((this.IsEmptyProxyInfo() | InputFlg))
                            {
                                //プロクシ情報の入力ウィンドウ表示
                                frmProxyAuth frmProxy = new frmProxyAuth();
                                // Any result other than OK, such as Cancel or closing the window,
                                // ends the check as offline.
                                DialogResult b = frmProxy.ShowDialog();
                                if (Enum.GetName(typeof(DialogResult), b) != "OK")
                                {
                                    //処理中断
                                    return false;
                                }
                            }


                            //プロクシ情報を入力した場合
                            if (!(this.IsEmptyProxyInfo()))
                            {
                                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

                                // The credentials go on the process-wide default proxy, so later
                                // requests that use that proxy also send them.
                                WebRequest.DefaultWebProxy.Credentials =
                                            new System.Net.NetworkCredential(_ISetting.PROXY_AUTU_USERID, _ISetting.PROXY_AUTU_PASSWORD);

                                hReq = (HttpWebRequest)WebRequest.Create(_ISetting.BASE_URL);
                                hReq.Timeout = _ISetting.TIME_OUT;
                                hReq.Method = "HEAD";
                                if (!this.IsEmptyBasicInfo())
                                {
                                    //httpのID、PWDを設定した場合
                                    hReq.Credentials = new System.Net.NetworkCredential(this._ISetting.BASIC_USERID, this._ISetting.BASIC_PWD);
                                }


                                // An error status throws again here and lands in the inner catch,
                                // which sets InputFlg so the dialog is shown again.
                                HttpWebResponse res = (HttpWebResponse)hReq.GetResponse();


                                if (res.StatusCode != HttpStatusCode.OK)
                                {
                                    // A success code other than 200, for example 204, also counts
                                    // as a failure: the stored proxy data is deleted and the user
                                    // is asked again.
                                    InputFlg = true;
                                    this.ProxyInfoControl("", "", "d"); //プロクシ情報の削除
                                    continue;
                                }
                                else
                                {
                                    InputFlg = false;
                                    OutputFlg = true;

                                    //暗号化
                                    Crypt clsC = new Crypt();
                                    // Only credentials that produced a 200 response are encrypted
                                    // and persisted; the constructor reads them back on the next
                                    // start.
                                    this.ProxyInfoControl(clsC.encrypt(_ISetting.PROXY_AUTU_USERID), clsC.encrypt(_ISetting.PROXY_AUTU_PASSWORD), "w"); //プロクシ情報の保存
                                    return true;
                                }
                            }
                            else
                            {
                                // The dialog returned OK but an ID or password is still empty, so
                                // the user is asked again.
                                InputFlg = true;
                                continue;
                            }
                        }
                        catch
                        {
                            // Any exception, including another authentication failure or a
                            // timeout, reopens the dialog on the next pass.
                            InputFlg = true;
                            continue;
                        }

                    } while (OutputFlg == false);

                }
                else if (e.Status == WebExceptionStatus.Timeout)
                {
                    // On a timeout against the base URL, a second HEAD request to Google decides
                    // the result. If that site answers, the method returns true, meaning the
                    // general connection works even though the base URL did not respond.
                    StringBuilder log3 = new StringBuilder();
                    log3.Append("fn:CheckOnline(Timeout) ");
                    log3.Append("status:" + e.Status.ToString() + " ");
                    log3.Append("message：");
                    log3.Append(e.Message);
                    LogManager.Write(log3.ToString(), "");

                    //ウエブ接続失敗
                    try
                    {
                        if (streamPlaceHolder != null)
                        {
                            streamPlaceHolder.Close();
                        }
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
                        hReq = (HttpWebRequest)WebRequest.Create("https://www.google.com/");
                        hReq.Timeout = _ISetting.TIME_OUT;
                        hReq.Method = "HEAD";

                        streamPlaceHolder = ((System.Net.HttpWebResponse)hReq.GetResponse()).GetResponseStream();
                        streamPlaceHolder.Read(placeHolder, 0, placeHolder.Length);
                        //処理中断                
                        return true;
                    }
                    catch (System.Net.WebException)
                    {
                        //ログ
                        StringBuilder log2 = new StringBuilder();
                        log2.Append("fn:CheckOnline ");
                        log2.Append("status:" + e.Status.ToString() + " ");
                        log2.Append("message：");
                        log2.Append(e.Message);
                        LogManager.Write(log2.ToString(), "");

                        return false;
                    }
                }
                else
                {
                    // Every other status, such as a name-resolution or connect failure, reports
                    // offline without retrying.
                    return false;
                }
            }
            finally
            {
                // Runs on every exit, including the returns inside the try and catch blocks, so
                // any open response stream is closed.
                if (streamPlaceHolder != null)
                {
                    streamPlaceHolder.Close();
                }
            }
            //処理中断                
            return true;
        }

        /// <summary>
        /// Sends a POST to the setting's base URL and returns the response stream, or null if any
        /// step throws. Because the stream is handed to the caller, the caller must close a
        /// non-null result.
        /// </summary>
        public System.IO.Stream WebPageStream(string url)
        {
            HttpWebRequest hReq = null;
            System.IO.Stream streamPlaceHolder = null;

            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

                hReq = (HttpWebRequest)WebRequest.Create(_ISetting.BASE_URL);


                if (!IsEmptyProxyInfo())
                {
                    // Proxy credentials are set on the process-wide default proxy, not on this
                    // request alone.
                    WebRequest.DefaultWebProxy.Credentials =
                        new System.Net.NetworkCredential(_ISetting.PROXY_AUTU_USERID, _ISetting.PROXY_AUTU_PASSWORD);

                }
                hReq.Timeout = _ISetting.TIME_OUT;
                hReq.Method = "POST";

                if (!this.IsEmptyBasicInfo())
                {
                    //httpのID、PWDを設定した場合
                    hReq.Credentials = new System.Net.NetworkCredential(this._ISetting.BASIC_USERID, this._ISetting.BASIC_PWD);
                }

                // The stream is not closed here because it is the return value.
                streamPlaceHolder = ((System.Net.HttpWebResponse)hReq.GetResponse()).GetResponseStream();

            }
            catch
            {

            }
            return streamPlaceHolder;
        }

        /// <summary>
        /// API解析(JSON)を取得して結果を返す
        /// </summary>
        /// <param name="WebApiUrl"></param>
        /// <param name="Query"></param>
        /// <param name="success"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public T doRequest<T>(string WebApiUrl, string apiNm, string Query, out bool success, out string errMsg)
        {
            // Posts Query as a UTF-8 form body to WebApiUrl + apiNm + ".php", so "…/api/" with
            // "login" targets "…/api/login.php". It then reads the whole reply and deserializes it
            // as JSON into T. On any exception it returns default(T) with success false and errMsg
            // set to the exception message.
            string result = "";
            T obj = default(T);
            success = false;
            errMsg = "";
            try
            {
                // Only '+' is escaped, because a literal '+' in a form body is read as a space;
                // "a+b" is sent as "a%2Bb". Every other character goes as given, so callers must
                // encode the rest.
                Query = Query.Replace("+", "%2B");
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;


                //APIのURI
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(WebApiUrl + apiNm + ".php");
                //メソッドの指定
                webRequest.Method = "POST";
                //送信データの長さ
                webRequest.ContentLength = Encoding.UTF8.GetByteCount(Query);
                //ContentTypeの指定
                webRequest.ContentType = "application/x-www-form-urlencoded";
                //サーバーとの接続タイムアウトの設定
                webRequest.Timeout = 900000;

                //送信データ
                webRequest.GetRequestStream().Write(Encoding.UTF8.GetBytes(Query), 0, Encoding.UTF8.GetByteCount(Query));
                webRequest.GetRequestStream().Close();
                //受信データ
                StreamReader srResponse = new StreamReader(webRequest.GetResponse().GetResponseStream());
                // The whole body is read before deserializing, so an incomplete reply fails in
                // Deserialize and ends in the catch block.
                result = srResponse.ReadToEnd();
                srResponse.Close();
                webRequest.GetResponse().Close();
                JavaScriptSerializer jSon = new JavaScriptSerializer();

                // Malformed JSON or a shape that does not fit T throws here, leaving obj at
                // default(T).
                obj = jSon.Deserialize<T>(result);
                success = true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                //ログ
                LogManager.Write(apiNm + "のdoRequestでエラー:" + errMsg, "");
                success = false;
                // The date is captured once so both message branches compare against the same day.
                DateTime today = DateTime.Today;

                // An exact match on the exception text, so this box appears only when the runtime
                // reports the connection failure in this Japanese wording.
                if (errMsg.Equals("リモート サーバーに接続できません。"))
                {
                    // lastMessageDate holds the date a dialog was last shown. The two messages
                    // share one once-per-day limit, kept in memory for this instance only.
                    if (lastMessageDate == null || !lastMessageDate.Equals(today))
                    {
                        // A throwaway TopMost form owns the box, which keeps it above other
                        // windows.
                        using (var form = new Form() { TopMost = true })
                        {
                            MessageBox.Show(form, "弊社サーバーへの接続が確認できません。" + Environment.NewLine + "製品はスタートメニューから直接起動してください。", "quavolin　アクティベーションウィザード", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        lastMessageDate = DateTime.Today;
                    }
                }
                else if (errMsg.Contains("リモート名を解決できませんでした。"))
                {
                    // Reached on a name-resolution failure. A substring test is used, so extra
                    // text around that message still matches.
                    if (lastMessageDate == null || !lastMessageDate.Equals(today))
                    {
                        using (var form = new Form() { TopMost = true })
                        {
                            MessageBox.Show(form, "インターネットへの接続が確認できません。" + Environment.NewLine + "製品はスタートメニューから直接起動してください。", "quavolin　アクティベーションウィザード", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        lastMessageDate = DateTime.Today;
                    }
                }

            }
            // When anything failed, this is default(T), for example null for a class type.
            return obj;
        }

        /// <summary>
        /// ネットワーク接続情報取得
        /// </summary>
        /// <returns></returns>
        public NetworkCredential getProxyCredential()
        {
            // Builds a new credential from the current setting values on each call, so later
            // setProxyInfo changes are picked up.
            return new NetworkCredential(this.getProxyId(), this.getProxyPwd());
        }

        /// <summary>
        /// プロパティファイル操作
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pwd"></param>
        /// <param name="mode"></param>
        public void ProxyInfoControl(string id, string pwd, string mode)
        {
            // Mode "r" loads and decrypts the proxy ID and password from subkey "netinf" of the
            // property data into the setting. Mode "w" stores id and pwd, which the caller must
            // already have encrypted, and mode "d" removes the subkey. Any other mode only sets
            // the data path.
            bool saveFile = false;
            Registry.PropDataBroker pData;
            int TARGET = 1; //処理回数
            if (mode == "w" || mode == "d")
            {
                // With two passes, "w" and "d" build a fresh PropDataBroker each time, first with
                // flag false and then with flag true, so the same change is applied once under
                // each flag value.
                TARGET++; //更新・削除モードなら、２回処理する
            }
            // The folder must be set before any PropDataBroker is created in the loop below.
            Registry.AppDataManager.SetFileSystemPath(Registry.PropDataBroker.CompanyName, Registry.PropDataBroker.AppName, Registry.PropDataBroker.PropFolder);


            for (int i = 0; i < TARGET; i++)
            {
                if (mode == "r")
                {
                    // For reads, the flag follows whether the property file exists, so a missing
                    // file gives false.
                    saveFile = Registry.AppDataManager.ExistFile(Registry.PropDataBroker.PropNetInfoFileName);
                }
                else
                {
                    if (i == 0)
                    {
                        saveFile = false;//1回目は書き込み
                    }
                    else
                    {
                        saveFile = true;//2回目はキー存在チェック
                    }
                }

                pData = new Registry.PropDataBroker(saveFile);

                switch (mode)
                {
                    case "w": //更新
                        {
                            // Pass one and pass two both run this, and each write replaces the
                            // "id3" and "id4" values.
                            pData.CreateSubKey("netinf"); //初回なので作成する
                            pData.SetValue("id3", id); //プロクシログインID
                            pData.SetValue("id4", pwd); //プロクシパスワード
                            pData.Close();


                            break;
                        }
                    case "r": //再取得
                        {
                            // Opened read-only. If the subkey does not open, the setting keeps its
                            // current proxy values.
                            if (pData.OpenSubKey("netinf", false) == true)
                            {
                                //復号化
                                Crypt clsC = new Crypt();
                                // A missing value becomes "", which IsEmptyProxyInfo treats as
                                // unset; a stored ID with no password still counts as empty.
                                this._ISetting.PROXY_AUTU_USERID = (pData.GetValue("id3") == null ? "" : clsC.decrypt(pData.GetValue("id3")));  //プロクシサーバID
                                this._ISetting.PROXY_AUTU_PASSWORD = (pData.GetValue("id4") == null ? "" : clsC.decrypt(pData.GetValue("id4"))); //プロクシパスワード
                                pData.Close();
                            }

                            break;
                        }
                    case "d": //削除
                        {
                            // Opens the root with write access so the whole "netinf" subkey can be
                            // removed.
                            if (pData.OpenSubKey("", true) == true)
                            {
                                pData.DeleteSubKey("netinf", false);
                                pData.Close();
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// サーバ上で提供されているファイルの更新日時を取得
        /// </summary>
        /// <param name="Uri"></param>
        /// <param name="success"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public DateTime GetFileUpdateDT(string Uri, out bool success, out string errMsg)
        {
            // Returns the server's Last-Modified time for Uri using the request's default GET
            // method. On any error it returns DateTime.MinValue with success false and errMsg set.
            success = false;
            errMsg = "";
            DateTime date = DateTime.MinValue;
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

                //APIのURI 
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(Uri);
                if (!this.IsEmptyBasicInfo())
                {
                    //httpのID、PWDを設定した場合
                    webRequest.Credentials = new System.Net.NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
                }

                //サーバーとの接続タイムアウトの設定
                webRequest.Timeout = 900000;

                // HttpWebResponse.LastModified is given in local time, which matches the
                // File.GetLastWriteTime value it is compared with in GetWebImage2.
                date = (webRequest.GetResponse() as HttpWebResponse).LastModified;
                webRequest.GetResponse().Close();
                success = true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                success = false;
            }
            return date;
        }

        /// <summary>
        /// シンプルにWEB上の画像を取得して返す
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public Bitmap GetWebImage(string url)
        {
            // Downloads an image and returns it, or null on any failure; nothing is written to
            // disk.
            Bitmap image = null;
            System.IO.Stream stream = null;
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

            using (WebClient webClient = new WebClient())
            {
                // The URL gets "?noCache=" plus the current time as 14 digits (yyyyMMddHHmmss), so
                // caches along the way see a new address each second.
                try
                {
                    //キャッシュクリア対策
                    string cacheParam = "?noCache=" + DateTime.Now.ToString("yyyyMMddHHmmss");

                    //プロクシ情報セット
                    if (!(this.IsEmptyProxyInfo()))
                    {
                        // Credentials go on the WebClient's own proxy, used for this download.
                        webClient.Proxy.Credentials = this.getProxyCredential();
                    }
                    if (!(this.IsEmptyBasicInfo()))
                    {
                        //httpのID、PWDを設定した場合
                        webClient.Credentials = new System.Net.NetworkCredential(this._ISetting.BASIC_USERID, this._ISetting.BASIC_PWD);
                    }



                    //imageファイルを取得する
                    stream = webClient.OpenRead(url + cacheParam);


                    image = new Bitmap(stream);


                    webClient.Dispose();

                    stream.Close();
                }
                catch
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }
            // Null when the download or the image decoding threw.
            return image;
        }

        /// <summary>
        /// ネットワーク越し画像取得(※画像は取得できない場合はnullを返す)
        /// </summary>
        /// <param name="temp_path"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public Bitmap GetWebImage2(string temp_path, string url)
        {
            // Returns an image from a cache file named after the URL's last path segment under
            // temp_path + "temp_res\\". It downloads and re-caches the file when it is missing or
            // older than the server's Last-Modified time. Returns null when the URL has no file
            // name or the download fails.
            Bitmap image = null;
            System.IO.Stream stream = null;
            // A URL ending in '/' has no file name, so there is nothing to cache and null is
            // returned at once.
            if (string.IsNullOrEmpty(System.IO.Path.GetFileName(url)))
            {
                return null;
            }
            // temp_path must end with a separator: "C:\\work\\" and "logo.png" give
            // "C:\\work\\temp_res\\logo.png".
            string temp_url = temp_path + "temp_res\\" + System.IO.Path.GetFileName(url);
            bool searchFlg = false;
            //記録ファイルの存在確認
            if (File.Exists(temp_url))
            {
                //記録ファイルがあった場合⇒サーバーより更新日付を確認し、一緒だったらそのまま返す
                bool successFlg = false;
                string errMsg = "";
                // If this request fails, date is DateTime.MinValue, the local file can never be
                // older than that, and the cached copy is used.
                DateTime date = GetFileUpdateDT(url, out successFlg, out errMsg);
                // Compare < 0 means the local write time is earlier than the server's. Local 10:00
                // against server 11:00 triggers a download; an equal or newer local time keeps the
                // cache.
                if (System.DateTime.Compare(File.GetLastWriteTime(temp_url), date) < 0)
                {
                    searchFlg = true;
                }
            }
            else
            {
                //記録ファイルがないので、サーバーから取得
                searchFlg = true;
            }
            if (searchFlg == false)
            {
                // Loads the cached file from disk; no network request is made on this path.
                image = new Bitmap(temp_path + "temp_res\\" + System.IO.Path.GetFileName(url));
            }
            else
            {

                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

                using (WebClient webClient = new WebClient())
                {
                    //サーバーから取得

                    try
                    {
                        //キャッシュクリア対策
                        string cacheParam = "?noCache=" + DateTime.Now.ToString("yyyyMMddHHmmss");

                        //プロクシ情報セット
                        if (!(this.IsEmptyProxyInfo()))
                        {
                            webClient.Proxy.Credentials = this.getProxyCredential();
                        }
                        if (!(this.IsEmptyBasicInfo()))
                        {
                            //httpのID、PWDを設定した場合
                            webClient.Credentials = new System.Net.NetworkCredential(this._ISetting.BASIC_USERID, this._ISetting.BASIC_PWD);
                        }


                        //imageファイルを取得する
                        stream = webClient.OpenRead(url + cacheParam);


                        // The decoded image is also written to the cache. The new file's write
                        // time is later than the server date, so later calls reuse it until the
                        // server file changes.
                        image = new Bitmap(stream);

                        //画像をローカルファイルに記録する
                        saveWebImage(temp_path, url, image);

                        webClient.Dispose();

                        stream.Close();

                    }
                    catch
                    {
                        if (stream != null)
                        {
                            stream.Close();
                        }
                    }
                }


            }
            return image;
        }

        /// <summary>
        /// Sends the same escaped UTF-8 form POST to xmlUri + apiNm + ".php" as doRequest, but
        /// returns an XmlReader over the reply for the caller to read and close. Returns null if
        /// any step throws, with errMsg holding the message.
        /// </summary>
        public XmlReader doRequestXmlReader(string xmlUri, string apiNm, string Query, out bool success, out string errMsg)
        {
            success = false;
            errMsg = "";
            XmlReader res = null;
            try
            {
                // Same '+' to "%2B" escaping as doRequest, for the same reason.
                Query = Query.Replace("+", "%2B");
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;


                //APIのURI
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(xmlUri + apiNm + ".php");
                //メソッドの指定
                webRequest.Method = "POST";
                //送信データの長さ
                webRequest.ContentLength = Encoding.UTF8.GetByteCount(Query);
                //ContentTypeの指定
                webRequest.ContentType = "application/x-www-form-urlencoded";
                //サーバーとの接続タイムアウトの設定
                webRequest.Timeout = 900000;

                //送信データ
                webRequest.GetRequestStream().Write(Encoding.UTF8.GetBytes(Query), 0, Encoding.UTF8.GetByteCount(Query));
                if (!this.IsEmptyBasicInfo())
                {
                    //httpのID、PWDを設定した場合
                    webRequest.Credentials = new System.Net.NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
                }
                //受信データ
                // CloseInput: closing the reader releases the connection (Mono keeps it busy until then; two are allowed per host)
                res = XmlReader.Create((webRequest.GetResponse() as HttpWebResponse).GetResponseStream(), new XmlReaderSettings { CloseInput = true });
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                success = false;
            }

            return res;
        }

        /// <summary>
        /// 画像をローカルファイルに記録する
        /// </summary>
        /// <param name="url"></param>
        /// <param name="image"></param>
        private void saveWebImage(string temp_path, string url, Bitmap image)
        {
            // Saves the image in BMP format under the URL's file name, whatever extension that
            // name has, and creates the temp_res folder first when it is absent.
            string target = temp_path + "temp_res\\";
            if (!Directory.Exists(target))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(target);
                dirInfo.Create();
            }
            string fileNm = System.IO.Path.GetFileName(url);
            target = target + fileNm;
            // A file named "logo.png" therefore holds BMP data; GetWebImage2 reads it back with
            // the Bitmap constructor.
            image.Save(target, System.Drawing.Imaging.ImageFormat.Bmp);
        }

        /// <summary>
        /// ローカルのtempフォルダの画像を返す
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private Bitmap getBitmapFromTemp(string url)
        {
            // Looks in temp_res under the current working directory rather than under a temp_path
            // argument.
            string target = System.Environment.CurrentDirectory + "/temp_res/";
            Bitmap result = null;
            if (Directory.Exists(target))
            {
                try
                {
                    //画像のURLを元に画像を読み込む
                    string fileNm = System.IO.Path.GetFileName(url);
                    target = target + fileNm;
                    result = (Bitmap)Bitmap.FromFile(target);
                }
                catch
                {
                    // A missing or undecodable file gives null, the same result as a missing
                    // folder.
                    result = null;
                }

            }
            return result;
        }

        /// <summary>
        /// WEB越しにXML情報をリーダーで取得
        /// </summary>
        /// <param name="xmlUri"></param>
        /// <param name="success"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public XmlReader doRequestXmlReader(string xmlUri, out bool success, out string errMsg)
        {
            // Sends a GET (the default method) to xmlUri, with basic credentials when both values
            // are set. Returns a reader over the body, or null on any exception with errMsg
            // holding the message.
            success = false;
            errMsg = "";
            XmlReader res = null;
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
                //APIのURI 
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(xmlUri);
                //サーバーとの接続タイムアウトの設定
                webRequest.Timeout = 900000;
                if (!this.IsEmptyBasicInfo())
                {
                    //httpのID、PWDを設定した場合
                    webRequest.Credentials = new System.Net.NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
                }

                //受信データ
                // CloseInput: closing the reader releases the connection (Mono keeps it busy until then; two are allowed per host)
                res = XmlReader.Create((webRequest.GetResponse() as HttpWebResponse).GetResponseStream(), new XmlReaderSettings { CloseInput = true });

            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                success = false;
            }

            return res;
        }
    }

}
