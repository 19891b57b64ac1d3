namespace License
{
    partial class frmSelectAddUpd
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
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnUpd = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAdd.Location = new System.Drawing.Point(33, 47);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(147, 61);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "ライセンス追加";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // btnUpd
            // 
            this.btnUpd.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnUpd.Location = new System.Drawing.Point(239, 47);
            this.btnUpd.Name = "btnUpd";
            this.btnUpd.Size = new System.Drawing.Size(147, 61);
            this.btnUpd.TabIndex = 1;
            this.btnUpd.Text = "ライセンス期限更新";
            this.btnUpd.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(52, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(279, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "ライセンスの追加ですか？　ライセンス期限の更新ですか？";
            // 
            // frmSelectAddUpd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 122);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnUpd);
            this.Controls.Add(this.btnAdd);
            this.MaximizeBox = false;
            this.Name = "frmSelectAddUpd";
            this.ShowIcon = false;
            this.Text = "有期ライセンス　追加と更新";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnUpd;
        private System.Windows.Forms.Label label1;
    }
}
