/*
 * Login dialog that checks the user ID and password are filled in. It then sends them, with the
 * e-mail address, the wizard's login kind and ProduckKbn, to the API's login call and closes with
 * OK on success. When the server returns the out-of-serial error code, the dialog shows the
 * returned ID and puts it in the ID box for another try. Other failures show a general message and
 * leave the dialog open.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace License
{
    /// <summary>
    /// 綜合システムマイページログイン画面クラス
    /// </summary>
    public class frmLogin : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblLoginID;
        private System.Windows.Forms.Label lblPwd;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.TextBox txtLoginId;
        private System.Windows.Forms.TextBox txtPwd;
        private System.Windows.Forms.Label lblCaption1;
        private System.Windows.Forms.LinkLabel lnkForgotPwd;
        private System.Windows.Forms.Label lblCaption2;
        private System.Windows.Forms.Label lblCaption3;
        private System.Windows.Forms.LinkLabel lnkAskMe;
        private System.Windows.Forms.Label lblCaption4;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtUserMail;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Passed unchanged into the login parameters when Login is clicked, so set it before
        /// showing the dialog.
        /// </summary>
        public int ProduckKbn { get; set; }

        public frmLogin()
        {
            InitializeComponent();
            // Mono keeps each message box as a form owned by this dialog, never disposed; they go with it.
            FormClosed += (s, e) => { foreach (Form owned in OwnedForms) owned.Dispose(); };
        }

        /// <summary>
        /// ログインボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            //Api使用
            BelratiaEcCubeApi ec = BelratiaEcCubeApi.GetEcCubeApi();

            //入力チェック

            if(String.IsNullOrEmpty(this.txtLoginId.Text))
            {
                //ログインIDを入力してください。
                MessageBox.Show(LicenseManager.Properties.Resources.RES_LOGIN_LOGINID_EMPTY_MSG
                    , LicenseManager.Properties.Resources.RES_LOGIN_ERR_TITLE
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error
                );
                // Returning here keeps the dialog open and skips the API call.
                return;
            }

            if(String.IsNullOrEmpty(this.txtPwd.Text))
            {
                //パスワードを入力してください。
                MessageBox.Show(LicenseManager.Properties.Resources.RES_LOGIN_PWD_EMPTY_MSG
                    , LicenseManager.Properties.Resources.RES_LOGIN_ERR_TITLE
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error
                );
                return;
            }

            //処理都合上、ここでデフォルト値を設定しておく
            int errCode = 999;
            string preId = "";

            //API使用
            WizardSetting ws = WizardSetting.GetInstance();

            BelratiaApiRequest.dologinParam p =
                new BelratiaApiRequest.dologinParam(this.txtLoginId.Text,
                    this.txtPwd.Text,ws.Loginkbn,ProduckKbn,this.txtUserMail.Text);

            bool ret = ec.doLogin(p, out errCode, out preId);

            // Setting DialogResult closes the modal dialog and returns OK to the code that called
            // ShowDialog.
            if(ret)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            else if(errCode == (int)CmCast.E_ERR_KBN.E_ERR_KBN_OUT_OF_SERIAL)
            {
                //引継ぎID
                MessageBox.Show(LicenseManager.Properties.Resources.RES_LOGIN_PREID_ERR_MSG.Replace("{0}",preId)
                    , LicenseManager.Properties.Resources.RES_LOGIN_PREID_ERR_TITLE
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error
                    );
                // The dialog stays open with the returned ID filled in, so the next click logs in
                // with it; the password and e-mail boxes keep their text.
                this.txtLoginId.Text = preId;
            }
            else
            {
                //その他エラー
                MessageBox.Show(LicenseManager.Properties.Resources.RES_LOGIN_INF_INVALID_MSG
                    , LicenseManager.Properties.Resources.RES_LOGIN_ERR_TITLE
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error
                    );
                // The dialog stays open so the user can correct the input.
                return;
            }
        }

        /// <summary>
        /// パスワード忘れリンク
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkForgotPwd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starting a URL opens it in the user's default browser; the address comes from the
            // resource file.
            Process.Start(LicenseManager.Properties.Resources.RES_FORGOT_PWD_URL);
        }

        /// <summary>
        /// お問い合わせリンク
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkAskMe_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(LicenseManager.Properties.Resources.RES_ASK_ME_URL);
        }

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base Form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls. The tab order runs ID (3), e-mail (4), password (5),
        /// Login (6), Cancel (7). Cancel has no click handler: its DialogResult alone closes the
        /// dialog with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLoginID = new System.Windows.Forms.Label();
            this.lblPwd = new System.Windows.Forms.Label();
            this.btnLogin = new System.Windows.Forms.Button();
            this.txtLoginId = new System.Windows.Forms.TextBox();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.lblCaption1 = new System.Windows.Forms.Label();
            this.lnkForgotPwd = new System.Windows.Forms.LinkLabel();
            this.lblCaption2 = new System.Windows.Forms.Label();
            this.lblCaption3 = new System.Windows.Forms.Label();
            this.lnkAskMe = new System.Windows.Forms.LinkLabel();
            this.lblCaption4 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtUserMail = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblLoginID
            // 
            this.lblLoginID.AutoSize = true;
            this.lblLoginID.Location = new System.Drawing.Point(62, 17);
            this.lblLoginID.Name = "lblLoginID";
            this.lblLoginID.Size = new System.Drawing.Size(46, 12);
            this.lblLoginID.TabIndex = 0;
            this.lblLoginID.Text = "ユーザID";
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.Location = new System.Drawing.Point(56, 66);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(52, 12);
            this.lblPwd.TabIndex = 1;
            this.lblPwd.Text = "パスワード";
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(121, 139);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(83, 38);
            this.btnLogin.TabIndex = 6;
            this.btnLogin.Text = "ログイン";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // txtLoginId
            // 
            this.txtLoginId.Location = new System.Drawing.Point(121, 14);
            this.txtLoginId.Name = "txtLoginId";
            this.txtLoginId.Size = new System.Drawing.Size(270, 19);
            this.txtLoginId.TabIndex = 3;
            // 
            // txtPwd
            // 
            this.txtPwd.Location = new System.Drawing.Point(121, 63);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '●';
            this.txtPwd.Size = new System.Drawing.Size(270, 19);
            this.txtPwd.TabIndex = 5;
            // 
            // lblCaption1
            // 
            this.lblCaption1.AutoSize = true;
            this.lblCaption1.Location = new System.Drawing.Point(21, 97);
            this.lblCaption1.Name = "lblCaption1";
            this.lblCaption1.Size = new System.Drawing.Size(127, 12);
            this.lblCaption1.TabIndex = 8;
            this.lblCaption1.Text = "※パスワードを忘れた方は";
            // 
            // lnkForgotPwd
            // 
            this.lnkForgotPwd.AutoSize = true;
            this.lnkForgotPwd.Location = new System.Drawing.Point(146, 97);
            this.lnkForgotPwd.Name = "lnkForgotPwd";
            this.lnkForgotPwd.Size = new System.Drawing.Size(30, 12);
            this.lnkForgotPwd.TabIndex = 8;
            this.lnkForgotPwd.TabStop = true;
            this.lnkForgotPwd.Text = "こちら";
            this.lnkForgotPwd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkForgotPwd_LinkClicked);
            // 
            // lblCaption2
            // 
            this.lblCaption2.AutoSize = true;
            this.lblCaption2.Location = new System.Drawing.Point(173, 97);
            this.lblCaption2.Name = "lblCaption2";
            this.lblCaption2.Size = new System.Drawing.Size(195, 12);
            this.lblCaption2.TabIndex = 10;
            this.lblCaption2.Text = "からパスワードの再発行を行ってください。";
            // 
            // lblCaption3
            // 
            this.lblCaption3.AutoSize = true;
            this.lblCaption3.Location = new System.Drawing.Point(21, 120);
            this.lblCaption3.Name = "lblCaption3";
            this.lblCaption3.Size = new System.Drawing.Size(201, 12);
            this.lblCaption3.TabIndex = 11;
            this.lblCaption3.Text = "※ユーザIDを忘れた方は、お手数ですが、";
            // 
            // lnkAskMe
            // 
            this.lnkAskMe.AutoSize = true;
            this.lnkAskMe.Location = new System.Drawing.Point(219, 120);
            this.lnkAskMe.Name = "lnkAskMe";
            this.lnkAskMe.Size = new System.Drawing.Size(99, 12);
            this.lnkAskMe.TabIndex = 9;
            this.lnkAskMe.TabStop = true;
            this.lnkAskMe.Text = "お問い合わせページ";
            this.lnkAskMe.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAskMe_LinkClicked);
            // 
            // lblCaption4
            // 
            this.lblCaption4.AutoSize = true;
            this.lblCaption4.Location = new System.Drawing.Point(317, 120);
            this.lblCaption4.Name = "lblCaption4";
            this.lblCaption4.Size = new System.Drawing.Size(97, 12);
            this.lblCaption4.TabIndex = 13;
            this.lblCaption4.Text = "からご連絡ください。";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(221, 139);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 38);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // txtUserMail
            // 
            this.txtUserMail.Location = new System.Drawing.Point(121, 38);
            this.txtUserMail.Name = "txtUserMail";
            this.txtUserMail.Size = new System.Drawing.Size(270, 19);
            this.txtUserMail.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 12);
            this.label1.TabIndex = 16;
            this.label1.Text = "使用者メールアドレス";
            // 
            // frmLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(426, 179);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtUserMail);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblCaption4);
            this.Controls.Add(this.lnkAskMe);
            this.Controls.Add(this.lblCaption3);
            this.Controls.Add(this.lblCaption2);
            this.Controls.Add(this.lnkForgotPwd);
            this.Controls.Add(this.lblCaption1);
            this.Controls.Add(this.txtPwd);
            this.Controls.Add(this.txtLoginId);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.lblPwd);
            this.Controls.Add(this.lblLoginID);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmLogin";
            this.ShowIcon = false;
            this.Text = "綜合システムマイページ　ログイン";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
