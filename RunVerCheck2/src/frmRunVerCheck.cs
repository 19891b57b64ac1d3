using System.Collections.Generic;
using System.Windows.Forms;
using RunVerCheck2.Classes;

namespace RunVerCheck2
{
    /// <summary>
    /// The list of products with an update, a reinstall, a new version or a lapsed support; OK goes on with the update.
    /// </summary>
    public partial class frmRunVerCheck : Form
    {
        /// <summary>
        /// Builds one row per entry, in list order, with the four columns the designer defines. A
        /// non-empty testType is added to the window title in brackets.
        /// </summary>
        public frmRunVerCheck(List<UpCheckStore> list, string testType)
        {
            InitializeComponent();
            if (testType != "")
            {
                Text += " [" + testType + "]";
            }
            foreach (UpCheckStore l in list)
            {
                ListViewItem row = lvList.Items.Add(l.ItemInfo.productnm);
                row.SubItems.Add(l.UpdateCheck.AppVer);
                row.SubItems.Add(l.UpdateCheck.NewVersion);
                row.SubItems.Add(StateText(l.UpdateCheck.RetCode));
            }
        }

        /// <summary>
        /// Maps the update check's return code to the text of the last column. Any code other than
        /// 1, 111, 222 or 777 leaves that column empty.
        /// </summary>
        private static string StateText(int retCode)
        {
            switch (retCode)
            {
                case 1:
                    return "アップデートします";
                case 111:
                    return "再インストールが必要です（マイページ）";
                case 222:
                    return "新しいバージョンがあります（マイページ）";
                case 777:
                    return "サポート期間外のためアップデートできません";
                default:
                    return "";
            }
        }
    }
}
