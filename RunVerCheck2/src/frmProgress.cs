using System.Collections.Generic;
using System.Windows.Forms;
using RunVerCheck2.Classes;

namespace RunVerCheck2
{
    /// <summary>Shown while the queued products are installed; setTxt names the current one and moves the bar.</summary>
    public partial class frmProgress : Form
    {
        public frmProgress(List<UpCheckStore> list, List<InstallAppClass> installAppList, string xmlPath, string test)
        {
            InitializeComponent();
            progressBar.Maximum = list.Count;
        }

        public void setTxt(string txt)
        {
            lblMsg.Text = txt;
            progressBar.PerformStep();
            Refresh();
        }
    }
}
