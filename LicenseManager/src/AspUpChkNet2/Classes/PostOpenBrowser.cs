using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using License;

namespace AspUpChkNet2.Classes
{
    /// <summary>
    /// Opens a page that needs the login token: writes posts/mypage.html (a form that posts the token),
    /// opens it with the desktop's handler for .html and deletes it after 3 s.
    /// </summary>
    public class PostOpenBrowser
    {
        /// <summary>Throws when the stored login's token is not valid (nothing is opened then).</summary>
        public void MyPage(string url, int productKbn)
        {
            BelratiaEcCubeApi ecCubeApi = BelratiaEcCubeApi.GetEcCubeApi();
            if (!ecCubeApi.chkToken(new BelratiaApiRequest.checkTokenParam("1", productKbn)))
            {
                throw new Exception("MyPage: the login token is not valid");
            }
            BelratiaLoginSession session = productKbn != (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON ? BelratiaLoginSession.GetInstance() : BelratiaLoginSession.GetInstanceForESCON();

            string folder = AppDomain.CurrentDomain.BaseDirectory + "posts/";
            Directory.CreateDirectory(folder);
            string file = folder + "mypage.html";
            File.WriteAllText(file,
                "<html><body onload='document.forms[0].submit()'>" +
                "<form method='post' action='" + WebUtility.HtmlEncode(url) + "'>" +
                "<input type='hidden' name='token' value='" + WebUtility.HtmlEncode(session.SecurityToken) + "'/>" +
                "</form></body></html>", Encoding.UTF8);
            try
            {
                Process.Start(file);
                //ファイルが開くまで待つ
                Thread.Sleep(3000);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
