namespace RunVerCheck2
{
    partial class frmMsgNotInstall
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMsg = new System.Windows.Forms.Label();
            this.lstProduct = new System.Windows.Forms.ListBox();
            this.chkNotShow = new System.Windows.Forms.CheckBox();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.Location = new System.Drawing.Point(12, 12);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(416, 36);
            this.lblMsg.Text = "ライセンスをお持ちで、インストールされていない製品があります。\nマイページを開いてインストーラをダウンロードしますか？";
            // 
            // lstProduct
            // 
            this.lstProduct.Location = new System.Drawing.Point(12, 52);
            this.lstProduct.Name = "lstProduct";
            this.lstProduct.Size = new System.Drawing.Size(416, 100);
            // 
            // chkNotShow
            // 
            this.chkNotShow.Location = new System.Drawing.Point(12, 160);
            this.chkNotShow.Name = "chkNotShow";
            this.chkNotShow.Size = new System.Drawing.Size(260, 24);
            this.chkNotShow.Text = "今後このメッセージを表示しない";
            // 
            // btnYes
            // 
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(240, 192);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(110, 28);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "マイページを開く";
            // 
            // btnNo
            // 
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(358, 192);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(70, 28);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "閉じる";
            // 
            // frmMsgNotInstall
            // 
            this.AcceptButton = this.btnYes;
            this.CancelButton = this.btnNo;
            this.ClientSize = new System.Drawing.Size(440, 230);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.lstProduct);
            this.Controls.Add(this.chkNotShow);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMsgNotInstall";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "未インストール製品のお知らせ";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.ListBox lstProduct;
        private System.Windows.Forms.CheckBox chkNotShow;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
    }
}
