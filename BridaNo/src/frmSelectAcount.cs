/*
 * A dialog that asks which of two logged-in accounts to use. The choices are the default
 * BelratiaLoginSession and its ESCON session. On OK, intChkLogin is set to 0 or 2 for the caller.
 */
using C1.Win.C1Input;
using System;
using System.Linq;
using System.Windows.Forms;
using License;

namespace BridaNo
{
    public partial class frmSelectAcount : Form
    {
        public int intChkLogin { get; set; }

        public frmSelectAcount()
        {
            this.InitializeComponent();
            var prexLicenceSession = BelratiaLoginSession.GetInstance();
            var esLicenceSession = BelratiaLoginSession.GetInstanceForESCON();

            // Builds the label from the user name (skipped if empty or the literal "NULL") plus
            // the login ID. For example, "ABC" and "u01" give "ABC(u01)", and an empty name gives
            // "u01".
            var strPrex = string.IsNullOrEmpty(prexLicenceSession.UserNm) == false
                && prexLicenceSession.UserNm != "NULL" ?
                prexLicenceSession.UserNm : "";

            strPrex += strPrex == "" ? prexLicenceSession.LoginId : $"({prexLicenceSession.LoginId})";
            this.rdPrEx.Text = strPrex;
            // Pre-checking the first option means OK always finds a checked button.
            this.rdPrEx.Checked = true;
            var strEs = string.IsNullOrEmpty(esLicenceSession.UserNm) == false
                 && esLicenceSession.UserNm != "NULL" ?
                 esLicenceSession.UserNm : "";

            strEs += strEs == "" ? esLicenceSession.LoginId : $"({esLicenceSession.LoginId})";
            this.rdEs.Text = strEs;
        }

        /// <summary>
        /// OKボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void c1BtnOK_Click(object sender, EventArgs e)
        {
            // Finds whichever radio button in the group is checked.
            RadioButton radioButton1 = this.grpAccout.Controls.OfType<RadioButton>()
                                      .SingleOrDefault(rb => rb.Checked);

            if (radioButton1.Name == this.rdPrEx.Name) //エクシードライセンスでログイン
            {
                // Cancel never runs this handler, so intChkLogin keeps its previous value, which
                // is 0 by default.
                this.intChkLogin = 0;
            }
            else if (radioButton1.Name == this.rdEs.Name) //エスコンライセンスでログイン
            {
                this.intChkLogin = 2;
            }

        }
    }
}
