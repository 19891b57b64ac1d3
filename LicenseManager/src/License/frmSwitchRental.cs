/*
 * Lets the user choose a regular, short-term rental or free license. When OK closes the dialog,
 * the choice is reported through bRental and bFree.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace License {
    public partial class frmSwitchRental : Form {
        public bool bRental { get; set; }
        public bool bFree { get; set; }

        /// <summary>
        /// Only the short-term expiry is shown here, and the free option is disabled.
        /// </summary>
        public frmSwitchRental(string ExpiredDate) {
            InitializeComponent();
            lblDate.Text = ExpiredDate;
            rdFree.Enabled = false;
            lblFreeDate.Text = "";
        }
        /// <summary>
        /// An empty date disables that option. The regular option is enabled and preselected only
        /// when Eikyu is true; otherwise short-term is preselected if it has a date.
        /// </summary>
        public frmSwitchRental(string ExpiredDate,string ExpiredDateF,bool Eikyu) {
            InitializeComponent();
            rdEternal.Enabled = Eikyu;
            rdEternal.Checked = Eikyu;
            if (ExpiredDate == "") {
                rdTemp.Enabled = false;
                lblDate.Text = "";
            } else {
                rdTemp.Checked = !Eikyu;
                lblDate.Text = ExpiredDate;
            }
            if (ExpiredDateF == "") {
                rdFree.Enabled = false;
                lblFreeDate.Text = "";
            } else {
                lblFreeDate.Text = ExpiredDateF;
            }
        }
        private void btnOk_Click(object sender, EventArgs e) {
            // With no button checked, or the regular license checked, bRental stays false.
            RadioButton chkbtn = grpLicense.Controls.OfType<RadioButton>().SingleOrDefault(rb => rb.Checked);
            bRental = false;
            if (chkbtn != null) {
                if (chkbtn.Name == rdTemp.Name) {
                    bRental = true;
                } else if(chkbtn.Name == rdFree.Name) {
                    bFree = true;
                }
            }
        }
    }
}
