using System;
using System.Text;

using System.Net;
using System.IO;
using System.Globalization;

using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Web.Script.Serialization;

namespace Internet
{
    public class InternetManger
    {
        private static InternetManger _InternetManger = null;

        private InternetSetting _ISetting;

        private DateTime _SvrNowDate;
        public DateTime SvrNowDate
        {
            get { return _SvrNowDate; }
        }

        public static InternetManger GenerateInstance(InternetSetting setting)
        {
            if (_InternetManger == null)
            {
                _InternetManger = new InternetManger(setting);
            }
            return _InternetManger;
        }

        public static InternetManger GetInstance()
        {
            // _InternetManger が null のときは生成されていないので
            //キャストの前に条件判定してね
            return _InternetManger;
        }

		public void setProxyInfo(string proxy_id,string proxy_pwd)
		{
			this._ISetting.PROXY_AUTU_USERID = proxy_id;
			this._ISetting.PROXY_AUTU_PASSWORD = proxy_pwd;
		}

		public string getProxyId()
		{
			return this._ISetting.PROXY_AUTU_USERID;
		}

		public string getProxyPwd()
		{
			return this._ISetting.PROXY_AUTU_PASSWORD;
		}


      /// <summary>
      /// インターネットに接続されているか
      /// </summary>
      public bool IsInterNetConnection
      {
			get { return CheckOnline(); }
       }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private InternetManger(InternetSetting setting)
        {
            this._ISetting = setting;
			ProxyInfoControl("","","r");
        }

		/// <summary>
		/// プロキシ情報が未入力か？
		/// </summary>
		/// <returns>空入力で∵true</returns>
		public bool IsEmptyProxyInfo()
		{
			return this._ISetting.PROXY_AUTU_USERID == ""||this._ISetting.PROXY_AUTU_PASSWORD == "";
		}

        public bool IsEmptyBasicInfo()
        {
            return this._ISetting.BASIC_USERID == "" || this._ISetting.BASIC_PWD == "";
        }

		/// <summary>
		/// HTTPリクエストの結果を評価
		/// </summary>
		/// <returns>ステータスコードによる</returns>
		private bool CheckOnline()
        {
            // CheckOnline returns true when the HEAD request to BASE_URL succeeds. On a protocol
            // error it asks for proxy credentials and retries against a fixed public site. On a
            // timeout it makes one retry against that site. Any other failure returns false.
            byte[] buf = new byte[8192];
            HttpWebResponse res = null;
            HttpWebRequest req = null;
            Stream str = null;

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
                req = (HttpWebRequest)WebRequest.Create(this._ISetting.BASE_URL);
                req.Timeout = _ISetting.TIME_OUT;
                req.Method = "HEAD";
                if(!IsEmptyBasicInfo())
                {
                    req.Credentials = new NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
                }

                //レスポンスの取得
                res = (HttpWebResponse)req.GetResponse();

                //サーバ日付を取得します
                InternetDate(res.Headers.Get("Date"));

                //ストリームを取得
                str = res.GetResponseStream();

                //ストリームを読み込む
                str.Read(buf, 0, buf.Length);

                //ストリーム・レスポンスを閉じる
                if (str != null) str.Close();

            }
            catch (WebException e)
            {
                //HttpでBadRequestの場合は、
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
					Boolean bUse = false;
					Boolean bAvailable = false;
					// This loop exits only by returning. It returns true once the proxy request
					// answers OK, and false when the user cancels the dialog. A failed or non-OK
					// attempt sets bUse so the dialog opens again on the next pass.
					do
					{
						try
						{
							// The dialog opens when no stored proxy credentials exist or the
							// previous attempt failed. It is expected to write the entered values
							// back through setProxyInfo; otherwise the retry reuses the old
							// values.
							if (IsEmptyProxyInfo()||bUse)
							{
								frmProxyAuth proCertDlg = new frmProxyAuth();
								//認証ダイアログを表示します
								DialogResult res2 = proCertDlg.ShowDialog();
								// This compares enum names as strings, so only an OK result lets
								// the retry continue. Any other button aborts with false.
								if(System.Enum.GetName(typeof(DialogResult), res2) != DialogResult.OK.ToString())
								{
									return false;
								}
							}
							if(!IsEmptyProxyInfo())
							{
								ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
								// The proxy credentials are set on the process-wide default proxy,
								// so every later WebRequest in the application uses them too.
								WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(this._ISetting.PROXY_AUTU_USERID,this._ISetting.PROXY_AUTU_PASSWORD);
								req = (HttpWebRequest)WebRequest.Create("https://www.google.com/");
								req.Timeout = _ISetting.TIME_OUT;
								if(!IsEmptyBasicInfo())
								{
									req.Credentials = new NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
								}
								res = (HttpWebResponse)req.GetResponse();
								if (res.StatusCode == HttpStatusCode.OK)
								{
									//サーバ日付を取得します
									InternetDate(res.Headers.Get("Date"));
									bUse = false;
									bAvailable = true;
									Crypt M = new Crypt();
									// The credentials are persisted, encrypted, only after a
									// request through the proxy has succeeded. Mode "r" in the
									// constructor decrypts them on the next start.
									ProxyInfoControl(M.encrypt(this._ISetting.PROXY_AUTU_USERID),M.encrypt(this._ISetting.PROXY_AUTU_PASSWORD) ,"w");
									return true;
								}
								else
								{
									bUse = true;
									// A non-OK reply removes the stored credentials, so a bad pair
									// is not reloaded on the next start.
									ProxyInfoControl("","","d");
								}
								res.Close();
							}
							else
							{
								bUse = true;
							}
						}
						catch
						{
							if(res != null) res.Close();

							//例外時は認証ダイアログを表示
							bUse = true;
						}
					}
					while (bAvailable == false);
				}// ProxyError
				else
				{
					if (e.Status == WebExceptionStatus.Timeout)
					{
						try
						{
							// Only the timeout path retries, and it uses the public site, not
							// BASE_URL. If that request succeeds, the method reports online and
							// takes the server date from the public site's reply.
							if (str != null) str.Close();
							ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
							req = (HttpWebRequest)WebRequest.Create("https://www.google.com/");
							req.Timeout = _ISetting.TIME_OUT;
							req.Method = "HEAD";

							//レスポンスの取得
							res = (HttpWebResponse)req.GetResponse();

							//ストリームを取得
							str = res.GetResponseStream();

							//ストリームを読み込む
							str.Read(buf, 0, buf.Length);

							//サーバ日付を取得します
							InternetDate(res.Headers.Get("Date"));
						}
						catch (WebException)
						{
							if(res != null) res.Close();
							return false;
						}
					}
					else
					{
						return false;
					}
				}
            }
            finally
            {
                //ストリームを閉じる
                if (str != null) str.Close();
            }

            // This is reached after the first request succeeds or after the timeout retry
            // succeeds.
            return true;
        }

        /// <summary>
        /// サーバデータの日付を解析する
        /// </summary>
        /// <param name="date">サーバから取得した日付</param>
        public void InternetDate(string date)
        {
            try
            {
                CultureInfo gcDateCulture = new CultureInfo("ja-JP");
              // The HTTP Date header is normally RFC 1123, for example "Tue, 01 Jan 2030 00:00:00
              // GMT", and DateTime.Parse accepts that form in any culture. The second parse uses
              // the culture without user overrides, in case the user's settings break the first
              // attempt. A null header makes Parse throw ArgumentNullException, which neither
              // catch block handles.
              _SvrNowDate = DateTime.Parse(date, gcDateCulture, DateTimeStyles.AssumeLocal);
            }
            catch ( FormatException )
            {
               CultureInfo gcDateCulture = new CultureInfo("ja-JP", false);
              _SvrNowDate = DateTime.Parse(date, gcDateCulture, DateTimeStyles.AssumeLocal);
            }
        }

        /// <summary>
        /// 文字日付を日付に変換する
        /// </summary>
        /// <param name="date">文字日付</param>
        public DateTime StringToDateTime(string date)
        {
            DateTime dt;
            try
            {
                CultureInfo gcDateCulture = new CultureInfo("ja-JP");
                // This uses the same two-step parse as InternetDate: first with user overrides,
                // then with culture defaults. It throws if neither attempt succeeds.
                dt = DateTime.Parse(date, gcDateCulture, DateTimeStyles.AssumeLocal);
            }
            catch ( FormatException )
            {
               CultureInfo gcDateCulture = new CultureInfo("ja-JP", false);
               dt = DateTime.Parse(date, gcDateCulture, DateTimeStyles.AssumeLocal);
            }

            return dt;
        }

        /// <summary>
        /// PHPプログラムをPOST送信してJSON取得し、オブジェクトに格納して返す
        /// </summary>
        /// <typeparam name="T">
        /// PHPで作成したJSON形式のデータを格納したいオブジェクトのClass 
        /// </typeparam>
        /// <param name="WebApiUrl">接続先WebAPIのURL</param>
        /// <param name="apiNm">PHPプログラム名</param>
        /// <param name="Query">クエリ</param>
        /// <param name="success">処理の成否</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>引数で定める型で返す</returns>
        public T doRequest<T>(string WebApiUrl, string apiNm, string Query, out bool success ,out string errMsg)
        {
            // On any exception the method returns default(T), success is false and errMsg holds
            // the exception message. The caller must check success, because null can also be a
            // valid deserialised value.
            string jsonStr = "";
            T t = default(T);
            success = false;
            errMsg = "";
            try
            {
                // httpの送信設定
                Query = Query.Replace("+", "%2B");
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
                byte[] queryBytes = System.Text.Encoding.UTF8.GetBytes(Query);

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(WebApiUrl + apiNm + ".php");
                req.Method = "POST";
                // ContentLength counts UTF-8 bytes, not characters. This matters whenever the
                // query contains non-ASCII text.
                req.ContentLength = queryBytes.Length;
                req.ContentType = "application/x-www-form-urlencoded";
                req.Timeout = 900000;
                if(!IsEmptyBasicInfo())
                {
                    req.Credentials = new NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
                }

                // クエリ送信
                req.GetRequestStream().Write(queryBytes, 0, queryBytes.Length);
                req.GetRequestStream().Close();

                // jsonの取得
                StreamReader reader = new StreamReader(req.GetResponse().GetResponseStream());
                jsonStr = reader.ReadToEnd();
                reader.Close();
                // A repeated GetResponse call on the same request returns the cached response, so
                // this closes the response that was read above.
                req.GetResponse().Close();

                //JSONに変換
                JavaScriptSerializer js = new JavaScriptSerializer();
                t = js.Deserialize<T>(jsonStr);
                success = true;
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                success = false;
            }

            return t;
        }

		/// <summary>
		/// Mode "r" loads and decrypts the stored proxy id and password into the settings. Mode "w"
		/// stores the given values, which are expected to be already encrypted. Mode "d" deletes
		/// the "netinf" key. Any other mode only sets the storage path.
		/// </summary>
		public void ProxyInfoControl(string id,string pwd,string mode)
		{
			bool bExist = false;
			Registry.PropDataBroker prop = null;
			int iCnt = 1;

			//ファイル読み込みモードは存在有無で2パターンの処理が必要
			if(mode == "w"||mode == "d") iCnt = iCnt + 1;

			//プロパティファイルの場所を決定
			Registry.AppDataManager.SetFileSystemPath(Registry.PropDataBroker.CompanyName, Registry.PropDataBroker.AppName, Registry.PropDataBroker.PropFolder);

			for(int i=0;i<iCnt;i++)
			{
				if(mode == "r")
				{
					//存在有無確認
					bExist = Registry.AppDataManager.ExistFile(Registry.PropDataBroker.PropNetInfoFileName);
				}
				else
				{
					bExist = (i==0?false:true);
				}

				//プロパティファイルを開く
				prop = new Registry.PropDataBroker(bExist);
				switch (mode)
				{
					case "w" :
						prop.CreateSubKey("netinf");
						prop.SetValue("id3", id);
						prop.SetValue("id4", pwd);
						prop.Close();
						break;

					case "r" :
						if(prop.OpenSubKey("netinf",false))
						{
							Crypt C = new Crypt();
							// A missing value becomes "" rather than null, so IsEmptyProxyInfo
							// treats it as not entered.
							this._ISetting.PROXY_AUTU_USERID = (prop.GetValue("id3") != null ? C.decrypt(prop.GetValue("id3")):"");
							this._ISetting.PROXY_AUTU_PASSWORD = (prop.GetValue("id4") != null ? C.decrypt(prop.GetValue("id4")):"");
							prop.Close();
						}
						break;

					case "d"	:
						if(prop.OpenSubKey("",true))
						{
							prop.DeleteSubKey("netinf",false);
							prop.Close();
						}
						break;
				}
			}
		}

        /// <summary>
        /// XMLリクエストを実施し、XDocumentを返す
        /// </summary>
        /// <param name="xmlUri">xml上の場所を表すURI</param>
        /// <returns>取得したXDocument</returns>
        public XDocument doRequestXml(string xmlUri, out bool success, out string errMsg)
        {
            // success is never set to true on this path, so callers must test the returned
            // document for null instead.
            success = false;
            errMsg = "";
            XDocument doc = null;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(xmlUri);
                req.Timeout = 900000;

                // The stream is read completely by XDocument.Load before the response is closed.
                doc = XDocument.Load(XmlReader.Create((req.GetResponse() as HttpWebResponse).GetResponseStream()));
                req.GetResponse().Close();
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                success = false;
            }

            return doc;
        }

        /// <summary>
        /// XMLリクエストを実施し、XmlReaderを返す
        /// </summary>
        /// <param name="xmlUri">xml上の場所を表すURI</param>
        /// <returns>XMLを取得したストリーム</returns>
        public XmlReader doRequestXmlReader(string xmlUri, out bool success, out string errMsg)
        {
            // success is never set to true here either. The caller receives a reader over a live
            // response stream and must dispose it to release the connection.
            success = false;
            errMsg = "";
            XmlReader xmlreader = null;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(xmlUri);
                req.Timeout = 900000;
                if(!IsEmptyBasicInfo())
                {
                    req.Credentials = new NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
                }

                xmlreader = XmlReader.Create((req.GetResponse() as HttpWebResponse).GetResponseStream());
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                success = false;
            }

            return xmlreader;
        }

        /// <summary>
        /// ファイルの更新日時を取得
        /// </summary>
        /// <param name="Uri">ファイルURL</param>
        /// <returns></returns>
        public DateTime GetFileUpdateDT(string Uri, out bool success, out string errMsg)
        {
            success = false;
            errMsg = "";
            DateTime dt = DateTime.MinValue;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Uri);
                if(!IsEmptyBasicInfo())
                {
                    req.Credentials = new NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
                }

                req.Timeout = 900000;

                // LastModified falls back to the current time when the server sends no
                // Last-Modified header. On failure the method returns DateTime.MinValue.
                dt = (req.GetResponse() as HttpWebResponse).LastModified;
                req.GetResponse().Close();
                success = true;
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                success = false;
            }

            return dt;
        }

		/// <summary>
		///認証用の値を取得する
		/// </summary>
		/// <returns>認証用</returns>
		public NetworkCredential getProxyCredential()
		{
			return new NetworkCredential(this.getProxyId(), this.getProxyPwd());
		}

        /// <summary>
        ///認証用の値を取得する
        /// </summary>
        /// <returns>認証用</returns>
        public NetworkCredential getBasicCredential()
        {
            return new NetworkCredential(this._ISetting.BASIC_USERID, this._ISetting.BASIC_PWD);
        }

        /// <summary>
        /// セットアップファイルのダウンロード先を確認
        /// </summary>
        /// <param name="strURL"></param>
        /// <param name="strFileName"></param>
        /// <param name="strDownLoadFile"></param>
        /// <returns></returns>
        public string GetDownLoadDrive(String strURL, String strFileName, String strDownLoadFile)
        {
            String strDrive = "";

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
            // strURL is appended to the site protocol constant, so it must not already contain a
            // scheme.
            HttpWebRequest cldAccess = (HttpWebRequest)WebRequest.Create(AspUpChkNet2.Constants.SITE_PROTOCOL + strURL);
            if(!IsEmptyBasicInfo())
            {
                cldAccess.Credentials = new NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
            }
            HttpWebResponse cldHttpRes = (HttpWebResponse)cldAccess.GetResponse();
            // ContentLength is -1 when the server does not send the size. In that case any free
            // space greater than -1 passes the check below.
            long iLength = cldHttpRes.ContentLength;

            while (true)
            {
                // The drive is taken from the first character of the path, for example "D" from
                // "D:\\setup.exe". A UNC path would give "\\", which DriveInfo rejects.
                strDrive = strDownLoadFile.Substring(0, 1);
                System.IO.DriveInfo dlDrive = new System.IO.DriveInfo(strDrive);

                // The download needs strictly more free bytes than the file size. Otherwise the
                // user is asked for another folder until one fits or the dialog is cancelled.
                if (dlDrive.TotalFreeSpace > iLength)
                {
                    break;
                }

                String strFolder = GetDownLoadFolder();
                if (strFolder == "")
                {
                    return "";
                }

                // The path is rebuilt only when the chosen folder does not end in "\\". A drive
                // root such as "E:\\" keeps the old path, so the loop checks the same drive again.
                if (AspUpChkNet2.Util.Right(strFolder, 1) != "\\")
                {
                    strDownLoadFile = strFolder + "\\" + strFileName;
                }
            }

            // On success the method returns the full download file path, not only the drive
            // letter.
            strDrive = strDownLoadFile;
            cldHttpRes.Close();

            return strDrive;
        }

        /// <summary>
        /// ダウンロード先フォルダを指定
        /// </summary>
        /// <returns></returns>
        public string GetDownLoadFolder()
        {
            string strFolder = "";

            FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
            dlgFolder.Description = "セットアップファイルのダウンロード先を指定してください。";
            dlgFolder.RootFolder = Environment.SpecialFolder.Desktop;
            dlgFolder.SelectedPath = @"C:";
            dlgFolder.ShowNewFolderButton = true;
            DialogResult dlgResult = dlgFolder.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                strFolder = dlgFolder.SelectedPath;
            }
            else
            {
                strFolder = "";
            }

            return strFolder;
        }
    }

    // 接続情報クラス
    public class InternetSetting
    {
        // サイトURL,タイムアウト,プロキシID,プロキシPW
        private string _BASE_URL;
        private int _TIME_OUT;
        private string _PROXY_AUTU_USERID;
        private string _PROXY_AUTU_PASSWORD;
        private string _REG_PATH;

        private string _BASIC_USERID;
        private string _BASIC_PWD;

        // コンストラクタ
        public InternetSetting(string base_url, int time_out, string proxy_auth_userid, string proxy_auth_password, string reg_path,string basic_uid= "", string basic_pass = "")
        {
            this._BASE_URL = base_url;
            this._TIME_OUT = time_out;
            this._PROXY_AUTU_USERID = proxy_auth_userid;
            this._PROXY_AUTU_PASSWORD = proxy_auth_password;
            this._REG_PATH = reg_path;

            this._BASIC_USERID = basic_uid;
            this._BASIC_PWD = basic_pass;
        }

        // コンストラクタ
        public InternetSetting()
        {
        }

        //プロパティ
        public string BASE_URL
        {
          get { return _BASE_URL; }
          set { _BASE_URL = value;}
        }

        //プロパティ
        public int TIME_OUT
        {
          get { return _TIME_OUT; }
          set { _TIME_OUT = value;}
        }

        //プロパティ
        public string PROXY_AUTU_USERID
        {
          get { return _PROXY_AUTU_USERID; }
          set { _PROXY_AUTU_USERID = value;}
        }

        //プロパティ
        public string PROXY_AUTU_PASSWORD
        {
          get { return _PROXY_AUTU_PASSWORD; }
          set { _PROXY_AUTU_PASSWORD = value;}
        }   
     
        //プロパティ
        public string REG_PATH
        {
          get { return _REG_PATH; }
          set { _REG_PATH = value;}
        }  

          //プロパティ
        public string BASIC_USERID
        {
          get { return _BASIC_USERID; }
          set { _BASIC_USERID = value;}
        }
        
        //プロパティ
        public string BASIC_PWD
        {
          get { return _BASIC_PWD; }
          set { _BASIC_PWD = value;}
        }             
    }
}
