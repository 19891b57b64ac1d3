using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RunVerCheck2.Classes;
using RunVerCheck2.XmlClasses;

namespace RunVerCheck2
{
    /// <summary>
    /// Tells about licensed products that are not installed: Yes opens MyPage, No closes. "Don't show again" saves the
    /// listed products, so the notice comes back only for a product not yet in that list.
    /// </summary>
    public partial class frmMsgNotInstall : Form
    {
        /// <summary>The products ("ProductCd_FeatureMap") the user chose not to be told about again.</summary>
        [Serializable]
        public class NotMsgDialog
        {
            public List<string> NotInstall = new List<string>();
        }

        private readonly NotMsgDialog notMsg = new NotMsgDialog();
        private string izonName = "";

        public frmMsgNotInstall()
        {
            InitializeComponent();
        }

        /// <summary>The products to list, and the dependency XML's name the "don't show again" choice is kept under.</summary>
        public void SetSetting(List<CheckItem> list, string izonName)
        {
            this.izonName = izonName;
            foreach (CheckItem item in list)
            {
                lstProduct.Items.Add(item.productnm);
                notMsg.NotInstall.Add(item.productcd + "_" + item.featuremap);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (chkNotShow.Checked)
            {
                Serializer.serialize(notMsg, izonName, false);
            }
            base.OnFormClosed(e);
        }
    }
}
