using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using System.Drawing;
using System.Windows.Forms;

namespace BridaNo
{
    partial class frmApps
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は True を指定し、その他の場合は False を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmApps));
            this.panel3 = new System.Windows.Forms.Panel();
            this.c1BtnUnInstall = new C1.Win.C1Input.C1Button();
            this.c1BtnInstall = new C1.Win.C1Input.C1Button();
            this.c1BtnDeActivate = new C1.Win.C1Input.C1Button();
            this.c1BtnActivate = new C1.Win.C1Input.C1Button();
            this.c1BtnOpen = new C1.Win.C1Input.C1Button();
            this.fxgApps = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.CMDataList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.TSData1 = new System.Windows.Forms.ToolStripMenuItem();
            this.TSData2 = new System.Windows.Forms.ToolStripMenuItem();
            this.TSData3 = new System.Windows.Forms.ToolStripMenuItem();
            this.TSData4 = new System.Windows.Forms.ToolStripMenuItem();
            this.TSData5 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel4 = new System.Windows.Forms.Panel();
            this.c1BtnAllDeActivate = new C1.Win.C1Input.C1Button();
            this.c1BtnAllActivate = new C1.Win.C1Input.C1Button();
            this.c1BtnLicenseManager = new C1.Win.C1Input.C1Button();
            this.lnkOpenAd = new System.Windows.Forms.LinkLabel();
            this.lblExpireEx1 = new System.Windows.Forms.Label();
            this.lblExpireTitle1 = new System.Windows.Forms.Label();
            this.c1BtnInstalled = new C1.Win.C1Input.C1Button();
            this.c1BtnUsable = new C1.Win.C1Input.C1Button();
            this.lnkRental = new System.Windows.Forms.LinkLabel();
            this.lnkPrim = new System.Windows.Forms.LinkLabel();
            this.lnkExceed = new System.Windows.Forms.LinkLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.chkActivateProduct = new System.Windows.Forms.CheckBox();
            this.lnkEscon = new System.Windows.Forms.LinkLabel();
            this.lnkUpdate = new System.Windows.Forms.LinkLabel();
            this.spContainer = new System.Windows.Forms.SplitContainer();
            this.webview_ad = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnUnInstall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnInstall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnDeActivate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnActivate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnOpen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fxgApps)).BeginInit();
            this.CMDataList.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnAllDeActivate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnAllActivate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnLicenseManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnInstalled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnUsable)).BeginInit();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spContainer)).BeginInit();
            this.spContainer.Panel1.SuspendLayout();
            this.spContainer.Panel2.SuspendLayout();
            this.spContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webview_ad)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.c1BtnUnInstall);
            this.panel3.Controls.Add(this.c1BtnInstall);
            this.panel3.Controls.Add(this.c1BtnDeActivate);
            this.panel3.Controls.Add(this.c1BtnActivate);
            this.panel3.Controls.Add(this.c1BtnOpen);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 643);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(864, 47);
            this.panel3.TabIndex = 11;
            // 
            // c1BtnUnInstall
            // 
            this.c1BtnUnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.c1BtnUnInstall.BackColor = System.Drawing.Color.Gray;
            this.c1BtnUnInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnUnInstall.ForeColor = System.Drawing.Color.White;
            this.c1BtnUnInstall.Location = new System.Drawing.Point(675, 5);
            this.c1BtnUnInstall.Name = "c1BtnUnInstall";
            this.c1BtnUnInstall.Size = new System.Drawing.Size(135, 35);
            this.c1BtnUnInstall.TabIndex = 23;
            this.c1BtnUnInstall.Text = "アンインストール";
            this.c1BtnUnInstall.UseVisualStyleBackColor = false;
            this.c1BtnUnInstall.Click += new System.EventHandler(this.c1BtnUnInstall_Click);
            // 
            // c1BtnInstall
            // 
            this.c1BtnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.c1BtnInstall.BackColor = System.Drawing.Color.Gray;
            this.c1BtnInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnInstall.ForeColor = System.Drawing.Color.White;
            this.c1BtnInstall.Location = new System.Drawing.Point(520, 5);
            this.c1BtnInstall.Name = "c1BtnInstall";
            this.c1BtnInstall.Size = new System.Drawing.Size(135, 35);
            this.c1BtnInstall.TabIndex = 22;
            this.c1BtnInstall.Text = "インストール";
            this.c1BtnInstall.UseVisualStyleBackColor = false;
            this.c1BtnInstall.Click += new System.EventHandler(this.c1BtnInstall_Click);
            // 
            // c1BtnDeActivate
            // 
            this.c1BtnDeActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.c1BtnDeActivate.BackColor = System.Drawing.Color.Gray;
            this.c1BtnDeActivate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnDeActivate.ForeColor = System.Drawing.Color.White;
            this.c1BtnDeActivate.Location = new System.Drawing.Point(365, 5);
            this.c1BtnDeActivate.Name = "c1BtnDeActivate";
            this.c1BtnDeActivate.Size = new System.Drawing.Size(135, 35);
            this.c1BtnDeActivate.TabIndex = 20;
            this.c1BtnDeActivate.Text = "ライセンス解除";
            this.c1BtnDeActivate.UseVisualStyleBackColor = false;
            this.c1BtnDeActivate.Click += new System.EventHandler(this.c1BtnDeActivate_Click);
            // 
            // c1BtnActivate
            // 
            this.c1BtnActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.c1BtnActivate.BackColor = System.Drawing.Color.Gray;
            this.c1BtnActivate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnActivate.ForeColor = System.Drawing.Color.White;
            this.c1BtnActivate.Location = new System.Drawing.Point(210, 5);
            this.c1BtnActivate.Name = "c1BtnActivate";
            this.c1BtnActivate.Size = new System.Drawing.Size(135, 35);
            this.c1BtnActivate.TabIndex = 19;
            this.c1BtnActivate.Text = "ライセンス認証";
            this.c1BtnActivate.UseVisualStyleBackColor = false;
            this.c1BtnActivate.Click += new System.EventHandler(this.c1BtnActivate_Click);
            // 
            // c1BtnOpen
            // 
            this.c1BtnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.c1BtnOpen.BackColor = System.Drawing.Color.Gray;
            this.c1BtnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnOpen.ForeColor = System.Drawing.Color.White;
            this.c1BtnOpen.Location = new System.Drawing.Point(55, 5);
            this.c1BtnOpen.Name = "c1BtnOpen";
            this.c1BtnOpen.Size = new System.Drawing.Size(135, 35);
            this.c1BtnOpen.TabIndex = 18;
            this.c1BtnOpen.Text = "開く";
            this.c1BtnOpen.UseVisualStyleBackColor = false;
            this.c1BtnOpen.Click += new System.EventHandler(this.c1BtnOpen_Click);
            // 
            // fxgApps
            // 
            this.fxgApps.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Rows;
            this.fxgApps.BackColor = System.Drawing.Color.Transparent;
            this.fxgApps.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.fxgApps.ColumnInfo = resources.GetString("fxgApps.ColumnInfo");
            this.fxgApps.ContextMenuStrip = this.CMDataList;
            this.fxgApps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fxgApps.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.fxgApps.Location = new System.Drawing.Point(0, 94);
            this.fxgApps.Name = "fxgApps";
            this.fxgApps.Rows.DefaultSize = 18;
            this.fxgApps.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.fxgApps.Size = new System.Drawing.Size(864, 169);
            this.fxgApps.StyleInfo = resources.GetString("fxgApps.StyleInfo");
            this.fxgApps.TabIndex = 15;
            this.fxgApps.RowColChange += new System.EventHandler(this.fxgApps_RowColChange);
            this.fxgApps.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.fxgApps_OwnerDrawCell);
            this.fxgApps.DoubleClick += new System.EventHandler(this.fxgApps_DoubleClick);
            this.fxgApps.MouseClick += new System.Windows.Forms.MouseEventHandler(this.fxgApps_MouseClick);
            this.fxgApps.MouseMove += new System.Windows.Forms.MouseEventHandler(this.fxgApps_MouseMove);
            // 
            // CMDataList
            // 
            this.CMDataList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSData1,
            this.TSData2,
            this.TSData3,
            this.TSData4,
            this.TSData5});
            this.CMDataList.Name = "CMDataList";
            this.CMDataList.Size = new System.Drawing.Size(104, 114);
            // 
            // TSData1
            // 
            this.TSData1.Name = "TSData1";
            this.TSData1.Size = new System.Drawing.Size(103, 22);
            this.TSData1.Text = "data1";
            this.TSData1.Click += new System.EventHandler(this.TSData_Click);
            // 
            // TSData2
            // 
            this.TSData2.Name = "TSData2";
            this.TSData2.Size = new System.Drawing.Size(103, 22);
            this.TSData2.Text = "data2";
            this.TSData2.Click += new System.EventHandler(this.TSData_Click);
            // 
            // TSData3
            // 
            this.TSData3.Name = "TSData3";
            this.TSData3.Size = new System.Drawing.Size(103, 22);
            this.TSData3.Text = "data3";
            this.TSData3.Click += new System.EventHandler(this.TSData_Click);
            // 
            // TSData4
            // 
            this.TSData4.Name = "TSData4";
            this.TSData4.Size = new System.Drawing.Size(103, 22);
            this.TSData4.Text = "data4";
            this.TSData4.Click += new System.EventHandler(this.TSData_Click);
            // 
            // TSData5
            // 
            this.TSData5.Name = "TSData5";
            this.TSData5.Size = new System.Drawing.Size(103, 22);
            this.TSData5.Text = "data5";
            this.TSData5.Click += new System.EventHandler(this.TSData_Click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.White;
            this.panel4.Controls.Add(this.c1BtnAllDeActivate);
            this.panel4.Controls.Add(this.c1BtnAllActivate);
            this.panel4.Controls.Add(this.c1BtnLicenseManager);
            this.panel4.Controls.Add(this.lnkOpenAd);
            this.panel4.Controls.Add(this.lblExpireEx1);
            this.panel4.Controls.Add(this.lblExpireTitle1);
            this.panel4.Controls.Add(this.c1BtnInstalled);
            this.panel4.Controls.Add(this.c1BtnUsable);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(864, 45);
            this.panel4.TabIndex = 16;
            // 
            // c1BtnAllDeActivate
            // 
            this.c1BtnAllDeActivate.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.c1BtnAllDeActivate.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnAllDeActivate.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnAllDeActivate.FlatAppearance.BorderSize = 0;
            this.c1BtnAllDeActivate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnAllDeActivate.ForeColor = System.Drawing.Color.White;
            this.c1BtnAllDeActivate.Location = new System.Drawing.Point(556, 6);
            this.c1BtnAllDeActivate.Name = "c1BtnAllDeActivate";
            this.c1BtnAllDeActivate.Size = new System.Drawing.Size(123, 33);
            this.c1BtnAllDeActivate.TabIndex = 24;
            this.c1BtnAllDeActivate.Text = "まとめて解除";
            this.c1BtnAllDeActivate.UseVisualStyleBackColor = false;
            this.c1BtnAllDeActivate.Click += new System.EventHandler(this.c1BtnAllDeActivate_Click);
            // 
            // c1BtnAllActivate
            // 
            this.c1BtnAllActivate.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.c1BtnAllActivate.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnAllActivate.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnAllActivate.FlatAppearance.BorderSize = 0;
            this.c1BtnAllActivate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnAllActivate.ForeColor = System.Drawing.Color.White;
            this.c1BtnAllActivate.Location = new System.Drawing.Point(422, 6);
            this.c1BtnAllActivate.Name = "c1BtnAllActivate";
            this.c1BtnAllActivate.Size = new System.Drawing.Size(123, 33);
            this.c1BtnAllActivate.TabIndex = 23;
            this.c1BtnAllActivate.Text = "まとめて認証";
            this.c1BtnAllActivate.UseVisualStyleBackColor = false;
            this.c1BtnAllActivate.Click += new System.EventHandler(this.c1BtnAllActivate_Click);
            // 
            // c1BtnLicenseManager
            // 
            this.c1BtnLicenseManager.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.c1BtnLicenseManager.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnLicenseManager.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnLicenseManager.FlatAppearance.BorderSize = 0;
            this.c1BtnLicenseManager.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnLicenseManager.ForeColor = System.Drawing.Color.White;
            this.c1BtnLicenseManager.Location = new System.Drawing.Point(287, 6);
            this.c1BtnLicenseManager.Name = "c1BtnLicenseManager";
            this.c1BtnLicenseManager.Size = new System.Drawing.Size(123, 33);
            this.c1BtnLicenseManager.TabIndex = 22;
            this.c1BtnLicenseManager.Text = "ライセンス状態確認";
            this.c1BtnLicenseManager.UseVisualStyleBackColor = false;
            this.c1BtnLicenseManager.Click += new System.EventHandler(this.c1BtnLicenseManager_Click);
            // 
            // lnkOpenAd
            // 
            this.lnkOpenAd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkOpenAd.AutoSize = true;
            this.lnkOpenAd.Location = new System.Drawing.Point(713, 6);
            this.lnkOpenAd.Name = "lnkOpenAd";
            this.lnkOpenAd.Size = new System.Drawing.Size(81, 12);
            this.lnkOpenAd.TabIndex = 21;
            this.lnkOpenAd.TabStop = true;
            this.lnkOpenAd.Text = "広告を表示する";
            this.lnkOpenAd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkOpenAd_LinkClicked);
            // 
            // lblExpireEx1
            // 
            this.lblExpireEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExpireEx1.AutoSize = true;
            this.lblExpireEx1.Location = new System.Drawing.Point(769, 26);
            this.lblExpireEx1.Name = "lblExpireEx1";
            this.lblExpireEx1.Size = new System.Drawing.Size(83, 12);
            this.lblExpireEx1.TabIndex = 4;
            this.lblExpireEx1.Text = "XXXX年XX月末";
            this.lblExpireEx1.Visible = false;
            // 
            // lblExpireTitle1
            // 
            this.lblExpireTitle1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExpireTitle1.AutoSize = true;
            this.lblExpireTitle1.Location = new System.Drawing.Point(713, 26);
            this.lblExpireTitle1.Name = "lblExpireTitle1";
            this.lblExpireTitle1.Size = new System.Drawing.Size(35, 12);
            this.lblExpireTitle1.TabIndex = 2;
            this.lblExpireTitle1.Text = "契約：";
            this.lblExpireTitle1.Visible = false;
            // 
            // c1BtnInstalled
            // 
            this.c1BtnInstalled.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.c1BtnInstalled.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnInstalled.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnInstalled.FlatAppearance.BorderSize = 0;
            this.c1BtnInstalled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnInstalled.ForeColor = System.Drawing.Color.White;
            this.c1BtnInstalled.Location = new System.Drawing.Point(152, 6);
            this.c1BtnInstalled.Name = "c1BtnInstalled";
            this.c1BtnInstalled.Size = new System.Drawing.Size(123, 33);
            this.c1BtnInstalled.TabIndex = 1;
            this.c1BtnInstalled.Text = "インストール済み製品";
            this.c1BtnInstalled.UseVisualStyleBackColor = false;
            this.c1BtnInstalled.Click += new System.EventHandler(this.c1BtnInstalled_Click);
            // 
            // c1BtnUsable
            // 
            this.c1BtnUsable.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.c1BtnUsable.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnUsable.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnUsable.FlatAppearance.BorderSize = 0;
            this.c1BtnUsable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnUsable.ForeColor = System.Drawing.Color.White;
            this.c1BtnUsable.Location = new System.Drawing.Point(17, 6);
            this.c1BtnUsable.Name = "c1BtnUsable";
            this.c1BtnUsable.Size = new System.Drawing.Size(123, 33);
            this.c1BtnUsable.TabIndex = 0;
            this.c1BtnUsable.Text = "利用可能な製品";
            this.c1BtnUsable.UseVisualStyleBackColor = false;
            this.c1BtnUsable.Click += new System.EventHandler(this.c1BtnUsable_Click);
            // 
            // lnkRental
            // 
            this.lnkRental.AutoSize = true;
            this.lnkRental.Location = new System.Drawing.Point(208, 19);
            this.lnkRental.Name = "lnkRental";
            this.lnkRental.Size = new System.Drawing.Size(98, 12);
            this.lnkRental.TabIndex = 8;
            this.lnkRental.TabStop = true;
            this.lnkRental.Text = "有期ライセンス製品";
            this.lnkRental.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRental_LinkClicked);
            // 
            // lnkPrim
            // 
            this.lnkPrim.AutoSize = true;
            this.lnkPrim.Location = new System.Drawing.Point(87, 19);
            this.lnkPrim.Name = "lnkPrim";
            this.lnkPrim.Size = new System.Drawing.Size(41, 12);
            this.lnkPrim.TabIndex = 7;
            this.lnkPrim.TabStop = true;
            this.lnkPrim.Text = "プライム";
            this.lnkPrim.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrim_LinkClicked);
            // 
            // lnkExceed
            // 
            this.lnkExceed.AutoSize = true;
            this.lnkExceed.Location = new System.Drawing.Point(16, 19);
            this.lnkExceed.Name = "lnkExceed";
            this.lnkExceed.Size = new System.Drawing.Size(51, 12);
            this.lnkExceed.TabIndex = 6;
            this.lnkExceed.TabStop = true;
            this.lnkExceed.Text = "エクシード";
            this.lnkExceed.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkExceed_LinkClicked);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.SystemColors.Control;
            this.panel5.Controls.Add(this.chkActivateProduct);
            this.panel5.Controls.Add(this.lnkEscon);
            this.panel5.Controls.Add(this.lnkUpdate);
            this.panel5.Controls.Add(this.lnkRental);
            this.panel5.Controls.Add(this.lnkExceed);
            this.panel5.Controls.Add(this.lnkPrim);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 45);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(864, 49);
            this.panel5.TabIndex = 18;
            // 
            // chkActivateProduct
            // 
            this.chkActivateProduct.AutoSize = true;
            this.chkActivateProduct.Location = new System.Drawing.Point(326, 18);
            this.chkActivateProduct.Name = "chkActivateProduct";
            this.chkActivateProduct.Size = new System.Drawing.Size(173, 16);
            this.chkActivateProduct.TabIndex = 11;
            this.chkActivateProduct.Text = "ライセンス認証済み製品を表示";
            this.chkActivateProduct.UseVisualStyleBackColor = true;
            this.chkActivateProduct.Click += new System.EventHandler(this.chkActivateProduct_Click);
            // 
            // lnkEscon
            // 
            this.lnkEscon.AutoSize = true;
            this.lnkEscon.Location = new System.Drawing.Point(148, 19);
            this.lnkEscon.Name = "lnkEscon";
            this.lnkEscon.Size = new System.Drawing.Size(40, 12);
            this.lnkEscon.TabIndex = 10;
            this.lnkEscon.TabStop = true;
            this.lnkEscon.Text = "エスコン";
            this.lnkEscon.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkEscon_LinkClicked);
            // 
            // lnkUpdate
            // 
            this.lnkUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkUpdate.AutoSize = true;
            this.lnkUpdate.Location = new System.Drawing.Point(713, 19);
            this.lnkUpdate.Name = "lnkUpdate";
            this.lnkUpdate.Size = new System.Drawing.Size(96, 12);
            this.lnkUpdate.TabIndex = 9;
            this.lnkUpdate.TabStop = true;
            this.lnkUpdate.Text = "最新の情報に更新";
            this.lnkUpdate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkUpdate_LinkClicked);
            // 
            // spContainer
            // 
            this.spContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spContainer.IsSplitterFixed = true;
            this.spContainer.Location = new System.Drawing.Point(0, 153);
            this.spContainer.Name = "spContainer";
            this.spContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spContainer.Panel1
            // 
            this.spContainer.Panel1.Controls.Add(this.webview_ad);
            // 
            // spContainer.Panel2
            // 
            this.spContainer.Panel2.Controls.Add(this.fxgApps);
            this.spContainer.Panel2.Controls.Add(this.panel5);
            this.spContainer.Panel2.Controls.Add(this.panel4);
            this.spContainer.Size = new System.Drawing.Size(864, 490);
            this.spContainer.SplitterDistance = 223;
            this.spContainer.TabIndex = 21;
            // 
            // webview_ad
            // 
            this.webview_ad.AllowExternalDrop = true;
            this.webview_ad.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.webview_ad.BackColor = System.Drawing.Color.White;
            this.webview_ad.CreationProperties = null;
            this.webview_ad.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webview_ad.Location = new System.Drawing.Point(0, 0);
            this.webview_ad.Name = "webview_ad";
            this.webview_ad.Size = new System.Drawing.Size(864, 221);
            this.webview_ad.TabIndex = 0;
            this.webview_ad.TabStop = false;
            this.webview_ad.ZoomFactor = 1D;
            // 
            // frmApps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(864, 690);
            this.Controls.Add(this.spContainer);
            this.Controls.Add(this.panel3);
            this.Name = "frmApps";
            this.Text = "frmApps";
            this.Load += new System.EventHandler(this.frmApps_Load);
            this.Shown += new System.EventHandler(this.frmApps_Shown);
            this.SizeChanged += new System.EventHandler(this.frmApps_SizeChanged);
            this.Controls.SetChildIndex(this.panel3, 0);
            this.Controls.SetChildIndex(this.spContainer, 0);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnUnInstall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnInstall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnDeActivate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnActivate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnOpen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fxgApps)).EndInit();
            this.CMDataList.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnAllDeActivate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnAllActivate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnLicenseManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnInstalled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnUsable)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.spContainer.Panel1.ResumeLayout(false);
            this.spContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spContainer)).EndInit();
            this.spContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.webview_ad)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label lblExpireEx1;
        private System.Windows.Forms.Label lblExpireTitle1;
        private C1Button c1BtnActivate;
        private C1Button c1BtnOpen;
        private C1FlexGrid fxgApps;
        private C1Button c1BtnDeActivate;
        private C1Button c1BtnUnInstall;
        private C1Button c1BtnInstall;
        private C1Button c1BtnInstalled;
        private C1Button c1BtnUsable;
        private System.Windows.Forms.LinkLabel lnkExceed;
        private System.Windows.Forms.LinkLabel lnkRental;
        private System.Windows.Forms.LinkLabel lnkPrim;
        private System.Windows.Forms.LinkLabel lnkUpdate;
        private System.Windows.Forms.SplitContainer spContainer;
        private System.Windows.Forms.LinkLabel lnkEscon;
        private System.Windows.Forms.CheckBox chkActivateProduct;
        private C1Button c1BtnLicenseManager;
        private Microsoft.Web.WebView2.WinForms.WebView2 webview_ad;
        private C1Button c1BtnAllDeActivate;
        private C1Button c1BtnAllActivate;
        private LinkLabel lnkOpenAd;
        private ContextMenuStrip CMDataList;
        private ToolStripMenuItem TSData1;
        private ToolStripMenuItem TSData2;
        private ToolStripMenuItem TSData3;
        private ToolStripMenuItem TSData4;
        private ToolStripMenuItem TSData5;
    }
}
