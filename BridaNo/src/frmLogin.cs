/*
 * Handles sign-in in two steps. The first doLogin call always uses the main user ID, password and
 * mail boxes with the LS product code. Only if that succeeds does a second call run with the ESCON
 * product code, using the product panel's boxes when chkSameESCON is ticked and the main boxes
 * otherwise. Vendor menu and version data load and AppsShow runs only after both calls succeed.
 * Errors from the first call go to lblLoginErr and errors from the second to lblLoginErrESCON.
 */
using System;
using System.Windows.Forms;
using License;
using BridaNo.Classes;

namespace BridaNo
{
    /// <summary>
    /// ユーザーログイン画面クラス
    /// </summary>
    public partial class frmLogin : BridaNo.frmTemplate
    {
        /// <summary>
        /// [コンストラクタ]
        /// </summary>
        public frmLogin()
        {
            InitializeComponent();
            // The product credential panel starts hidden and the help and link panel starts shown;
            // after this, chkSameESCON_CheckedChanged toggles only Panel1.
            this.spContainer.Panel1Collapsed = true;
            this.spContainer.Panel2Collapsed = false;
            // Clears the designer's sample error text so no message shows when the form first
            // opens.
            lblLoginErr.Text = "";
            lblLoginErrESCON.Text = "";
        }

        /// <summary>
        /// 「ログイン」押下時の処理
        /// </summary>
        private void c1btnLogin_Click_1(object sender, EventArgs e)
        {
            // Fetched before validation so both doLogin calls below share the same API object.
            BelratiaEcCubeApi ecCube = BelratiaEcCubeApi.GetEcCubeApi();
            // エラーテキストクリア
            this.lblLoginErr.Text = "";
            // ログインID未入力
            if (String.IsNullOrEmpty(this.c1txtLoginID.Text))
            {
                this.lblLoginErr.Text = Properties.Resources.RES_LOGIN_LOGINID_EMPTY_MSG;
                return;
            }
            // パスワード未入力
            if (String.IsNullOrEmpty(this.c1txtPwd.Text))
            {
                this.lblLoginErr.Text = Properties.Resources.RES_LOGIN_PWD_EMPTY_MSG;
                return;
            }

            // エラーテキストクリア
            this.lblLoginErrESCON.Text = "";
            // These hold the credentials for the second call, filled from one of the two sets of
            // boxes below.
            string loginId = "";
            string pwd = "";
            string mail = "";
            // Only the ticked branch checks the product boxes for emptiness; neither branch checks
            // the mail box.
            if (chkSameESCON.Checked)
            {
                // ESCONログインID未入力
                if (String.IsNullOrEmpty(this.c1TxtESCONLoginId.Text))
                {
                    this.lblLoginErrESCON.Text = Properties.Resources.RES_LOGIN_LOGINID_EMPTY_MSG;
                    return;
                }
                // ESCONパスワード未入力
                if (String.IsNullOrEmpty(this.c1TxtESCONPwd.Text))
                {
                    this.lblLoginErrESCON.Text = Properties.Resources.RES_LOGIN_PWD_EMPTY_MSG;
                    return;
                }
                // epartner権限付与
                loginId = c1TxtESCONLoginId.Text;
                pwd = this.c1TxtESCONPwd.Text;
                // 使用者メールアドレス
                mail = this.c1TxtESCONUserMail.Text;
            }
            else
            {
                // SOGO用ユーザID
                loginId = this.c1txtLoginID.Text;
                // SOGO用パスワード
                pwd = this.c1txtPwd.Text;
                // 使用者メールアドレス
                mail = this.c1TxtUserMail.Text;
            }

            // These start values are overwritten through the out parameters of doLogin.
            int retCode = 999;
            string preId = "";

            WizardSetting ecSetting = WizardSetting.GetInstance();

            //REST使用の時
            BelratiaApiRequest.dologinParam LoginParam = new BelratiaApiRequest.dologinParam(c1txtLoginID.Text,c1txtPwd.Text,"1",(int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT,c1TxtUserMail.Text);
            // The first sign-in reads the main boxes directly, not loginId or pwd. With the box
            // ticked, main "a"/"x" are sent here and product "b"/"y" in the second call.
            bool ret = ecCube.doLogin(LoginParam, out retCode, out preId);
            if (ret == true)
            {
                // リロード時にAPI取得できないのを想定し、再度取得する。
                LoginParam = new BelratiaApiRequest.dologinParam(loginId, pwd, "1", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON, mail); //デフォルト0
                // retCode and preId are overwritten here, so the branches below see only the
                // second call's result.
                ret = ecCube.doLogin(LoginParam, out retCode, out preId);
                if (ret == false)
                {
                    // Code 8 puts preId into the message and into the ID box the second sign-in
                    // used: the product ID box when it is ticked, else the main one.
                    if (retCode == (int)CmCast.E_ERR_KBN.E_ERR_KBN_OUT_OF_SERIAL)
                    {
                        // The "{0}" placeholder in the resource text is replaced with preId.
                        this.lblLoginErrESCON.Text = Properties.Resources.RES_LOGIN_PREID_ERR_MSG.Replace("{0}", preId);
                        if (chkSameESCON.Checked)
                        {
                            this.c1TxtESCONLoginId.Text = preId;
                        }
                        else
                        {
                            this.c1txtLoginID.Text = preId;
                        }
                    }
                    else
                    {
                        this.lblLoginErrESCON.Text = Properties.Resources.RES_LOGIN_INF_INVALID_MSG;

                    }
                } else
                {
                    // ベンダーメニュー情報取得
                    XmlDataStore store = XmlDataStore.GetInstanse();
                    // Runs only after both calls succeed, so the data is in place before AppsShow.
                    store.loadData();
                    store.loadVerInfodata();
                    this.AppsShow();
                }
            }
            else
            {
                // When the first call fails, only the main error label and ID box change; the
                // product panel is left as it is.
                if (retCode == (int)CmCast.E_ERR_KBN.E_ERR_KBN_OUT_OF_SERIAL)
                {
                    this.lblLoginErr.Text = Properties.Resources.RES_LOGIN_PREID_ERR_MSG.Replace("{0}", preId);
                    // The next click then sends preId as the main user ID.
                    this.c1txtLoginID.Text = preId;
                }
                else
                {
                    this.lblLoginErr.Text = Properties.Resources.RES_LOGIN_INF_INVALID_MSG;
                }

            }


        }

        /// <summary>
        /// パスワード再発行ページオープン
        /// </summary>
        private void lnkForgotPwd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the resource URL through the shell with its default handler.
            System.Diagnostics.Process.Start(Properties.Resources.RES_FORGOT_PWD_URL);
        }

        /// <summary>
        /// ユーザーに聞くページオープン
        /// </summary>
        private void lnkAskMe_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(Properties.Resources.RES_ASK_ME_URL);

        }

        private void chkSameESCON_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            // Ticking shows the product panel and unticking collapses it, but its boxes keep their
            // text.
            this.spContainer.Panel1Collapsed  = !chk.Checked;
        }

        private void spContainer_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        ///  ログインパネルのヘルプを押下した場合の処理
        /// </summary>
        private void lnkHlp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reuses the template's help handler and passes along this link's sender and event
            // arguments.
            this.TSHlp_Click(sender,e);

        }
    }
}
