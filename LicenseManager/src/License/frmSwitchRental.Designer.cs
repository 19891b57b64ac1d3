namespace License {
    partial class frmSwitchRental {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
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
            this.grpLicense = new System.Windows.Forms.GroupBox();
            this.lblFreeDate = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rdFree = new System.Windows.Forms.RadioButton();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblExpire = new System.Windows.Forms.Label();
            this.rdTemp = new System.Windows.Forms.RadioButton();
            this.rdEternal = new System.Windows.Forms.RadioButton();
            this.lblMsg = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpLicense.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLicense
            // 
            this.grpLicense.Controls.Add(this.lblFreeDate);
            this.grpLicense.Controls.Add(this.label2);
            this.grpLicense.Controls.Add(this.rdFree);
            this.grpLicense.Controls.Add(this.lblDate);
            this.grpLicense.Controls.Add(this.lblExpire);
            this.grpLicense.Controls.Add(this.rdTemp);
            this.grpLicense.Controls.Add(this.rdEternal);
            this.grpLicense.Location = new System.Drawing.Point(46, 41);
            this.grpLicense.Name = "grpLicense";
            this.grpLicense.Size = new System.Drawing.Size(330, 147);
            this.grpLicense.TabIndex = 0;
            this.grpLicense.TabStop = false;
            // 
            // lblFreeDate
            // 
            this.lblFreeDate.AutoSize = true;
            this.lblFreeDate.Location = new System.Drawing.Point(117, 122);
            this.lblFreeDate.Name = "lblFreeDate";
            this.lblFreeDate.Size = new System.Drawing.Size(79, 12);
            this.lblFreeDate.TabIndex = 6;
            this.lblFreeDate.Text = "YYYY/MM/DD";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(57, 122);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "使用期限";
            // 
            // rdFree
            // 
            this.rdFree.AutoSize = true;
            this.rdFree.Location = new System.Drawing.Point(42, 103);
            this.rdFree.Name = "rdFree";
            this.rdFree.Size = new System.Drawing.Size(93, 16);
            this.rdFree.TabIndex = 4;
            this.rdFree.TabStop = true;
            this.rdFree.Text = "フリーライセンス";
            this.rdFree.UseVisualStyleBackColor = true;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(117, 72);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(79, 12);
            this.lblDate.TabIndex = 3;
            this.lblDate.Text = "YYYY/MM/DD";
            // 
            // lblExpire
            // 
            this.lblExpire.AutoSize = true;
            this.lblExpire.Location = new System.Drawing.Point(57, 72);
            this.lblExpire.Name = "lblExpire";
            this.lblExpire.Size = new System.Drawing.Size(53, 12);
            this.lblExpire.TabIndex = 2;
            this.lblExpire.Text = "使用期限";
            // 
            // rdTemp
            // 
            this.rdTemp.AutoSize = true;
            this.rdTemp.Location = new System.Drawing.Point(42, 53);
            this.rdTemp.Name = "rdTemp";
            this.rdTemp.Size = new System.Drawing.Size(128, 16);
            this.rdTemp.TabIndex = 1;
            this.rdTemp.TabStop = true;
            this.rdTemp.Text = "短期レンタルライセンス";
            this.rdTemp.UseVisualStyleBackColor = true;
            // 
            // rdEternal
            // 
            this.rdEternal.AutoSize = true;
            this.rdEternal.Location = new System.Drawing.Point(42, 19);
            this.rdEternal.Name = "rdEternal";
            this.rdEternal.Size = new System.Drawing.Size(92, 16);
            this.rdEternal.TabIndex = 0;
            this.rdEternal.TabStop = true;
            this.rdEternal.Text = "通常ライセンス";
            this.rdEternal.UseVisualStyleBackColor = true;
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.Location = new System.Drawing.Point(17, 26);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(345, 12);
            this.lblMsg.TabIndex = 1;
            this.lblMsg.Text = "通常ライセンスと有期ライセンスが見つかりました。どちらで認証しますか？";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(165, 194);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(115, 30);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // frmSwitchRental
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(409, 240);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.grpLicense);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSwitchRental";
            this.ShowIcon = false;
            this.Text = "ライセンス選択";
            this.grpLicense.ResumeLayout(false);
            this.grpLicense.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpLicense;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblExpire;
        private System.Windows.Forms.RadioButton rdTemp;
        private System.Windows.Forms.RadioButton rdEternal;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblFreeDate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rdFree;
    }
}
