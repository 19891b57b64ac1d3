namespace License {
    partial class frmSelectRentalUpd {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.lstExpire = new System.Windows.Forms.ListView();
            this.btnUpd = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblEx2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lstExpire
            // 
            this.lstExpire.HideSelection = false;
            this.lstExpire.Location = new System.Drawing.Point(6, 40);
            this.lstExpire.Name = "lstExpire";
            this.lstExpire.Size = new System.Drawing.Size(309, 133);
            this.lstExpire.TabIndex = 0;
            this.lstExpire.UseCompatibleStateImageBehavior = false;
            // 
            // btnUpd
            // 
            this.btnUpd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnUpd.Location = new System.Drawing.Point(221, 179);
            this.btnUpd.Name = "btnUpd";
            this.btnUpd.Size = new System.Drawing.Size(94, 40);
            this.btnUpd.TabIndex = 1;
            this.btnUpd.Text = "更新する";
            this.btnUpd.UseVisualStyleBackColor = true;
            this.btnUpd.Click += new System.EventHandler(this.btnUpd_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(285, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "この端末に認証された有期ライセンスが複数見つかりました。";
            // 
            // lblEx2
            // 
            this.lblEx2.AutoSize = true;
            this.lblEx2.Location = new System.Drawing.Point(8, 25);
            this.lblEx2.Name = "lblEx2";
            this.lblEx2.Size = new System.Drawing.Size(245, 12);
            this.lblEx2.TabIndex = 3;
            this.lblEx2.Text = "期限更新を行うライセンスをひとつ選択してください。";
            // 
            // frmSelectRentalUpd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 222);
            this.Controls.Add(this.lblEx2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnUpd);
            this.Controls.Add(this.lstExpire);
            this.MaximizeBox = false;
            this.Name = "frmSelectRentalUpd";
            this.ShowIcon = false;
            this.Text = "有期ライセンス更新の選択";
            this.Load += new System.EventHandler(this.frmSelectRentalUpd_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lstExpire;
        private System.Windows.Forms.Button btnUpd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblEx2;
    }
}
