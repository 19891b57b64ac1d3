namespace BridaNo
{
    partial class frmSwitchEikyuRental
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblQ = new System.Windows.Forms.Label();
            this.c1BtnEikyu = new C1.Win.C1Input.C1Button();
            this.c1BtnYuki = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnEikyu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnYuki)).BeginInit();
            this.SuspendLayout();
            // 
            // lblQ
            // 
            this.lblQ.AutoSize = true;
            this.lblQ.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblQ.Location = new System.Drawing.Point(65, 9);
            this.lblQ.Name = "lblQ";
            this.lblQ.Size = new System.Drawing.Size(199, 16);
            this.lblQ.TabIndex = 2;
            this.lblQ.Text = "どちらの認証を解除しますか？";
            // 
            // c1BtnEikyu
            // 
            this.c1BtnEikyu.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnEikyu.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.c1BtnEikyu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnEikyu.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnEikyu.ForeColor = System.Drawing.Color.White;
            this.c1BtnEikyu.Location = new System.Drawing.Point(23, 51);
            this.c1BtnEikyu.Name = "c1BtnEikyu";
            this.c1BtnEikyu.Size = new System.Drawing.Size(115, 62);
            this.c1BtnEikyu.TabIndex = 0;
            this.c1BtnEikyu.Text = "通常ライセンス";
            this.c1BtnEikyu.UseVisualStyleBackColor = false;
            // 
            // c1BtnYuki
            // 
            this.c1BtnYuki.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnYuki.DialogResult = System.Windows.Forms.DialogResult.No;
            this.c1BtnYuki.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnYuki.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnYuki.ForeColor = System.Drawing.Color.White;
            this.c1BtnYuki.Location = new System.Drawing.Point(168, 51);
            this.c1BtnYuki.Name = "c1BtnYuki";
            this.c1BtnYuki.Size = new System.Drawing.Size(122, 62);
            this.c1BtnYuki.TabIndex = 1;
            this.c1BtnYuki.Text = "有期ライセンス";
            this.c1BtnYuki.UseVisualStyleBackColor = false;
            // 
            // frmSwitchEikyuRental
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(314, 125);
            this.ControlBox = false;
            this.Controls.Add(this.lblQ);
            this.Controls.Add(this.c1BtnYuki);
            this.Controls.Add(this.c1BtnEikyu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmSwitchEikyuRental";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnEikyu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnYuki)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblQ;
        private C1.Win.C1Input.C1Button c1BtnEikyu;
        private C1.Win.C1Input.C1Button c1BtnYuki;
    }
}
