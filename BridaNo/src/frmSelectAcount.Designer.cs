namespace BridaNo
{
    partial class frmSelectAcount
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true、破棄しない場合は false です。</param>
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
            this.lblExpAccount = new System.Windows.Forms.Label();
            this.grpAccout = new System.Windows.Forms.GroupBox();
            this.rdPrEx = new System.Windows.Forms.RadioButton();
            this.rdEs = new System.Windows.Forms.RadioButton();
            this.c1BtnOK = new C1.Win.C1Input.C1Button();
            this.c1BtnCancel = new C1.Win.C1Input.C1Button();
            this.grpAccout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // lblExpAccount
            // 
            this.lblExpAccount.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblExpAccount.Location = new System.Drawing.Point(12, 10);
            this.lblExpAccount.Name = "lblExpAccount";
            this.lblExpAccount.Size = new System.Drawing.Size(435, 42);
            this.lblExpAccount.TabIndex = 0;
            this.lblExpAccount.Text = "複数のアカウントでログインしています。どちらのアカウントでマイページを開きますか。";
            // 
            // grpAccout
            // 
            this.grpAccout.Controls.Add(this.rdEs);
            this.grpAccout.Controls.Add(this.rdPrEx);
            this.grpAccout.Location = new System.Drawing.Point(15, 55);
            this.grpAccout.Name = "grpAccout";
            this.grpAccout.Size = new System.Drawing.Size(422, 76);
            this.grpAccout.TabIndex = 1;
            this.grpAccout.TabStop = false;
            // 
            // rdPrEx
            // 
            this.rdPrEx.AutoSize = true;
            this.rdPrEx.Location = new System.Drawing.Point(17, 18);
            this.rdPrEx.Name = "rdPrEx";
            this.rdPrEx.Size = new System.Drawing.Size(146, 16);
            this.rdPrEx.TabIndex = 0;
            this.rdPrEx.TabStop = true;
            this.rdPrEx.Text = "エクシード・プライムカウント";
            this.rdPrEx.UseVisualStyleBackColor = true;
            // 
            // rdEs
            // 
            this.rdEs.AutoSize = true;
            this.rdEs.Location = new System.Drawing.Point(17, 49);
            this.rdEs.Name = "rdEs";
            this.rdEs.Size = new System.Drawing.Size(102, 16);
            this.rdEs.TabIndex = 1;
            this.rdEs.TabStop = true;
            this.rdEs.Text = "エスコンアカウント";
            this.rdEs.UseVisualStyleBackColor = true;
            // 
            // c1BtnOK
            // 
            this.c1BtnOK.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.c1BtnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnOK.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnOK.ForeColor = System.Drawing.Color.White;
            this.c1BtnOK.Location = new System.Drawing.Point(97, 143);
            this.c1BtnOK.Name = "c1BtnOK";
            this.c1BtnOK.Size = new System.Drawing.Size(118, 40);
            this.c1BtnOK.TabIndex = 6;
            this.c1BtnOK.Text = "OK";
            this.c1BtnOK.UseVisualStyleBackColor = false;
            this.c1BtnOK.Click += new System.EventHandler(this.c1BtnOK_Click);
            // 
            // c1BtnCancel
            // 
            this.c1BtnCancel.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.c1BtnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnCancel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnCancel.ForeColor = System.Drawing.Color.White;
            this.c1BtnCancel.Location = new System.Drawing.Point(221, 143);
            this.c1BtnCancel.Name = "c1BtnCancel";
            this.c1BtnCancel.Size = new System.Drawing.Size(118, 40);
            this.c1BtnCancel.TabIndex = 7;
            this.c1BtnCancel.Text = "キャンセル";
            this.c1BtnCancel.UseVisualStyleBackColor = false;
            // 
            // frmSelectAcount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(448, 196);
            this.ControlBox = false;
            this.Controls.Add(this.c1BtnCancel);
            this.Controls.Add(this.c1BtnOK);
            this.Controls.Add(this.grpAccout);
            this.Controls.Add(this.lblExpAccount);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectAcount";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.grpAccout.ResumeLayout(false);
            this.grpAccout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnCancel)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label lblExpAccount;
        private System.Windows.Forms.GroupBox grpAccout;
        private System.Windows.Forms.RadioButton rdEs;
        private System.Windows.Forms.RadioButton rdPrEx;
        private C1.Win.C1Input.C1Button c1BtnOK;
        private C1.Win.C1Input.C1Button c1BtnCancel;
    }
}
