/*
 * Parses server date strings with the ja-JP culture, fetches an XML document over HTTPS, and
 * chooses a local path for a setup download. InternetDate stores its result for SvrNowDate, and
 * StringToDateTime returns it instead. GetDownLoadDrive asks the server for the file's content
 * length and compares it with the free space on the drive of the candidate path. While the space
 * is too small, it prompts through GetDownLoadFolder for another folder, until a drive fits or the
 * user cancels. Basic-auth values come from _ISetting.
 */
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
    // Members the update checker (AspUpChkNet2) uses: server date, date parsing, XML fetch, basic-auth credential and
    // setup download; the rest of the class is in the other InternetManger.cs part.
    public partial class InternetManger
    {
        /// <summary>
        /// Set only by InternetDate and stays default(DateTime) until that call succeeds.
        /// </summary>
        private DateTime _SvrNowDate;
        public DateTime SvrNowDate
        {
            get { return _SvrNowDate; }
        }

        /// <summary>
        /// サーバデータの日付を解析する
        /// </summary>
        /// <param name="date">サーバから取得した日付</param>
        public void InternetDate(string date)
        {
            // If parsing with the ja-JP culture throws FormatException, it is retried with
            // useUserOverride false, which ignores customized regional settings. A FormatException
            // from the retry reaches the caller. AssumeLocal treats zone-less strings as local
            // time.
            try
            {
                CultureInfo gcDateCulture = new CultureInfo("ja-JP");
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
            // Uses the same two-step ja-JP parse as InternetDate, but returns the value and leaves
            // SvrNowDate unchanged.
            try
            {
                CultureInfo gcDateCulture = new CultureInfo("ja-JP");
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
        /// XMLリクエストを実施し、XDocumentを返す
        /// </summary>
        /// <param name="xmlUri">xml上の場所を表すURI</param>
        /// <returns>取得したXDocument</returns>
        public XDocument doRequestXml(string xmlUri, out bool success, out string errMsg)
        {
            success = false;
            errMsg = "";
            XDocument doc = null;
            try
            {
                // ServicePointManager is process-wide, so this protocol choice also applies to
                // every later request made in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(xmlUri);
                // Timeout is in milliseconds: 900000 ms is 15 minutes.
                req.Timeout = 900000;

                // The response stream is read straight into the XML parser. Any exception leaves
                // doc null and puts the exception's message in errMsg.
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
        ///認証用の値を取得する
        /// </summary>
        /// <returns>認証用</returns>
        public NetworkCredential getBasicCredential()
        {
            // Built fresh from the settings on each call, with no check for empty values.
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
            // strURL must omit the scheme because the constant protocol prefix is added here.
            HttpWebRequest cldAccess = (HttpWebRequest)WebRequest.Create(AspUpChkNet2.Constants.SITE_PROTOCOL + strURL);
            // Credentials are attached only when IsEmptyBasicInfo returns false.
            if(!IsEmptyBasicInfo())
            {
                cldAccess.Credentials = new NetworkCredential(_ISetting.BASIC_USERID, _ISetting.BASIC_PWD);
            }
            HttpWebResponse cldHttpRes = (HttpWebResponse)cldAccess.GetResponse();
            // When the server sends no Content-Length, this is -1, so any drive passes the first
            // space check.
            long iLength = cldHttpRes.ContentLength;

            while (true)
            {
                // The first character of the path is taken as the drive letter, so the path is
                // expected to start with one, as in C:\.
                strDrive = strDownLoadFile.Substring(0, 1);
                System.IO.DriveInfo dlDrive = new System.IO.DriveInfo(strDrive);

                // The comparison is strict: for a 100,000,000-byte file, a drive with exactly
                // 100,000,000 bytes free still triggers a folder prompt.
                if (dlDrive.TotalFreeSpace > iLength)
                {
                    break;
                }

                String strFolder = GetDownLoadFolder();
                // Cancelling the folder dialog returns an empty string in place of a path.
                if (strFolder == "")
                {
                    return "";
                }

                // When the folder lacks a trailing backslash, the candidate becomes folder\file
                // name, and the loop rechecks that path's drive.
                if (AspUpChkNet2.Util.Right(strFolder, 1) != "\\")
                {
                    strDownLoadFile = strFolder + "\\" + strFileName;
                }
            }

            // The response is used only for its length and is closed once a drive with enough
            // space is found.
            cldHttpRes.Close();

            return strDownLoadFile;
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
            // The dialog opens at the Desktop root with C: preselected. Any result other than OK
            // yields an empty string.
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
}
