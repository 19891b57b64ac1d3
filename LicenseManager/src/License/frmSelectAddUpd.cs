/*
 * The license-add button closes the dialog with DialogResult.OK, and the term-renewal button with
 * DialogResult.No.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace License
{
    public partial class frmSelectAddUpd : Form
    {
        public frmSelectAddUpd()
        {
            InitializeComponent();
        }
    }
}
