/*
 * Opens web pages in the default browser as an HTML form POST that carries the login session's
 * security token. Each public method runs the same sequence. It checks the token through the
 * BelratiaEcCubeApi object and picks the session. It writes a small HTML page into the posts
 * folder under the install path. That page's script builds a hidden form and submits it on load.
 * The method then launches the file, waits three seconds, deletes it and checks the token again.
 * EscapeJs encodes every value that is placed inside the script's single-quoted string literals.
 */
using System;
using System.Text;
using License;
using System.IO;
using System.Threading;

namespace BridaNo.Classes
{
    public class PostOpenBrowser
    {
        /// <summary>
        /// JavaScriptの文字列リテラル用にエスケープする
        /// </summary>
        private static string EscapeJs(string value)
        {
            // A null value becomes an empty string, so a null token or id is posted as an empty
            // field rather than failing.
            if (value == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.:/?=&%#+,~@ ".IndexOf(c) >= 0)
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// カートをポスト経由で開く
        /// </summary>
        /// <param name="url"></param>
        public void Cart(string url, int productKbn, string productId = "")
        {
            // One API object is used for both the token check before the page is written and the
            // check after it is opened.
            BelratiaEcCubeApi belratiaEcCubeApi = BelratiaEcCubeApi.GetEcCubeApi();


            // The check uses login kind "1". On failure a plain Exception with no message is
            // thrown before any file is written or browser started.
            if (!belratiaEcCubeApi.chkToken(
                new BelratiaApiRequest.checkTokenParam(
                    loginKbn: "1",
                    productKbn: productKbn
                )))
            {
                throw new Exception();
            }
            // The ESCON product kind uses its own session instance; every other kind shares the
            // standard one. The token written into the page comes from the chosen session.
            BelratiaLoginSession session = productKbn != (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON ? BelratiaLoginSession.GetInstance() : BelratiaLoginSession.GetInstanceForESCON();

            // If the registry lookup returns an empty string, this becomes the relative path
            // "posts/", resolved against the current directory.
            string instalPath = RegInfo.getInsatllPath() + "posts/";

            if (!Directory.Exists(instalPath))
            {
                DirectoryInfo di = new DirectoryInfo(instalPath);
                di.Create();
            }
            Encoding enc = Encoding.GetEncoding("UTF-8");
            // The false argument makes the writer overwrite any existing cart.html rather than
            // append to it.
            StreamWriter strStream = new StreamWriter(instalPath + @"\cart.html", false, enc);
            strStream.WriteLine(@"<html>");
            strStream.WriteLine(@"    <head>");
            strStream.WriteLine(@"         <script src='https://code.jquery.com/jquery-3.4.1.slim.min.js'></script>");
            strStream.WriteLine(@"         <script>");
            strStream.WriteLine(@"             $(document).ready( function(){");
            strStream.WriteLine(@"                $('<form/>', {action: '" + EscapeJs(url) + "', method: 'post'})");
            strStream.WriteLine(@"            .append($('<input/>', {type: 'hidden', name: 'token', value: '" + EscapeJs(session.SecurityToken) + "'}))");
            // LicenseId is always posted, even when productId keeps its default empty string;
            // Onlinestore sends its id only when it is non-empty.
            strStream.WriteLine(@"            .append($('<input/>', {type: 'hidden', name: 'LicenseId', value: '" + EscapeJs(productId) + "'}))");
            strStream.WriteLine(@"            .appendTo(document.body)");
            strStream.WriteLine(@"            .submit();");
            strStream.WriteLine(@"                });");
            strStream.WriteLine(@"         </script>");
            strStream.WriteLine(@"    </head>");
            strStream.WriteLine(@"</html>");
            // Closing flushes the page to disk before the browser is asked to open it; without it
            // the browser could read a partial or empty file.
            strStream.Close();
            // Process.Start with a file path opens the file in its associated program and returns
            // without waiting for it.
            System.Diagnostics.Process.Start(instalPath + @"\cart.html");
            //ファイルが開くまで待つ
            Thread.Sleep(3000);
            // The three-second sleep is all the time the browser gets to load the page before it
            // is deleted here.
            File.Delete(instalPath + @"\cart.html");
            // This second check runs after the page has been opened and deleted, so an exception
            // here cannot undo the browser launch.
            if (!belratiaEcCubeApi.chkToken(
                new BelratiaApiRequest.checkTokenParam(
                    loginKbn: "1",
                    productKbn: productKbn
                )))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// マイページをポスト経由でひらく
        /// </summary>
        /// <param name="url"></param>
        public void MyPage(string url, int productKbn, bool b2AccountUse = false)
        {
            // Follows the same sequence as Cart but writes mypage.html and can add a page field.
            BelratiaEcCubeApi belratiaEcCubeApi = BelratiaEcCubeApi.GetEcCubeApi();


            if (!belratiaEcCubeApi.chkToken(
                new BelratiaApiRequest.checkTokenParam(
                    loginKbn: "1",
                    productKbn: productKbn
                )))
            {
                throw new Exception();
            }
            BelratiaLoginSession session = productKbn != (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON ? BelratiaLoginSession.GetInstance() : BelratiaLoginSession.GetInstanceForESCON();

            string instalPath = RegInfo.getInsatllPath() + "posts/";

            if (!Directory.Exists(instalPath))
            {
                DirectoryInfo di = new DirectoryInfo(instalPath);
                di.Create();
            }
            // マイページ開く


            String pageValue = productKbn != (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON ? "weblicense" : "escon";

            Encoding enc = Encoding.GetEncoding("UTF-8");
            StreamWriter strStream = new StreamWriter(instalPath + @"\mypage.html", false, enc);

            strStream.WriteLine(@"<html>");
            strStream.WriteLine(@"    <head>");
            strStream.WriteLine(@"         <script src='https://code.jquery.com/jquery-3.4.1.slim.min.js'></script>");
            strStream.WriteLine(@"         <script>");
            strStream.WriteLine(@"             $(document).ready( function(){");
            strStream.WriteLine(@"                $('<form/>', {action: '" + EscapeJs(url) + "', method: 'post'})");
            strStream.WriteLine(@"            .append($('<input/>', {type: 'hidden', name: 'token', value: '" + EscapeJs(session.SecurityToken) + "'}))");
            // The page field is posted only when b2AccountUse is true. Its value is "escon" for
            // the ESCON product kind and "weblicense" for any other kind.
            if (b2AccountUse)
            {
                strStream.WriteLine(@"            .append($('<input/>', {type: 'hidden', name: 'page', value: '" + EscapeJs(pageValue) + "'}))");
            }
            strStream.WriteLine(@"            .appendTo(document.body)");
            strStream.WriteLine(@"            .submit();");
            strStream.WriteLine(@"                });");
            strStream.WriteLine(@"         </script>");
            strStream.WriteLine(@"    </head>");
            strStream.WriteLine(@"</html>");
            strStream.Close();
            System.Diagnostics.Process.Start(instalPath + @"\mypage.html");
            //ファイルが開くまで待つ
            Thread.Sleep(3000);
            File.Delete(instalPath + @"\mypage.html");
            if (!belratiaEcCubeApi.chkToken(
                new BelratiaApiRequest.checkTokenParam(
                    loginKbn: "1",
                    productKbn: productKbn
                )))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// オンラインストアをポスト経由でひらく
        /// </summary>
        /// <param name="url"></param>
        public void Onlinestore(string url, int productKbn, string productId = "")
        {
            // Follows the same sequence as Cart but writes onlinstore.html and posts the product
            // id under the name productid.
            BelratiaEcCubeApi belratiaEcCubeApi = BelratiaEcCubeApi.GetEcCubeApi();


            if (!belratiaEcCubeApi.chkToken(
                new BelratiaApiRequest.checkTokenParam(
                    loginKbn: "1",
                    productKbn: productKbn
                )))
            {
                throw new Exception();
            }

            BelratiaLoginSession session = productKbn != (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON ? BelratiaLoginSession.GetInstance() : BelratiaLoginSession.GetInstanceForESCON();

            string instalPath = RegInfo.getInsatllPath() + "posts/";

            if (!Directory.Exists(instalPath))
            {
                DirectoryInfo di = new DirectoryInfo(instalPath);
                di.Create();
            }
            // オンラインストア開く
            Encoding enc = Encoding.GetEncoding("UTF-8");
            StreamWriter strStream = new StreamWriter(instalPath + @"\onlinstore.html", false, enc);
            strStream.WriteLine(@"<html>");
            strStream.WriteLine(@"    <head>");
            strStream.WriteLine(@"         <script src='https://code.jquery.com/jquery-3.4.1.slim.min.js'></script>");
            strStream.WriteLine(@"         <script>");
            strStream.WriteLine(@"             $(document).ready( function(){");
            strStream.WriteLine(@"                $('<form/>', {action: '" + EscapeJs(url) + "', method: 'post'})");
            strStream.WriteLine(@"            .append($('<input/>', {type: 'hidden', name: 'token', value: '" + EscapeJs(session.SecurityToken) + "'}))");
            // The field is skipped only for an exact empty string. A null productId passes this
            // test and is posted as an empty value because EscapeJs returns "".
            if (productId != "")
            {
                strStream.WriteLine(@"            .append($('<input/>', {type: 'hidden', name: 'productid', value: '" + EscapeJs(productId) + "'}))");
            }
            strStream.WriteLine(@"            .appendTo(document.body)");
            strStream.WriteLine(@"            .submit();");
            strStream.WriteLine(@"                });");
            strStream.WriteLine(@"         </script>");
            strStream.WriteLine(@"    </head>");
            strStream.WriteLine(@"</html>");
            strStream.Close();
            System.Diagnostics.Process.Start(instalPath + @"\onlinstore.html");
            //ファイルが開くまで待つ
            Thread.Sleep(3000);
            File.Delete(instalPath + @"\onlinstore.html");
            if (!belratiaEcCubeApi.chkToken(
                new BelratiaApiRequest.checkTokenParam(
                    loginKbn: "1",
                    productKbn: productKbn
                )))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// ウィンドーを開く
        /// </summary>
        /// <param name="url"></param>
        public void OpenBrowser(string url, int productKbn)
        {
            // Posts only the token to the given url. It writes onlinstore.html, the same file name
            // Onlinestore uses, so each call overwrites that file.
            BelratiaEcCubeApi belratiaEcCubeApi = BelratiaEcCubeApi.GetEcCubeApi();

            if(!belratiaEcCubeApi.chkToken(
                new BelratiaApiRequest.checkTokenParam(
                    loginKbn: "1",
                    productKbn: productKbn
                )))
            {
                throw new Exception();
            }
            BelratiaLoginSession session = productKbn != (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON ? BelratiaLoginSession.GetInstance() : BelratiaLoginSession.GetInstanceForESCON();

            string instalPath = RegInfo.getInsatllPath() + "posts/";

            if (!Directory.Exists(instalPath))
            {
                DirectoryInfo di = new DirectoryInfo(instalPath);
                di.Create();
            }
            Encoding enc = Encoding.GetEncoding("UTF-8");
            StreamWriter strStream = new StreamWriter(instalPath + @"\onlinstore.html", false, enc);

            strStream.WriteLine(@"<html>");
            strStream.WriteLine(@"    <head>");
            strStream.WriteLine(@"         <script src='https://code.jquery.com/jquery-3.4.1.slim.min.js'></script>");
            strStream.WriteLine(@"         <script>");
            strStream.WriteLine(@"             $(document).ready( function(){");
            strStream.WriteLine(@"                $('<form/>', {action: '" + EscapeJs(url) + "', method: 'post'})");
            strStream.WriteLine(@"            .append($('<input/>', {type: 'hidden', name: 'token', value: '" + EscapeJs(session.SecurityToken) + "'}))");
            strStream.WriteLine(@"            .appendTo(document.body)");
            strStream.WriteLine(@"            .submit();");
            strStream.WriteLine(@"                });");
            strStream.WriteLine(@"         </script>");
            strStream.WriteLine(@"    </head>");
            strStream.WriteLine(@"</html>");
            strStream.Close();
            System.Diagnostics.Process.Start(instalPath + @"\onlinstore.html");
            //ファイルが開くまで待つ
            Thread.Sleep(3000);
            File.Delete(instalPath + @"\onlinstore.html");
            if (!belratiaEcCubeApi.chkToken(
                new BelratiaApiRequest.checkTokenParam(
                    loginKbn: "1",
                    productKbn: productKbn
                )))
            {
                throw new Exception();
            }
        }
    }
}
