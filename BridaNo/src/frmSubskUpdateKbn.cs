/*
 * Lets the user choose between renewing products one by one and renewing them all at once.
 * Selecting refreshes the product label on the shared list form and switches to it. Bulk renewal
 * opens the EXCEED AllCartUrl cart and leaves this form on screen.
 */
using System;
using System.Windows.Forms;
using static BridaNo.frmSubskList;

namespace BridaNo
{
    public partial class frmSubskUpdateKbn : BridaNo.frmTemplate
    {
        public frmSubskUpdateKbn()
        {
            InitializeComponent();
        }

        // 選択して更新
        private void c1BtnSelect_Click(object sender, EventArgs e)
        {
            ((frmSubskList)SubskList).setLblProduct();
            SubskList.Show();
            this.Hide();
        }

        // 一括更新
        private void c1BtnAll_Click(object sender, EventArgs e)
        {
            try
            {
                // 一括更新のカートを開く
                var pcPostOpenBrowserUp = new Classes.PostOpenBrowser();
                var all_data = Classes.XmlDataStore.GetInstanse().all_data;
                pcPostOpenBrowserUp.Cart(all_data.Subsk.GetSubskInfo((int)ProductKbn.EXCEED).AllCartUrl, 0, "");
            }
            catch (Exception)
            {
                // Any exception while reading the URL or opening the cart is reported as an
                // expired session, and the form stays shown.
                System.Windows.Forms.MessageBox.Show("メニューランチャーをログアウトし、再度ログインしてください。",
                    "セッション切れ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
