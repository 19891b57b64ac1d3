namespace BridaNo
{
    partial class frmTemplate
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTemplate));
            this.panel1 = new System.Windows.Forms.Panel();
            this.c1BtnSetting = new C1.Win.C1Input.C1Button();
            this.c1BtnMypage = new C1.Win.C1Input.C1Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.TSHlp = new System.Windows.Forms.ToolStripMenuItem();
            this.TSFaq = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMenuItemFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.TSLicenseSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.TSServerSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMenuItemLogout = new System.Windows.Forms.ToolStripMenuItem();
            this.TSAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.c1BtnNewbuy = new C1.Win.C1Input.C1Button();
            this.c1BtnOnLineStore = new C1.Win.C1Input.C1Button();
            this.c1BtnApp = new C1.Win.C1Input.C1Button();
            this.c1BtnSubsk = new C1.Win.C1Input.C1Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblTEST = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnMypage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnNewbuy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnOnLineStore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnApp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnSubsk)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Controls.Add(this.lblTEST);
            this.panel1.Controls.Add(this.c1BtnSetting);
            this.panel1.Controls.Add(this.c1BtnMypage);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.ForeColor = System.Drawing.Color.Aqua;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(864, 77);
            this.panel1.TabIndex = 0;
            // 
            // c1BtnSetting
            // 
            this.c1BtnSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.c1BtnSetting.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.c1BtnSetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnSetting.Font = new System.Drawing.Font("MS UI Gothic", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnSetting.ForeColor = System.Drawing.Color.DarkBlue;
            this.c1BtnSetting.Image = ((System.Drawing.Image)(resources.GetObject("c1BtnSetting.Image")));
            this.c1BtnSetting.Location = new System.Drawing.Point(772, 3);
            this.c1BtnSetting.Name = "c1BtnSetting";
            this.c1BtnSetting.Size = new System.Drawing.Size(70, 70);
            this.c1BtnSetting.TabIndex = 4;
            this.c1BtnSetting.UseVisualStyleBackColor = true;
            this.c1BtnSetting.Click += new System.EventHandler(this.c1BtnSetting_Click);
            // 
            // c1BtnMypage
            // 
            this.c1BtnMypage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.c1BtnMypage.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.c1BtnMypage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnMypage.Font = new System.Drawing.Font("MS UI Gothic", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnMypage.ForeColor = System.Drawing.Color.DarkBlue;
            this.c1BtnMypage.Image = ((System.Drawing.Image)(resources.GetObject("c1BtnMypage.Image")));
            this.c1BtnMypage.Location = new System.Drawing.Point(686, 3);
            this.c1BtnMypage.Name = "c1BtnMypage";
            this.c1BtnMypage.Size = new System.Drawing.Size(70, 70);
            this.c1BtnMypage.TabIndex = 3;
            this.c1BtnMypage.UseVisualStyleBackColor = true;
            this.c1BtnMypage.Click += new System.EventHandler(this.c1BtnMypage_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(32, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(129, 51);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSHlp,
            this.TSFaq,
            this.TSMenuItemFolder,
            this.TSLicenseSetting,
            this.TSServerSetting,
            this.TSMenuItemLogout,
            this.TSAbout});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(180, 136);
            // 
            // TSHlp
            // 
            this.TSHlp.Name = "TSHlp";
            this.TSHlp.Size = new System.Drawing.Size(179, 22);
            this.TSHlp.Text = "ヘルプ";
            this.TSHlp.Click += new System.EventHandler(this.TSHlp_Click);
            this.TSHlp.Image = global::BridaNo.Properties.Resources.Help_6522;
            // 
            // TSFaq
            // 
            this.TSFaq.Name = "TSFaq";
            this.TSFaq.Size = new System.Drawing.Size(179, 22);
            this.TSFaq.Text = "Q＆A(よくあるご質問)";
            this.TSFaq.Click += new System.EventHandler(this.TSFaq_Click);
            this.TSFaq.Image = global::BridaNo.Properties.Resources.QandA_16x;
            // 
            // TSMenuItemFolder
            // 
            this.TSMenuItemFolder.Name = "TSMenuItemFolder";
            this.TSMenuItemFolder.Size = new System.Drawing.Size(179, 22);
            this.TSMenuItemFolder.Text = "フォルダの設定";
            this.TSMenuItemFolder.Click += new System.EventHandler(this.TSMenuItemFolder_Click);
            this.TSMenuItemFolder.Image = global::BridaNo.Properties.Resources.Folder;
            // 
            // TSLicenseSetting
            // 
            this.TSLicenseSetting.Name = "TSLicenseSetting";
            this.TSLicenseSetting.Size = new System.Drawing.Size(179, 22);
            this.TSLicenseSetting.Text = "ライセンス設定";
            this.TSLicenseSetting.Click += new System.EventHandler(this.TSLicenseSetting_Click);
            this.TSLicenseSetting.Image = global::BridaNo.Properties.Resources.License;
            // 
            // TSServerSetting
            // 
            this.TSServerSetting.Name = "TSServerSetting";
            this.TSServerSetting.Size = new System.Drawing.Size(179, 22);
            this.TSServerSetting.Text = "サーバー設定";
            this.TSServerSetting.Click += new System.EventHandler(this.TSServerSetting_Click);
            this.TSServerSetting.Image = global::BridaNo.Properties.Resources.Server;
            // 
            // TSMenuItemLogout
            // 
            this.TSMenuItemLogout.Name = "TSMenuItemLogout";
            this.TSMenuItemLogout.Size = new System.Drawing.Size(179, 22);
            this.TSMenuItemLogout.Text = "ログアウト";
            this.TSMenuItemLogout.Click += new System.EventHandler(this.TSMenuItemLogout_Click);
            this.TSMenuItemLogout.Image = global::BridaNo.Properties.Resources.LogOut;
            // 
            // TSAbout
            // 
            this.TSAbout.Name = "TSAbout";
            this.TSAbout.Size = new System.Drawing.Size(179, 22);
            this.TSAbout.Text = "バージョン情報";
            this.TSAbout.Click += new System.EventHandler(this.TSAbout_Click);
            this.TSAbout.Image = global::BridaNo.Properties.Resources.VersionInfo_16x;
            // 
            // c1BtnNewbuy
            // 
            this.c1BtnNewbuy.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnNewbuy.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.c1BtnNewbuy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnNewbuy.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.c1BtnNewbuy.ForeColor = System.Drawing.Color.White;
            this.c1BtnNewbuy.Location = new System.Drawing.Point(374, 14);
            this.c1BtnNewbuy.Name = "c1BtnNewbuy";
            this.c1BtnNewbuy.Size = new System.Drawing.Size(160, 51);
            this.c1BtnNewbuy.TabIndex = 7;
            this.c1BtnNewbuy.Text = "新規購入";
            this.c1BtnNewbuy.UseVisualStyleBackColor = false;
            // 
            // c1BtnOnLineStore
            // 
            this.c1BtnOnLineStore.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnOnLineStore.Enabled = false;
            this.c1BtnOnLineStore.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.c1BtnOnLineStore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnOnLineStore.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.c1BtnOnLineStore.ForeColor = System.Drawing.Color.White;
            this.c1BtnOnLineStore.Location = new System.Drawing.Point(238, 14);
            this.c1BtnOnLineStore.Name = "c1BtnOnLineStore";
            this.c1BtnOnLineStore.Size = new System.Drawing.Size(121, 51);
            this.c1BtnOnLineStore.TabIndex = 8;
            this.c1BtnOnLineStore.Text = "オンラインストア";
            this.c1BtnOnLineStore.UseVisualStyleBackColor = false;
            this.c1BtnOnLineStore.Visible = false;
            // 
            // c1BtnApp
            // 
            this.c1BtnApp.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnApp.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.c1BtnApp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnApp.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.c1BtnApp.ForeColor = System.Drawing.Color.White;
            this.c1BtnApp.Location = new System.Drawing.Point(42, 14);
            this.c1BtnApp.Name = "c1BtnApp";
            this.c1BtnApp.Size = new System.Drawing.Size(160, 51);
            this.c1BtnApp.TabIndex = 5;
            this.c1BtnApp.Text = "Apps";
            this.c1BtnApp.UseVisualStyleBackColor = false;
            // 
            // c1BtnSubsk
            // 
            this.c1BtnSubsk.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnSubsk.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.c1BtnSubsk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnSubsk.Font = new System.Drawing.Font("MS UI Gothic", 12F);
            this.c1BtnSubsk.ForeColor = System.Drawing.Color.White;
            this.c1BtnSubsk.Location = new System.Drawing.Point(208, 14);
            this.c1BtnSubsk.Name = "c1BtnSubsk";
            this.c1BtnSubsk.Size = new System.Drawing.Size(160, 51);
            this.c1BtnSubsk.TabIndex = 6;
            this.c1BtnSubsk.Text = "サブスクリプション";
            this.c1BtnSubsk.UseVisualStyleBackColor = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.c1BtnSubsk);
            this.panel2.Controls.Add(this.c1BtnApp);
            this.panel2.Controls.Add(this.c1BtnOnLineStore);
            this.panel2.Controls.Add(this.c1BtnNewbuy);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 77);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(864, 76);
            this.panel2.TabIndex = 9;
            this.panel2.Visible = false;
            // 
            // lblTEST
            // 
            this.lblTEST.Font = new System.Drawing.Font("游明朝 Demibold", 30F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblTEST.ForeColor = System.Drawing.Color.Crimson;
            this.lblTEST.Location = new System.Drawing.Point(176, 12);
            this.lblTEST.Name = "lblTEST";
            this.lblTEST.Size = new System.Drawing.Size(224, 51);
            this.lblTEST.TabIndex = 5;
            this.lblTEST.Text = "検証モード";
            // 
            // frmTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(864, 726);
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmTemplate";
            this.Text = "Form1";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnMypage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnNewbuy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnOnLineStore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnApp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnSubsk)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private C1.Win.C1Input.C1Button c1BtnSetting;
        private C1.Win.C1Input.C1Button c1BtnMypage;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem TSMenuItemFolder;
        private System.Windows.Forms.ToolStripMenuItem TSMenuItemLogout;
        private System.Windows.Forms.ToolStripMenuItem TSLicenseSetting;
        private System.Windows.Forms.ToolStripMenuItem TSAbout;
        private C1.Win.C1Input.C1Button c1BtnNewbuy;
        private C1.Win.C1Input.C1Button c1BtnOnLineStore;
        private C1.Win.C1Input.C1Button c1BtnApp;
        private C1.Win.C1Input.C1Button c1BtnSubsk;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ToolStripMenuItem TSHlp;
        private System.Windows.Forms.ToolStripMenuItem TSFaq;
        private System.Windows.Forms.ToolStripMenuItem TSServerSetting;
        private System.Windows.Forms.Label lblTEST;
    }
}
