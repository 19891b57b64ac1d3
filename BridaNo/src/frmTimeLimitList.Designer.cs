namespace BridaNo
{
    partial class frmTimeLimitList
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTimeLimitList));
            this.fxgLimitList = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.lblExp = new System.Windows.Forms.Label();
            this.c1BtnClose = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.fxgLimitList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnClose)).BeginInit();
            this.SuspendLayout();
            // 
            // fxgLimitList
            // 
            this.fxgLimitList.ColumnInfo = resources.GetString("fxgLimitList.ColumnInfo");
            this.fxgLimitList.Location = new System.Drawing.Point(5, 34);
            this.fxgLimitList.Name = "fxgLimitList";
            this.fxgLimitList.Rows.DefaultSize = 18;
            this.fxgLimitList.Size = new System.Drawing.Size(281, 262);
            this.fxgLimitList.TabIndex = 0;
            // 
            // lblExp
            // 
            this.lblExp.AutoSize = true;
            this.lblExp.Location = new System.Drawing.Point(49, 9);
            this.lblExp.Name = "lblExp";
            this.lblExp.Size = new System.Drawing.Size(179, 12);
            this.lblExp.TabIndex = 1;
            this.lblExp.Text = "認証されている有期ライセンスの期限";
            // 
            // c1BtnClose
            // 
            this.c1BtnClose.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnClose.ForeColor = System.Drawing.Color.White;
            this.c1BtnClose.Location = new System.Drawing.Point(107, 302);
            this.c1BtnClose.Name = "c1BtnClose";
            this.c1BtnClose.Size = new System.Drawing.Size(75, 36);
            this.c1BtnClose.TabIndex = 2;
            this.c1BtnClose.Text = "閉じる";
            this.c1BtnClose.UseVisualStyleBackColor = false;
            this.c1BtnClose.Click += new System.EventHandler(this.c1BtnClose_Click);
            // 
            // frmTimeLimitList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(289, 341);
            this.ControlBox = false;
            this.Controls.Add(this.c1BtnClose);
            this.Controls.Add(this.lblExp);
            this.Controls.Add(this.fxgLimitList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTimeLimitList";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.frmTimeLimitList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.fxgLimitList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid fxgLimitList;
        private System.Windows.Forms.Label lblExp;
        private C1.Win.C1Input.C1Button c1BtnClose;
    }
}
