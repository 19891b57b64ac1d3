/*
 * Asks for a proxy user ID and password in a small modal dialog. OK stores both on the
 * InternetManger singleton through setProxyInfo before closing with DialogResult.OK. Cancel closes
 * with DialogResult.Cancel and stores nothing.
 */
using System;
using System.Windows.Forms;

namespace Internet
{
    /// <summary>プロキシ認証のID・パスワード入力画面（OK で InternetManger に設定します）</summary>
    public class frmProxyAuth : Form
    {
        private TextBox txtId = new TextBox() { Left = 110, Top = 40, Width = 180 };
        /// <summary>
        /// UseSystemPasswordChar masks the typed password with the system's password character.
        /// </summary>
        private TextBox txtPwd = new TextBox() { Left = 110, Top = 70, Width = 180, UseSystemPasswordChar = true };

        public frmProxyAuth()
        {
            this.Text = "プロキシ認証";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(320, 150);
            Button btnOk = new Button() { Text = "OK", Left = 110, Top = 110, DialogResult = DialogResult.OK };
            Button btnCancel = new Button() { Text = "キャンセル", Left = 200, Top = 110, DialogResult = DialogResult.Cancel };
            // The Click handler runs before the dialog closes, so the credentials are stored only
            // on OK. Enter reaches the same handler through AcceptButton, while Escape maps to
            // Cancel and skips it.
            btnOk.Click += (s, e) => InternetManger.GetInstance().setProxyInfo(txtId.Text, txtPwd.Text);
            this.Controls.AddRange(new Control[] {
                new Label() { Text = "プロキシサーバーの認証情報を入力してください。", Left = 10, Top = 12, Width = 300 },
                new Label() { Text = "ID", Left = 10, Top = 43, Width = 90 }, txtId,
                new Label() { Text = "パスワード", Left = 10, Top = 73, Width = 90 }, txtPwd,
                btnOk, btnCancel });
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }
    }
}
