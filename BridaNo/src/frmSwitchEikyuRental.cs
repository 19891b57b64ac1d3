/*
 * Dialog that asks which license type to act on. The two designer buttons close it with
 * DialogResult.Yes for the normal license and DialogResult.No for the term license. The
 * constructor flag only picks the question text: true asks which to activate, false asks which to
 * release.
 */
using System;
using System.Windows.Forms;

namespace BridaNo
{
    public partial class frmSwitchEikyuRental : Form
    {
        public frmSwitchEikyuRental(bool act)
        {
            InitializeComponent();
            SetText(act);

        }
        public void SetText(Boolean Activate)
        {
          string msg = "";
          if(Activate)
          {
              msg = "どちらの認証を行いますか？";
          } else 
          {
              msg = "どちらの認証を解除しますか？";
          }
          // Overwrites the label text set by the designer, so the wording always follows the
          // constructor argument.
          lblQ.Text = msg;
        }
    }
}
