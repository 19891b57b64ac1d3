/*
 * Builds the version dialog entirely in code: a fixed-size dialog, centred on its owner and kept
 * out of the taskbar, that shows the product name above Application.ProductVersion and is closed
 * by a single OK button returning DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BridaNo
{
    /// <summary>
    /// バージョン情報: the product name and the program's version, closed with OK.
    /// </summary>
    public class frmAbout : Form
    {
        public frmAbout()
        {
            this.Text = "バージョン情報";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 110);

            Label lblInfo = new Label();
            lblInfo.Location = new Point(20, 16);
            lblInfo.Size = new Size(280, 48);
            // The version line follows whatever version attributes the running application's
            // assembly carries, so it changes with the build, not with this form.
            lblInfo.Text = "サンプルメニューランチャー" + "\r\n" + "バージョン " + Application.ProductVersion;

            Button btnOk = new Button();
            btnOk.Location = new Point(225, 72);
            btnOk.Size = new Size(75, 25);
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;

            this.Controls.Add(lblInfo);
            this.Controls.Add(btnOk);
            // With AcceptButton set, Enter also presses btnOk and so closes the dialog with OK.
            this.AcceptButton = btnOk;
        }
    }
}
