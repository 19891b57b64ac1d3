namespace BridaNo
{
    partial class frmNewbuy
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewbuy));
	        this.fxgProductList = new C1.Win.C1FlexGrid.C1FlexGrid();
	        this.panel3 = new System.Windows.Forms.Panel();
	        this.lblTitle = new System.Windows.Forms.Label();
	        this.panel5 = new System.Windows.Forms.Panel();
	        this.lnkSet = new System.Windows.Forms.LinkLabel();
	        this.lnkExceed = new System.Windows.Forms.LinkLabel();
	        this.lnkPrim = new System.Windows.Forms.LinkLabel();
	        ((System.ComponentModel.ISupportInitialize)(this.fxgProductList)).BeginInit();
	        this.panel3.SuspendLayout();
	        this.panel5.SuspendLayout();
	        this.SuspendLayout();
	        // 
	        // fxgProductList
	        // 
	        this.fxgProductList.ColumnInfo = resources.GetString("fxgProductList.ColumnInfo");
	        this.fxgProductList.Dock = System.Windows.Forms.DockStyle.Fill;
	        this.fxgProductList.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
	        this.fxgProductList.Location = new System.Drawing.Point(0, 257);
	        this.fxgProductList.Name = "fxgProductList";
	        this.fxgProductList.Rows.DefaultSize = 18;
	        this.fxgProductList.ScrollBars = System.Windows.Forms.ScrollBars.None;
	        this.fxgProductList.Size = new System.Drawing.Size(590, 469);
	        this.fxgProductList.TabIndex = 13;
	        this.fxgProductList.MouseEnterCell += new C1.Win.C1FlexGrid.RowColEventHandler(this.fxgProductList_MouseEnterCell);
	        this.fxgProductList.MouseLeaveCell += new C1.Win.C1FlexGrid.RowColEventHandler(this.fxgProductList_MouseLeaveCell);
	        this.fxgProductList.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.fxgProductList_OwnerDrawCell);
	        this.fxgProductList.Click += new System.EventHandler(this.fxgProductList_Click);
	        this.fxgProductList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fxgProductList_MouseDown);
	        this.fxgProductList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.fxgProductList_MouseMove_1);
	        // 
	        // panel3
	        // 
	        this.panel3.Controls.Add(this.lblTitle);
	        this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
	        this.panel3.Location = new System.Drawing.Point(0, 153);
	        this.panel3.Name = "panel3";
	        this.panel3.Size = new System.Drawing.Size(590, 54);
	        this.panel3.TabIndex = 12;
	        // 
	        // lblTitle
	        // 
	        this.lblTitle.AutoSize = true;
	        this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
	        this.lblTitle.Location = new System.Drawing.Point(13, 16);
	        this.lblTitle.Name = "lblTitle";
	        this.lblTitle.Size = new System.Drawing.Size(89, 19);
	        this.lblTitle.TabIndex = 0;
	        this.lblTitle.Text = "製品紹介";
	        // 
	        // panel5
	        // 
	        this.panel5.BackColor = System.Drawing.SystemColors.Control;
	        this.panel5.Controls.Add(this.lnkSet);
	        this.panel5.Controls.Add(this.lnkExceed);
	        this.panel5.Controls.Add(this.lnkPrim);
	        this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
	        this.panel5.Location = new System.Drawing.Point(0, 207);
	        this.panel5.Name = "panel5";
	        this.panel5.Size = new System.Drawing.Size(590, 50);
	        this.panel5.TabIndex = 19;
	        // 
	        // lnkSet
	        // 
	        this.lnkSet.AutoSize = true;
	        this.lnkSet.Location = new System.Drawing.Point(131, 19);
	        this.lnkSet.Name = "lnkSet";
	        this.lnkSet.Size = new System.Drawing.Size(54, 12);
	        this.lnkSet.TabIndex = 8;
	        this.lnkSet.TabStop = true;
	        this.lnkSet.Text = "セット商品";
	        this.lnkSet.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSet_LinkClicked);
	        // 
	        // lnkExceed
	        // 
	        this.lnkExceed.AutoSize = true;
	        this.lnkExceed.Location = new System.Drawing.Point(12, 19);
	        this.lnkExceed.Name = "lnkExceed";
	        this.lnkExceed.Size = new System.Drawing.Size(51, 12);
	        this.lnkExceed.TabIndex = 6;
	        this.lnkExceed.TabStop = true;
	        this.lnkExceed.Text = "エクシード";
	        this.lnkExceed.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkExceed_LinkClicked);
	        // 
	        // lnkPrim
	        // 
	        this.lnkPrim.AutoSize = true;
	        this.lnkPrim.Location = new System.Drawing.Point(75, 19);
	        this.lnkPrim.Name = "lnkPrim";
	        this.lnkPrim.Size = new System.Drawing.Size(41, 12);
	        this.lnkPrim.TabIndex = 7;
	        this.lnkPrim.TabStop = true;
	        this.lnkPrim.Text = "プライム";
	        this.lnkPrim.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrim_LinkClicked);
	        // 
	        // frmNewbuy
	        // 
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
	        this.ClientSize = new System.Drawing.Size(590, 726);
	        this.Controls.Add(this.fxgProductList);
	        this.Controls.Add(this.panel5);
	        this.Controls.Add(this.panel3);
	        this.Name = "frmNewbuy";
	        this.Text = "frmNewbuy";
	        this.Load += new System.EventHandler(this.frmNewbuy_Load);
	        this.Controls.SetChildIndex(this.panel3, 0);
	        this.Controls.SetChildIndex(this.panel5, 0);
	        this.Controls.SetChildIndex(this.fxgProductList, 0);
	        ((System.ComponentModel.ISupportInitialize)(this.fxgProductList)).EndInit();
	        this.panel3.ResumeLayout(false);
	        this.panel3.PerformLayout();
	        this.panel5.ResumeLayout(false);
	        this.panel5.PerformLayout();
	        this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid fxgProductList;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.LinkLabel lnkExceed;
        private System.Windows.Forms.LinkLabel lnkPrim;
        private System.Windows.Forms.LinkLabel lnkSet;
    }
}
