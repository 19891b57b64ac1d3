namespace BridaNo
{
    partial class frmLogin
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtTitle = new System.Windows.Forms.Label();
            this.lblLoginID = new System.Windows.Forms.Label();
            this.lblPwd = new System.Windows.Forms.Label();
            this.lblCaption2 = new System.Windows.Forms.Label();
            this.lnkForgotPwd = new System.Windows.Forms.LinkLabel();
            this.lblCaption1 = new System.Windows.Forms.Label();
            this.lblCaption4 = new System.Windows.Forms.Label();
            this.lnkAskMe = new System.Windows.Forms.LinkLabel();
            this.lblCaption3 = new System.Windows.Forms.Label();
            this.lblLoginErr = new System.Windows.Forms.Label();
            this.c1txtLoginID = new C1.Win.C1Input.C1TextBox();
            this.c1txtPwd = new C1.Win.C1Input.C1TextBox();
            this.c1btnLogin = new C1.Win.C1Input.C1Button();
            this.spContainer = new System.Windows.Forms.SplitContainer();
            this.c1TxtESCONUserMail = new C1.Win.C1Input.C1TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblExp = new System.Windows.Forms.Label();
            this.lblLoginErrESCON = new System.Windows.Forms.Label();
            this.c1TxtESCONLoginId = new C1.Win.C1Input.C1TextBox();
            this.c1TxtESCONPwd = new C1.Win.C1Input.C1TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PicBxHlp = new System.Windows.Forms.PictureBox();
            this.lnkHlp = new System.Windows.Forms.LinkLabel();
            this.lblCaption6 = new System.Windows.Forms.Label();
            this.lblCaption5 = new System.Windows.Forms.Label();
            this.chkSameESCON = new System.Windows.Forms.CheckBox();
            this.lblUserMail = new System.Windows.Forms.Label();
            this.c1TxtUserMail = new C1.Win.C1Input.C1TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.c1txtLoginID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1txtPwd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1btnLogin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spContainer)).BeginInit();
            this.spContainer.Panel1.SuspendLayout();
            this.spContainer.Panel2.SuspendLayout();
            this.spContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtESCONUserMail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtESCONLoginId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtESCONPwd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBxHlp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtUserMail)).BeginInit();
            this.SuspendLayout();
            // 
            // txtTitle
            // 
            this.txtTitle.AutoSize = true;
            this.txtTitle.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtTitle.Location = new System.Drawing.Point(157, 156);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(93, 27);
            this.txtTitle.TabIndex = 5;
            this.txtTitle.Text = "ログイン";
            // 
            // lblLoginID
            // 
            this.lblLoginID.AutoSize = true;
            this.lblLoginID.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblLoginID.Location = new System.Drawing.Point(217, 243);
            this.lblLoginID.Name = "lblLoginID";
            this.lblLoginID.Size = new System.Drawing.Size(51, 13);
            this.lblLoginID.TabIndex = 6;
            this.lblLoginID.Text = "ユーザID";
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblPwd.Location = new System.Drawing.Point(210, 289);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(58, 13);
            this.lblPwd.TabIndex = 8;
            this.lblPwd.Text = "パスワード";
            // 
            // lblCaption2
            // 
            this.lblCaption2.AutoSize = true;
            this.lblCaption2.Location = new System.Drawing.Point(183, 11);
            this.lblCaption2.Name = "lblCaption2";
            this.lblCaption2.Size = new System.Drawing.Size(195, 12);
            this.lblCaption2.TabIndex = 13;
            this.lblCaption2.Text = "からパスワードの再発行を行ってください。";
            // 
            // lnkForgotPwd
            // 
            this.lnkForgotPwd.AutoSize = true;
            this.lnkForgotPwd.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkForgotPwd.Location = new System.Drawing.Point(147, 11);
            this.lnkForgotPwd.Name = "lnkForgotPwd";
            this.lnkForgotPwd.Size = new System.Drawing.Size(30, 12);
            this.lnkForgotPwd.TabIndex = 12;
            this.lnkForgotPwd.TabStop = true;
            this.lnkForgotPwd.Text = "こちら";
            this.lnkForgotPwd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkForgotPwd_LinkClicked);
            // 
            // lblCaption1
            // 
            this.lblCaption1.AutoSize = true;
            this.lblCaption1.Location = new System.Drawing.Point(3, 11);
            this.lblCaption1.Name = "lblCaption1";
            this.lblCaption1.Size = new System.Drawing.Size(138, 12);
            this.lblCaption1.TabIndex = 11;
            this.lblCaption1.Text = "※パスワードをお忘れの方は";
            // 
            // lblCaption4
            // 
            this.lblCaption4.AutoSize = true;
            this.lblCaption4.Location = new System.Drawing.Point(324, 37);
            this.lblCaption4.Name = "lblCaption4";
            this.lblCaption4.Size = new System.Drawing.Size(97, 12);
            this.lblCaption4.TabIndex = 16;
            this.lblCaption4.Text = "からご連絡ください。";
            // 
            // lnkAskMe
            // 
            this.lnkAskMe.AutoSize = true;
            this.lnkAskMe.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkAskMe.Location = new System.Drawing.Point(220, 36);
            this.lnkAskMe.Name = "lnkAskMe";
            this.lnkAskMe.Size = new System.Drawing.Size(99, 12);
            this.lnkAskMe.TabIndex = 15;
            this.lnkAskMe.TabStop = true;
            this.lnkAskMe.Text = "お問い合わせページ";
            this.lnkAskMe.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAskMe_LinkClicked);
            // 
            // lblCaption3
            // 
            this.lblCaption3.AutoSize = true;
            this.lblCaption3.Location = new System.Drawing.Point(3, 36);
            this.lblCaption3.Name = "lblCaption3";
            this.lblCaption3.Size = new System.Drawing.Size(212, 12);
            this.lblCaption3.TabIndex = 14;
            this.lblCaption3.Text = "※ユーザIDをお忘れの方は、お手数ですが、";
            // 
            // lblLoginErr
            // 
            this.lblLoginErr.AutoSize = true;
            this.lblLoginErr.ForeColor = System.Drawing.Color.Red;
            this.lblLoginErr.Location = new System.Drawing.Point(279, 228);
            this.lblLoginErr.Name = "lblLoginErr";
            this.lblLoginErr.Size = new System.Drawing.Size(68, 12);
            this.lblLoginErr.TabIndex = 20;
            this.lblLoginErr.Text = "エラーテキスト";
            // 
            // c1txtLoginID
            // 
            this.c1txtLoginID.Location = new System.Drawing.Point(279, 243);
            this.c1txtLoginID.Name = "c1txtLoginID";
            this.c1txtLoginID.Size = new System.Drawing.Size(261, 17);
            this.c1txtLoginID.TabIndex = 21;
            this.c1txtLoginID.Tag = null;
            // 
            // c1txtPwd
            // 
            this.c1txtPwd.Location = new System.Drawing.Point(279, 287);
            this.c1txtPwd.Name = "c1txtPwd";
            this.c1txtPwd.PasswordChar = '●';
            this.c1txtPwd.Size = new System.Drawing.Size(261, 17);
            this.c1txtPwd.TabIndex = 23;
            this.c1txtPwd.Tag = null;
            // 
            // c1btnLogin
            // 
            this.c1btnLogin.BackColor = System.Drawing.Color.DarkBlue;
            this.c1btnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1btnLogin.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1btnLogin.ForeColor = System.Drawing.Color.White;
            this.c1btnLogin.Location = new System.Drawing.Point(201, 93);
            this.c1btnLogin.Name = "c1btnLogin";
            this.c1btnLogin.Size = new System.Drawing.Size(118, 40);
            this.c1btnLogin.TabIndex = 28;
            this.c1btnLogin.Text = "ログイン";
            this.c1btnLogin.UseVisualStyleBackColor = false;
            this.c1btnLogin.Click += new System.EventHandler(this.c1btnLogin_Click_1);
            // 
            // spContainer
            // 
            this.spContainer.Location = new System.Drawing.Point(143, 341);
            this.spContainer.Name = "spContainer";
            this.spContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spContainer.Panel1
            // 
            this.spContainer.Panel1.Controls.Add(this.c1TxtESCONUserMail);
            this.spContainer.Panel1.Controls.Add(this.label3);
            this.spContainer.Panel1.Controls.Add(this.lblExp);
            this.spContainer.Panel1.Controls.Add(this.lblLoginErrESCON);
            this.spContainer.Panel1.Controls.Add(this.c1TxtESCONLoginId);
            this.spContainer.Panel1.Controls.Add(this.c1TxtESCONPwd);
            this.spContainer.Panel1.Controls.Add(this.label2);
            this.spContainer.Panel1.Controls.Add(this.label1);
            this.spContainer.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.spContainer_Panel1_Paint);
            // 
            // spContainer.Panel2
            // 
            this.spContainer.Panel2.Controls.Add(this.PicBxHlp);
            this.spContainer.Panel2.Controls.Add(this.lnkHlp);
            this.spContainer.Panel2.Controls.Add(this.lblCaption6);
            this.spContainer.Panel2.Controls.Add(this.lblCaption5);
            this.spContainer.Panel2.Controls.Add(this.lblCaption1);
            this.spContainer.Panel2.Controls.Add(this.c1btnLogin);
            this.spContainer.Panel2.Controls.Add(this.lnkForgotPwd);
            this.spContainer.Panel2.Controls.Add(this.lblCaption2);
            this.spContainer.Panel2.Controls.Add(this.lblCaption3);
            this.spContainer.Panel2.Controls.Add(this.lnkAskMe);
            this.spContainer.Panel2.Controls.Add(this.lblCaption4);
            this.spContainer.Size = new System.Drawing.Size(502, 318);
            this.spContainer.SplitterDistance = 119;
            this.spContainer.TabIndex = 24;
            // 
            // c1TxtESCONUserMail
            // 
            this.c1TxtESCONUserMail.Location = new System.Drawing.Point(136, 70);
            this.c1TxtESCONUserMail.Name = "c1TxtESCONUserMail";
            this.c1TxtESCONUserMail.Size = new System.Drawing.Size(261, 17);
            this.c1TxtESCONUserMail.TabIndex = 26;
            this.c1TxtESCONUserMail.Tag = null;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(116, 13);
            this.label3.TabIndex = 31;
            this.label3.Text = "使用者メールアドレス";
            // 
            // lblExp
            // 
            this.lblExp.AutoSize = true;
            this.lblExp.Location = new System.Drawing.Point(5, 9);
            this.lblExp.Name = "lblExp";
            this.lblExp.Size = new System.Drawing.Size(416, 12);
            this.lblExp.TabIndex = 30;
            this.lblExp.Text = "エスコン製品を購入したユーザID、使用者メールアドレス及びパスワードをご入力ください。";
            // 
            // lblLoginErrESCON
            // 
            this.lblLoginErrESCON.AutoSize = true;
            this.lblLoginErrESCON.ForeColor = System.Drawing.Color.Red;
            this.lblLoginErrESCON.Location = new System.Drawing.Point(134, 35);
            this.lblLoginErrESCON.Name = "lblLoginErrESCON";
            this.lblLoginErrESCON.Size = new System.Drawing.Size(68, 12);
            this.lblLoginErrESCON.TabIndex = 29;
            this.lblLoginErrESCON.Text = "エラーテキスト";
            // 
            // c1TxtESCONLoginId
            // 
            this.c1TxtESCONLoginId.Location = new System.Drawing.Point(136, 50);
            this.c1TxtESCONLoginId.Name = "c1TxtESCONLoginId";
            this.c1TxtESCONLoginId.Size = new System.Drawing.Size(261, 17);
            this.c1TxtESCONLoginId.TabIndex = 25;
            this.c1TxtESCONLoginId.Tag = null;
            // 
            // c1TxtESCONPwd
            // 
            this.c1TxtESCONPwd.Location = new System.Drawing.Point(136, 92);
            this.c1TxtESCONPwd.Name = "c1TxtESCONPwd";
            this.c1TxtESCONPwd.PasswordChar = '●';
            this.c1TxtESCONPwd.Size = new System.Drawing.Size(261, 17);
            this.c1TxtESCONPwd.TabIndex = 27;
            this.c1TxtESCONPwd.Tag = null;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(62, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 27;
            this.label2.Text = "パスワード";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(69, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 27;
            this.label1.Text = "ユーザID";
            // 
            // PicBxHlp
            // 
            this.PicBxHlp.Image = global::BridaNo.Properties.Resources.Help_6522;
            this.PicBxHlp.InitialImage = global::BridaNo.Properties.Resources.Help_6522;
            this.PicBxHlp.Location = new System.Drawing.Point(258, 59);
            this.PicBxHlp.Name = "PicBxHlp";
            this.PicBxHlp.Size = new System.Drawing.Size(16, 16);
            this.PicBxHlp.TabIndex = 33;
            this.PicBxHlp.TabStop = false;
            // 
            // lnkHlp
            // 
            this.lnkHlp.AutoSize = true;
            this.lnkHlp.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkHlp.Location = new System.Drawing.Point(276, 61);
            this.lnkHlp.Name = "lnkHlp";
            this.lnkHlp.Size = new System.Drawing.Size(34, 12);
            this.lnkHlp.TabIndex = 32;
            this.lnkHlp.TabStop = true;
            this.lnkHlp.Text = "ヘルプ";
            this.lnkHlp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHlp_LinkClicked);
            // 
            // lblCaption6
            // 
            this.lblCaption6.AutoSize = true;
            this.lblCaption6.Location = new System.Drawing.Point(315, 61);
            this.lblCaption6.Name = "lblCaption6";
            this.lblCaption6.Size = new System.Drawing.Size(88, 12);
            this.lblCaption6.TabIndex = 31;
            this.lblCaption6.Text = "をご確認ください。";
            // 
            // lblCaption5
            // 
            this.lblCaption5.AutoSize = true;
            this.lblCaption5.Location = new System.Drawing.Point(3, 61);
            this.lblCaption5.Name = "lblCaption5";
            this.lblCaption5.Size = new System.Drawing.Size(250, 12);
            this.lblCaption5.TabIndex = 29;
            this.lblCaption5.Text = "※ログイン操作に関して、ご不明な点がある場合は、";
            // 
            // chkSameESCON
            // 
            this.chkSameESCON.AutoSize = true;
            this.chkSameESCON.Location = new System.Drawing.Point(220, 324);
            this.chkSameESCON.Name = "chkSameESCON";
            this.chkSameESCON.Size = new System.Drawing.Size(224, 16);
            this.chkSameESCON.TabIndex = 24;
            this.chkSameESCON.Text = "エスコン製品を購入したユーザIDが異なる。";
            this.chkSameESCON.UseVisualStyleBackColor = true;
            this.chkSameESCON.CheckedChanged += new System.EventHandler(this.chkSameESCON_CheckedChanged);
            // 
            // lblUserMail
            // 
            this.lblUserMail.AutoSize = true;
            this.lblUserMail.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblUserMail.Location = new System.Drawing.Point(152, 266);
            this.lblUserMail.Name = "lblUserMail";
            this.lblUserMail.Size = new System.Drawing.Size(116, 13);
            this.lblUserMail.TabIndex = 26;
            this.lblUserMail.Text = "使用者メールアドレス";
            // 
            // c1TxtUserMail
            // 
            this.c1TxtUserMail.Location = new System.Drawing.Point(279, 266);
            this.c1TxtUserMail.Name = "c1TxtUserMail";
            this.c1TxtUserMail.Size = new System.Drawing.Size(261, 17);
            this.c1TxtUserMail.TabIndex = 22;
            this.c1TxtUserMail.Tag = null;
            // 
            // frmLogin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(864, 726);
            this.Controls.Add(this.c1TxtUserMail);
            this.Controls.Add(this.lblUserMail);
            this.Controls.Add(this.chkSameESCON);
            this.Controls.Add(this.spContainer);
            this.Controls.Add(this.c1txtPwd);
            this.Controls.Add(this.c1txtLoginID);
            this.Controls.Add(this.lblLoginErr);
            this.Controls.Add(this.lblPwd);
            this.Controls.Add(this.lblLoginID);
            this.Controls.Add(this.txtTitle);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLogin";
            this.Text = "frmlogin";
            this.Controls.SetChildIndex(this.txtTitle, 0);
            this.Controls.SetChildIndex(this.lblLoginID, 0);
            this.Controls.SetChildIndex(this.lblPwd, 0);
            this.Controls.SetChildIndex(this.lblLoginErr, 0);
            this.Controls.SetChildIndex(this.c1txtLoginID, 0);
            this.Controls.SetChildIndex(this.c1txtPwd, 0);
            this.Controls.SetChildIndex(this.spContainer, 0);
            this.Controls.SetChildIndex(this.chkSameESCON, 0);
            this.Controls.SetChildIndex(this.lblUserMail, 0);
            this.Controls.SetChildIndex(this.c1TxtUserMail, 0);
            ((System.ComponentModel.ISupportInitialize)(this.c1txtLoginID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1txtPwd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1btnLogin)).EndInit();
            this.spContainer.Panel1.ResumeLayout(false);
            this.spContainer.Panel1.PerformLayout();
            this.spContainer.Panel2.ResumeLayout(false);
            this.spContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spContainer)).EndInit();
            this.spContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtESCONUserMail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtESCONLoginId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtESCONPwd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBxHlp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtUserMail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label txtTitle;
        private System.Windows.Forms.Label lblLoginID;
        private System.Windows.Forms.Label lblPwd;
        private System.Windows.Forms.Label lblCaption2;
        private System.Windows.Forms.LinkLabel lnkForgotPwd;
        private System.Windows.Forms.Label lblCaption1;
        private System.Windows.Forms.Label lblCaption4;
        private System.Windows.Forms.LinkLabel lnkAskMe;
        private System.Windows.Forms.Label lblCaption3;
        private System.Windows.Forms.Label lblLoginErr;
        private C1.Win.C1Input.C1TextBox c1txtLoginID;
        private C1.Win.C1Input.C1TextBox c1txtPwd;
        private C1.Win.C1Input.C1Button c1btnLogin;
        private System.Windows.Forms.SplitContainer spContainer;
        private System.Windows.Forms.Label lblExp;
        private System.Windows.Forms.Label lblLoginErrESCON;
        private C1.Win.C1Input.C1TextBox c1TxtESCONLoginId;
        private C1.Win.C1Input.C1TextBox c1TxtESCONPwd;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkSameESCON;
        private C1.Win.C1Input.C1TextBox c1TxtESCONUserMail;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblUserMail;
        private C1.Win.C1Input.C1TextBox c1TxtUserMail;
        private System.Windows.Forms.Label lblCaption6;
        private System.Windows.Forms.Label lblCaption5;
        private System.Windows.Forms.PictureBox PicBxHlp;
        private System.Windows.Forms.LinkLabel lnkHlp;
    }
}
