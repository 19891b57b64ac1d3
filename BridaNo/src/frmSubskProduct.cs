/*
 * Lets the user pick which product category to renew. Each button stores the category in pKbn on
 * the shared SubskList form, calls setDspData to reload it, then shows the next form and hides
 * this one. Only EXCEED can lead to SubskUpdateKbn; PRIME always goes straight to the list.
 */
using System;
using System.Windows.Forms;
using static BridaNo.frmSubskList;

namespace BridaNo
{
    public partial class frmSubskProduct : BridaNo.frmTemplate
    {
        public frmSubskProduct()
        {
            InitializeComponent();
        }

        // エクシード
        private void c1BtnExceed_Click(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if SubskList holds another form type.
            frmSubskList f = (frmSubskList)SubskList;
            f.pKbn = ProductKbn.EXCEED;
            // 製品情報を再取得
            f.setDspData();
            // 未更新分の製品があるときは一括更新選択画面表示
            if (BridaNo.Classes.XmlDataStore.GetInstanse().all_data.Subsk.GetSubskInfo((int)ProductKbn.EXCEED).subsk_detail.Exists(obj => obj.NotUpdateFlg == 0))
            {
                SubskUpdateKbn.Show();
                this.Hide();
            }
            else // 未更新がない場合、画面遷移
            {
                SubskList.Show();
                this.Hide();
            }
        }

        // プライム
        private void c1BtnPrime_Click(object sender, EventArgs e)
        {
            frmSubskList f = (frmSubskList)SubskList;
            f.pKbn = ProductKbn.PRIME;
            // 製品情報を再取得
            f.setDspData();
            SubskList.Show();
            this.Hide();
        }
    }
}
