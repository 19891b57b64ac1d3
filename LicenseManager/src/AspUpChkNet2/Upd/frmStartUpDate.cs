using System.Windows.Forms;

namespace AspUpChkNet2.Upd
{
    /// <summary>Asks whether to download and install the new version now: Yes or No.</summary>
    public partial class frmStartUpDate : Form
    {
        public frmStartUpDate()
        {
            InitializeComponent();
        }

        public frmStartUpDate(string productnm) : this()
        {
            lblMsg.Text = productnm + "の" + lblMsg.Text;
        }
    }
}
