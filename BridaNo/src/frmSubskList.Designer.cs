namespace BridaNo
{
    partial class frmSubskList
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSubskList));
            this.panel3 = new System.Windows.Forms.Panel();
            this.lnkUpdate = new System.Windows.Forms.LinkLabel();
            this.lblProductKbn = new System.Windows.Forms.Label();
            this.lblExpireEx1 = new System.Windows.Forms.Label();
            this.lblExpireTitle1 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.fxgSubList = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panel4 = new System.Windows.Forms.Panel();
            this.c1BtnSelectCart = new C1.Win.C1Input.C1Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fxgSubList)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnSelectCart)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lnkUpdate);
            this.panel3.Controls.Add(this.lblProductKbn);
            this.panel3.Controls.Add(this.lblExpireEx1);
            this.panel3.Controls.Add(this.lblExpireTitle1);
            this.panel3.Controls.Add(this.lblTitle);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 153);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(590, 54);
            this.panel3.TabIndex = 10;
            // 
            // lnkUpdate
            // 
            this.lnkUpdate.AutoSize = true;
            this.lnkUpdate.Location = new System.Drawing.Point(476, 39);
            this.lnkUpdate.Name = "lnkUpdate";
            this.lnkUpdate.Size = new System.Drawing.Size(96, 12);
            this.lnkUpdate.TabIndex = 11;
            this.lnkUpdate.TabStop = true;
            this.lnkUpdate.Text = "最新の情報に更新";
            this.lnkUpdate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkUpdate_LinkClicked);
            // 
            // lblProductKbn
            // 
            this.lblProductKbn.AutoSize = true;
            this.lblProductKbn.Font = new System.Drawing.Font("MS UI Gothic", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblProductKbn.Location = new System.Drawing.Point(206, 16);
            this.lblProductKbn.Name = "lblProductKbn";
            this.lblProductKbn.Size = new System.Drawing.Size(109, 19);
            this.lblProductKbn.TabIndex = 10;
            this.lblProductKbn.Text = "（エクシード）";
            // 
            // lblExpireEx1
            // 
            this.lblExpireEx1.AutoSize = true;
            this.lblExpireEx1.Location = new System.Drawing.Point(498, 16);
            this.lblExpireEx1.Name = "lblExpireEx1";
            this.lblExpireEx1.Size = new System.Drawing.Size(71, 12);
            this.lblExpireEx1.TabIndex = 8;
            this.lblExpireEx1.Text = "XXXX年XX月";
            this.lblExpireEx1.Visible = false;
            // 
            // lblExpireTitle1
            // 
            this.lblExpireTitle1.AutoSize = true;
            this.lblExpireTitle1.Location = new System.Drawing.Point(462, 16);
            this.lblExpireTitle1.Name = "lblExpireTitle1";
            this.lblExpireTitle1.Size = new System.Drawing.Size(35, 12);
            this.lblExpireTitle1.TabIndex = 6;
            this.lblExpireTitle1.Text = "契約：";
            this.lblExpireTitle1.Visible = false;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblTitle.Location = new System.Drawing.Point(8, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(198, 19);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "サブスクリプションの更新";
            // 
            // fxgSubList
            // 
            this.fxgSubList.ColumnInfo = resources.GetString("fxgSubList.ColumnInfo");
            this.fxgSubList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fxgSubList.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.fxgSubList.Location = new System.Drawing.Point(0, 207);
            this.fxgSubList.Name = "fxgSubList";
            this.fxgSubList.Rows.DefaultSize = 18;
            this.fxgSubList.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.fxgSubList.Size = new System.Drawing.Size(590, 427);
            this.fxgSubList.TabIndex = 11;
            this.fxgSubList.MouseEnterCell += new C1.Win.C1FlexGrid.RowColEventHandler(this.fxgSubList_MouseEnterCell);
            this.fxgSubList.MouseLeaveCell += new C1.Win.C1FlexGrid.RowColEventHandler(this.fxgSubList_MouseLeaveCell);
            this.fxgSubList.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fxgSubList_BeforeEdit);
            this.fxgSubList.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.fxgSubList_OwnerDrawCell);
            this.fxgSubList.Click += new System.EventHandler(this.fxgSubList_Click);
            this.fxgSubList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fxgSubList_MouseDown);
            this.fxgSubList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.fxgSubList_MouseMove);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.White;
            this.panel4.Controls.Add(this.c1BtnSelectCart);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 634);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(590, 56);
            this.panel4.TabIndex = 12;
            // 
            // c1BtnSelectCart
            // 
            this.c1BtnSelectCart.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnSelectCart.FlatAppearance.BorderSize = 0;
            this.c1BtnSelectCart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnSelectCart.ForeColor = System.Drawing.Color.White;
            this.c1BtnSelectCart.Location = new System.Drawing.Point(407, 9);
            this.c1BtnSelectCart.Name = "c1BtnSelectCart";
            this.c1BtnSelectCart.Size = new System.Drawing.Size(165, 35);
            this.c1BtnSelectCart.TabIndex = 24;
            this.c1BtnSelectCart.Text = "一括でカートへ";
            this.c1BtnSelectCart.UseVisualStyleBackColor = false;
            this.c1BtnSelectCart.Click += new System.EventHandler(this.c1BtnSelectCart_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(213, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(186, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "チェックをつけたもののみ更新";
            // 
            // frmSubskList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(590, 690);
            this.Controls.Add(this.fxgSubList);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Name = "frmSubskList";
            this.Text = "frmSubskList";
            this.Load += new System.EventHandler(this.frmSubskList_Load);
            this.Controls.SetChildIndex(this.panel3, 0);
            this.Controls.SetChildIndex(this.panel4, 0);
            this.Controls.SetChildIndex(this.fxgSubList, 0);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fxgSubList)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnSelectCart)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblProductKbn;
        private System.Windows.Forms.Label lblExpireEx1;
        private System.Windows.Forms.Label lblExpireTitle1;
        private C1.Win.C1FlexGrid.C1FlexGrid fxgSubList;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label1;
        private C1.Win.C1Input.C1Button c1BtnSelectCart;
        private System.Windows.Forms.LinkLabel lnkUpdate;
    }
}
