/*
 * Lists license records with their expiry and lets the user pick one, either for term renewal or,
 * in uninstall mode, for release. The pick is read back through CheckEcId after the update button
 * closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace License {
    public partial class frmSelectRentalUpd : Form {

        /// <summary>
        /// Set at construction. The Load handler uses it to switch the prompt and button text
        /// between renewal and release.
        /// </summary>
        private bool uninstallflg = false;
        private List<LicenseData> lstLicenseData;
        public string CheckEcId { get; set; }
        public frmSelectRentalUpd() {
            InitializeComponent();
        }
        public frmSelectRentalUpd(List<LicenseData> plst,bool pUninstall = false) {
            InitializeComponent();
            uninstallflg = pUninstall;
            this.lstLicenseData = plst;
        }
        private void frmSelectRentalUpd_Load(object sender, EventArgs e) {
            if (uninstallflg) {
                lblEx2.Text = "ライセンス解除を行うライセンスをひとつ選択してください。";
                btnUpd.Text = "解除";
            } else {
                lblEx2.Text = "期限更新を行うライセンスをひとつ選択してください。";
                btnUpd.Text = "更新";
            }

            lstExpire.View = View.Details;
            lstExpire.MultiSelect = false;
            lstExpire.FullRowSelect = true;
            lstExpire.Columns.Add("ライセンス管理ID", 152, HorizontalAlignment.Left);
            lstExpire.Columns.Add("ライセンス期限", 152, HorizontalAlignment.Left);
            // Each row's text is the record's id, which btnUpd_Click hands back. The expiry goes
            // in the second column.
            foreach (LicenseData ld in lstLicenseData) {
                ListViewItem lvi = new ListViewItem();
                lvi.Text = ld.EccubeId;
                lvi.SubItems.Add(ld.ExpiredDate);
                lstExpire.Items.Add(lvi);
            }
        }
        /// <summary>
        /// An empty CheckEcId means no row was selected.
        /// </summary>
        private void btnUpd_Click(object sender, EventArgs e) {
            CheckEcId = "";
            if (lstExpire.SelectedItems.Count > 0) {
                CheckEcId = lstExpire.SelectedItems[0].Text;
            }
        }
    }
}
