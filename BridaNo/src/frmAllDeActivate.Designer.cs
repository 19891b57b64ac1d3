namespace BridaNo
{
    partial class frmAllDeActivate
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAllDeActivate));
            this.fxgActivateList = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.lblExp = new System.Windows.Forms.Label();
            this.c1BtnClose = new C1.Win.C1Input.C1Button();
            this.c1BtnDeActivate = new C1.Win.C1Input.C1Button();
            this.btnSetChkAll = new System.Windows.Forms.Button();
            this.btnRemoveChk = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.fxgActivateList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnDeActivate)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // fxgActivateList
            // 
            this.fxgActivateList.AllowFiltering = true;
            this.fxgActivateList.ColumnInfo = resources.GetString("fxgActivateList.ColumnInfo");
            this.fxgActivateList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fxgActivateList.Location = new System.Drawing.Point(0, 80);
            this.fxgActivateList.Name = "fxgActivateList";
            this.fxgActivateList.Rows.DefaultSize = 18;
            this.fxgActivateList.Size = new System.Drawing.Size(746, 507);
            this.fxgActivateList.TabIndex = 0;
            // 
            // lblExp
            // 
            this.lblExp.AutoSize = true;
            this.lblExp.Location = new System.Drawing.Point(13, 61);
            this.lblExp.Name = "lblExp";
            this.lblExp.Size = new System.Drawing.Size(121, 12);
            this.lblExp.TabIndex = 1;
            this.lblExp.Text = "認証されているライセンス";
            // 
            // c1BtnClose
            // 
            this.c1BtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.c1BtnClose.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnClose.ForeColor = System.Drawing.Color.White;
            this.c1BtnClose.Location = new System.Drawing.Point(379, 6);
            this.c1BtnClose.Name = "c1BtnClose";
            this.c1BtnClose.Size = new System.Drawing.Size(100, 36);
            this.c1BtnClose.TabIndex = 2;
            this.c1BtnClose.Text = "閉じる";
            this.c1BtnClose.UseVisualStyleBackColor = false;
            this.c1BtnClose.Click += new System.EventHandler(this.c1BtnClose_Click);
            // 
            // c1BtnDeActivate
            // 
            this.c1BtnDeActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.c1BtnDeActivate.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnDeActivate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnDeActivate.ForeColor = System.Drawing.Color.White;
            this.c1BtnDeActivate.Location = new System.Drawing.Point(268, 6);
            this.c1BtnDeActivate.Name = "c1BtnDeActivate";
            this.c1BtnDeActivate.Size = new System.Drawing.Size(100, 36);
            this.c1BtnDeActivate.TabIndex = 3;
            this.c1BtnDeActivate.Text = "解除";
            this.c1BtnDeActivate.UseVisualStyleBackColor = false;
            this.c1BtnDeActivate.Click += new System.EventHandler(this.c1BtnDeActivate_Click);
            // 
            // btnSetChkAll
            // 
            this.btnSetChkAll.Location = new System.Drawing.Point(21, 31);
            this.btnSetChkAll.Name = "btnSetChkAll";
            this.btnSetChkAll.Size = new System.Drawing.Size(100, 23);
            this.btnSetChkAll.TabIndex = 7;
            this.btnSetChkAll.Text = "全選択";
            this.btnSetChkAll.UseVisualStyleBackColor = true;
            this.btnSetChkAll.Click += new System.EventHandler(this.btnSetChkAll_Click);
            // 
            // btnRemoveChk
            // 
            this.btnRemoveChk.Location = new System.Drawing.Point(131, 31);
            this.btnRemoveChk.Name = "btnRemoveChk";
            this.btnRemoveChk.Size = new System.Drawing.Size(100, 23);
            this.btnRemoveChk.TabIndex = 8;
            this.btnRemoveChk.Text = "全選択解除";
            this.btnRemoveChk.UseVisualStyleBackColor = true;
            this.btnRemoveChk.Click += new System.EventHandler(this.btnRemoveChk_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(94, 16);
            this.lblTitle.TabIndex = 9;
            this.lblTitle.Text = "まとめて解除";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Controls.Add(this.btnSetChkAll);
            this.panel1.Controls.Add(this.btnRemoveChk);
            this.panel1.Controls.Add(this.lblExp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(746, 80);
            this.panel1.TabIndex = 10;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.c1BtnClose);
            this.panel2.Controls.Add(this.c1BtnDeActivate);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 587);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(746, 51);
            this.panel2.TabIndex = 11;
            // 
            // frmAllDeActivate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(746, 638);
            this.Controls.Add(this.fxgActivateList);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimumSize = new System.Drawing.Size(762, 677);
            this.Name = "frmAllDeActivate";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "まとめて解除";
            this.Load += new System.EventHandler(this.frmAllDeActivate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.fxgActivateList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnDeActivate)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid fxgActivateList;
        private System.Windows.Forms.Label lblExp;
        private C1.Win.C1Input.C1Button c1BtnClose;
        private C1.Win.C1Input.C1Button c1BtnDeActivate;
        private System.Windows.Forms.Button btnSetChkAll;
        private System.Windows.Forms.Button btnRemoveChk;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
