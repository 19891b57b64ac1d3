/*
 * The regular-license button closes the dialog with DialogResult.OK, and the term-limited button
 * with DialogResult.No.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace License {
    public partial class frmSwitchEikyuRental : Form {
        public frmSwitchEikyuRental() {
            InitializeComponent();
        }
    }
}
