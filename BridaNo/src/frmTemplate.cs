/*
 * Acts as the shared header screen: a top panel with the logo, a my-page button and a settings
 * button that opens a context menu of help, FAQ, folder, license, server, logout and about
 * actions. Each instance keeps references to sibling screens and dialogs, and the navigation
 * methods switch screens by hiding every other one and then showing the target. setLoginNm writes
 * one login tooltip onto the my-page button of each sibling, using this form's ToolTip. The screen
 * and dialog properties must be assigned before any navigation method or menu handler runs,
 * because they are used without null checks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BridaNo.Classes;
using XmlData = BridaNo.XmlClasses.MenuLauncher;
using License;
using System.IO;
using System.Reflection;

namespace BridaNo
{
    public partial class frmTemplate : Form
    {
        public enum header_btnKbn { 
            APPS
            ,SUBSCRIPTION
            ,NEWBUY
            ,ONLINESTORE
        }

        /// <summary>
        /// Only its Size is read here, on logout, so the login screen fills the main frame.
        /// </summary>
        private frmMainFrame _MainFrame;
        public frmMainFrame MainFrame
        {
            get { return _MainFrame; }
            set { _MainFrame = value; }
        }

        /// <summary>
        /// The sibling screens are typed as frmTemplate, so code that needs subtype members casts
        /// them (to frmApps and frmSubskList), and that cast fails if an object of another type is
        /// assigned.
        /// </summary>
        private frmTemplate _Apps;
        private frmTemplate _SubskProduct;
        private frmTemplate _SubskUpdateKbn;
        private frmTemplate _SubskList;
        private frmTemplate _Newbuy;
        private frmTemplate _Onstore;
        private frmTemplate _Login;
        private frmDownLoadFolder _DLFolder;
        private frmLicenseSetting _LSetting;
        private frmAbout _fAbout;
        public frmTemplate Apps 
        {
            get { return _Apps; }
            set { _Apps = value; }
        }

        public frmTemplate SubskProduct
        {
            get { return _SubskProduct; }
            set { _SubskProduct = value; }
        }

        public frmTemplate SubskUpdateKbn
        {
            get { return _SubskUpdateKbn; }
            set { _SubskUpdateKbn = value; }
        }

        public frmTemplate SubskList
        {
            get { return _SubskList; }
            set { _SubskList = value; }
        }

        public frmTemplate Newbuy
        {
            get { return _Newbuy; }
            set { _Newbuy = value; }
        }

        public frmTemplate Onstore
        {
            get { return _Onstore; }
            set { _Onstore = value; }
        }

        public frmTemplate Login 
        {
            get { return _Login; }
            set { _Login = value; }
        }

        public frmDownLoadFolder DLFolder
        {
            get { return _DLFolder; }
            set { _DLFolder = value; }
        }

        public frmLicenseSetting LSetting
        {
            get { return _LSetting; }
            set { _LSetting = value; }
        }

        /// <summary>
        /// Must name a readable image file before setLogoImage is called, since it is loaded
        /// straight into a Bitmap.
        /// </summary>
        private string logo_path = "";
        public string Logo_path
        {
            get { return logo_path; }
            set { logo_path = value; }
        }

        public frmAbout fAbout
        {
            get
            {
                return _fAbout;
            }

            set
            {
                _fAbout = value;
            }
        }

        /* ----- proterty ----- */
        /// <summary>
        /// 利用するXMLデータを保存する領域
        /// </summary>
        public XmlData all_data { get; set; }        
        /// <summary>
        /// This one ToolTip instance holds the tooltips that setLoginNm attaches to the my-page
        /// buttons of the other screens.
        /// </summary>
        private ToolTip tip { get; set; }

        /* ----- constructor ----- */
        public frmTemplate()
        {
            InitializeComponent();

            tip = new ToolTip();
        }

        /* ----- public method ----- */
        /// <summary>
        /// ロゴ画像を設定する
        /// </summary>
        public void setLogoImage()
        {
            // 格納先を生成
            Bitmap bf = new Bitmap(pictureBox1.Width, pictureBox1.Height);
            // The target bitmap is sized from pictureBox1, but the logo is always drawn at a fixed
            // 129x51, which matches the designer size of the box.
            Graphics gp = Graphics.FromImage(bf);
            Bitmap img = new Bitmap(Logo_path);
            img.MakeTransparent();
            
            gp.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            gp.DrawImage(img, 0, 0, 129, 51);

            // The source image and Graphics are released here; bf is handed to the picture box and
            // is not disposed in this method.
            img.Dispose();
            gp.Dispose();

            pictureBox1.Image = bf;            
            // The test-mode label in panel1 is shown only while ApiSetting.TEST_MODE is set, and
            // this refresh happens on each logo update.
            if (ApiSetting.TEST_MODE)
            {
                lblTEST.Visible = true;
            }
            else
            {
                lblTEST.Visible = false;
            }
        }

        /// <summary>
        /// サブスク表示
        /// </summary>
        private void showSubsk()
        {
            // Hides the other screens first so that only one subscription screen ends up visible.
            this.Apps.Hide();
            this.Newbuy.Hide();
            this.Login.Hide();
            this.SubskUpdateKbn.Hide();
            // In prime-only mode the product picker is skipped: the list is set to PRIME and
            // refreshed before Show, so it first appears with data.
            if (ApiSetting.PRIME_ONLY)
            {
                this.SubskProduct.Hide();
                ((frmSubskList)this.SubskList).pKbn = frmSubskList.ProductKbn.PRIME;
                ((frmSubskList)this.SubskList).setDspData();
                this.SubskList.Show();
            }
            else
            {
                this.SubskList.Hide();
                this.SubskProduct.Show();
            }
        }

        /// <summary>
        /// マイページ・設定ボタン表示非表示切替
        /// </summary>
        /// <param name="bflg"></param>
        public void SetVisibleButton(Boolean bflg)
        {
            c1BtnMypage.Visible = bflg;
            c1BtnSetting.Visible = bflg;
        }

        /// <summary>
        /// アプリ一覧画面を初期化
        /// </summary>
        public void AppsShow()
        {
            // Hides all other screens, reloads the app list, then sets the login tooltips with kbn
            // 0 before showing Apps.
            this.Newbuy.Hide();
            this.SubskUpdateKbn.Hide();
            this.SubskList.Hide();
            this.SubskProduct.Hide();
            this.Login.Hide();
            ((frmApps)this.Apps).loadApps();
            setLoginNm(0);
            this.Apps.Show();
        }
        public void setLoginNm(int kbn)
        {
            // kbn 0 builds and sets the tooltip, kbn 1 clears it, and any other value changes
            // nothing.
            if (kbn == 0)
            {
                BelratiaLoginSession belratia = BelratiaLoginSession.GetInstance();

                string tipTxt = string.Empty;
                // A null user name or the text "NULL" falls back to the login ID, e.g. UserNm null
                // with LoginId "u1" gives "エクシード・プライム：u1".
                tipTxt = (belratia.UserNm != null && belratia.UserNm != "NULL" ? "エクシード・プライム：" + belratia.UserNm : "エクシード・プライム：" + belratia.LoginId);

                BelratiaLoginSession escon = BelratiaLoginSession.GetInstanceForESCON();

                // The second session line is added only when that session has a login ID, giving
                // two lines joined by CRLF and ending in "でログイン中".
                if (!string.IsNullOrEmpty(escon.LoginId))
                {
                    tipTxt += "\r\n";
                    tipTxt += (escon.UserNm != null && escon.UserNm != "NULL" ? "エスコン：" + escon.UserNm : "エスコン：" + escon.LoginId);
                }

                tipTxt += "でログイン中";

                //ログインユーザ名
                tip.SetToolTip(Apps.c1BtnMypage, tipTxt);
                // Only five screens receive the tooltip; Login and Onstore are not included.
                tip.SetToolTip(SubskProduct.c1BtnMypage, tipTxt);
                tip.SetToolTip(SubskUpdateKbn.c1BtnMypage, tipTxt);
                tip.SetToolTip(SubskList.c1BtnMypage, tipTxt);
                tip.SetToolTip(Newbuy.c1BtnMypage, tipTxt);
            }
            else if (kbn == 1)
            {
                tip.SetToolTip(Apps.c1BtnMypage, "");
                tip.SetToolTip(SubskProduct.c1BtnMypage, "");
                tip.SetToolTip(SubskUpdateKbn.c1BtnMypage, "");
                tip.SetToolTip(SubskList.c1BtnMypage, "");
                tip.SetToolTip(Newbuy.c1BtnMypage, "");
            }
        }

        /// <summary>
        /// メニューボタンイベント
        /// </summary>
        private void c1BtnSetting_Click(object sender, EventArgs e)
        {
            // The menu opens at the cursor's screen position rather than anchored to the button.
            Point p = System.Windows.Forms.Cursor.Position;
            contextMenuStrip1.Show(p);
        }

        private void TSMenuItemLogout_Click(object sender, EventArgs e)
        {
            // EC-CUBEのログイン情報初期化
            BelratiaEcCubeApi ecCubeApi = BelratiaEcCubeApi.GetEcCubeApi();
            // The server-side logout runs first; after it, the screens are hidden, the login
            // screen is resized and shown, the tooltips are cleared and LOGIN_STATE is reset.
            ecCubeApi.doLogout();

            this.Newbuy.Hide();
            this.SubskUpdateKbn.Hide();
            this.SubskList.Hide();
            this.SubskProduct.Hide();
            this.Apps.Hide();
            this.Login.Size = MainFrame.Size;
            this.Login.Show();
            setLoginNm(1);
            ApiSetting.LOGIN_STATE = false;
        }

        private void TSMenuItemFolder_Click(object sender, EventArgs e)
        {
            // SetFolder refreshes the dialog's contents before it is shown modally.
            DLFolder.SetFolder();
            DLFolder.ShowDialog();
        }
        private void c1BtnMypage_Click(object sender, EventArgs e)
        {
            try
            {
                // Chooses the login kind passed to MyPage from the two sessions; any exception in
                // this block, such as missing XML data or a session value, is reported as an
                // expired session.
                PostOpenBrowser pob = new PostOpenBrowser();

                XmlData XmlD = XmlDataStore.GetInstanse().all_data;

                int iLogkbn = 0;
                BelratiaLoginSession belratia = BelratiaLoginSession.GetInstance();
                BelratiaLoginSession escon = BelratiaLoginSession.GetInstanceForESCON();

                //エスコンにログインしてないならURL変更
                if (string.IsNullOrEmpty(escon.LoginId))
                {
                    pob.MyPage(XmlD.basic.MyPageUrl, 0, false);
                }
                else if (!(belratia.LoginId.Equals(escon.LoginId)) && belratia.LoginId != "" && escon.LoginId != "")
                {
                    //ユーザが異なる場合表示
                    frmSelectAcount fs = new frmSelectAcount();
                    // Reached only when both login IDs are non-empty and different; the user's
                    // choice is read from intChkLogin, and a result other than OK opens no page.
                    DialogResult result = fs.ShowDialog();
                    // Comparing the enum name with DialogResult.OK.ToString() gives the same
                    // outcome as comparing the results directly.
                    string buffStrDia = System.Enum.GetName(typeof(DialogResult), result);
                    if (buffStrDia == DialogResult.OK.ToString())
                    {
                        iLogkbn = fs.intChkLogin;
                        //URL差し込み変更
                        pob.MyPage(XmlD.basic.MyPageUrl, iLogkbn, true);

                    }

                }
                else
                {
                    //ログイン状態によって変更
                    if (belratia.LoginId != "")
                    {
                        // Trace: the same non-empty ID in both sessions gives 0; an empty first ID
                        // with a non-empty second ID gives 2.
                        iLogkbn = 0;
                    }
                    else if (escon.LoginId != "")
                    {
                        iLogkbn = 2;
                    }
                    pob.MyPage(XmlD.basic.MyPageUrl, iLogkbn, false);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("メニューランチャーをログアウトし、再度ログインしてください。", "セッション切れ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        public void SetbtnColor(Button btn)
        {
            // Shows disabled buttons in gray and enabled ones in dark blue, so it must be called
            // again after Enabled changes.
            if (btn.Enabled == false)
            {
                btn.BackColor = System.Drawing.Color.Gray;
            }
            else {
                btn.BackColor = System.Drawing.Color.DarkBlue;
            }
        }


        private void TSLicenseSetting_Click(object sender, EventArgs e)
        {
            // SetSetting loads the current values into the dialog before it is shown modally.
            LSetting.SetSetting();
            LSetting.ShowDialog();
        }
        private void TSAbout_Click(object sender, EventArgs e)
        {
            fAbout.ShowDialog();
        }

        public void TSHlp_Click(object sender, EventArgs e)
        {
            // The help file is expected next to the running assembly.
            String StartPath = System.IO.Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName + "\\BridaNo.chm";

            String Topic = "";
            // Topic ID "100" is used when a menu item raises the event, and "1014" for any other
            // sender; the method is public so other controls can call it.
            if (sender.GetType().Name == "ToolStripMenuItem")
            {
                Topic = "100";
            }
            else
            {
                Topic = "1014";
            }
            Help.ShowHelp(this, StartPath, HelpNavigator.TopicId, Topic);
        }

        private void TSFaq_Click(object sender, EventArgs e)
        {
            //FAQのページ飛ばす
            String string_openurl = @"https://www.vendor-support.example/faq/";
            String AppCd = "999";
            String ProCd = "0";

            XmlDataStore store = XmlDataStore.GetInstanse();

            //出力用FAQデータ
            AspUpChkNet2.XmlClasses.major_data major_info = new AspUpChkNet2.XmlClasses.major_data();
            // The built-in URL is kept unless a major item whose productcd equals ProCd has a
            // non-empty FAQ value.
            major_info = store.VerInfoXmlP.selectItemByAppCd(AppCd, "1").magor_item.Find(delegate (AspUpChkNet2.XmlClasses.major_data obj)
            {
                return obj.productcd == ProCd;
            });
            if (major_info != null)
            {
                if (major_info.FAQ != null && major_info.FAQ != "")
                {
                    string_openurl = major_info.FAQ;
                }
            }

            try
            {
                // A failure to launch the browser is ignored without any message.
                System.Diagnostics.Process.Start(string_openurl);
            }
            catch (Exception)
            { 
            
            }
        }
        private void TSServerSetting_Click(object sender, EventArgs e)
        {
            // Opens a fixed local page in the default browser; launch failures are ignored.
            string url = @"http://localhost:22352/configuration/server_access.html";

            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// 参照先から場合は、img.Dispose();
        /// </summary>
        /// <param name="img">元画像</param>
        /// <param name="dScale">変更宽高比</param>
        /// <returns>変更後イメージ</returns>
        public Image DoImageReSize(Image img, double dScale)
        {
            // 読み込んだ画像の Bitmap を作る

            Bitmap objBitmap = new Bitmap(img);
            // Truncates toward zero, e.g. 200x101 with dScale 0.5 gives 100x50; a result of 0 in
            // either size makes the Bitmap constructor throw ArgumentException.
            int Width, Height;
            Width = (int)(objBitmap.Width * dScale);
            Height = (int)(objBitmap.Height * dScale);
            // 表示先のBitmapを作る
            Bitmap objBitmapDest = new Bitmap(Width, Height);
            // リサイズ処理の為に描画先を dest に指定
            Graphics g = Graphics.FromImage(objBitmapDest);
            // 左上座標(0, 0)に、大きさを変更して画像を描画
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(objBitmap, 0, 0, Width, Height);
            // もろもろを解放
            g.Dispose();
            // Only the internal copy is disposed; the caller keeps ownership of img and must
            // dispose the returned bitmap.
            objBitmap.Dispose();

            return objBitmapDest;
        }

    }
}
