namespace License {
    partial class frmSwitchEikyuRental {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースが破棄される場合 true、破棄されない場合は false です。</param>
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
            this.btnEikyu = new System.Windows.Forms.Button();
            this.btnYuki = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnEikyu
            // 
            this.btnEikyu.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnEikyu.Location = new System.Drawing.Point(36, 54);
            this.btnEikyu.Name = "btnEikyu";
            this.btnEikyu.Size = new System.Drawing.Size(131, 61);
            this.btnEikyu.TabIndex = 0;
            this.btnEikyu.Text = "通常ライセンス";
            this.btnEikyu.UseVisualStyleBackColor = true;
            // 
            // btnYuki
            // 
            this.btnYuki.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnYuki.Location = new System.Drawing.Point(209, 54);
            this.btnYuki.Name = "btnYuki";
            this.btnYuki.Size = new System.Drawing.Size(129, 61);
            this.btnYuki.TabIndex = 1;
            this.btnYuki.Text = "有期ライセンス";
            this.btnYuki.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(344, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "通常ライセンスと有期ライセンスが見つかりました。どちらを認証しますか？";
            // 
            // frmSwitchEikyuRental
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 142);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnYuki);
            this.Controls.Add(this.btnEikyu);
            this.MaximizeBox = false;
            this.Name = "frmSwitchEikyuRental";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnEikyu;
        private System.Windows.Forms.Button btnYuki;
        private System.Windows.Forms.Label label1;
    }
}
