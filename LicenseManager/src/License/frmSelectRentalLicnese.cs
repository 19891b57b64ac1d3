/*
 * Shows the supplied term-limited tickets in a single-selection list. When OK is clicked, the
 * selected row's id is exposed through CheckEcId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace License {
    public partial class frmSelectRentalLicnese : Form {

        /// <summary>
        /// Supplied by the constructor and read only in the Load handler, so it must be non-null
        /// before the form is shown.
        /// </summary>
        private List<LicenseManager.License.RentalTicket> lstRentalData;
        public string CheckEcId { get; set; }

        public frmSelectRentalLicnese(List<LicenseManager.License.RentalTicket> plstData) {
            InitializeComponent();
            lstRentalData = plstData;
        }
        private void frmSelectRentalLicnese_Load(object sender, EventArgs e) {

            lvRental.View = View.Details;
            lvRental.MultiSelect = false;
            lvRental.FullRowSelect = true;

            lvRental.Columns.Add("ライセンス管理ID", 150, HorizontalAlignment.Left);
            lvRental.Columns.Add("ライセンスの種類", 150, HorizontalAlignment.Left);
            lvRental.Columns.Add("ライセンス期限", 150, HorizontalAlignment.Left);
            foreach(LicenseManager.License.RentalTicket rc in lstRentalData) {
                ListViewItem lvi = new ListViewItem();
                lvi.Text = rc.EccubeId;
                string rk = "";
                // Tickets of kind FREE show as free, and every other kind shows as rental.
                if(rc.RentalKbn == LicenseManager.License.RentalTicket.ticketKbn.FREE) { rk = "フリー"; } else { rk = "レンタル"; }
                lvi.SubItems.Add(rk);

                lvi.SubItems.Add(rc.ExpiredDate);
                lvRental.Items.Add(lvi);
            }
        }
        /// <summary>
        /// Resets CheckEcId first, so clicking OK with no row selected yields an empty string
        /// instead of an earlier value.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e) {
            CheckEcId = "";
            if(lvRental.SelectedItems.Count > 0) {
                CheckEcId = lvRental.SelectedItems[0].Text;
            }
        }
    }
}
