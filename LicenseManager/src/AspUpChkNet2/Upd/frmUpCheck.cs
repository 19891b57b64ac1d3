using System.Windows.Forms;
using api;
using Internet;
using License;

namespace AspUpChkNet2.Upd
{
    /// <summary>
    /// The "checking for updates" window (shown for PRIM products) and the connection check every update call starts with.
    /// </summary>
    public partial class frmUpCheck : Form
    {
        public frmUpCheck()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates, on the first call, the settings for testCmd, the licence settings the login store reads, the
        /// InternetManger on ApiSetting.UrlCheck and the shop API on ApiSetting.UrlEcCubeServer; then sends the connection
        /// check, which also takes the server date (InternetManger.SvrNowDate). ENDSTATE_CONNECT when the site answers.
        /// </summary>
        public int CheckConnection(string testCmd, int kbn, bool isE_or_ES)
        {
            ApiSetting setting = ApiSetting.GenerateInstance(testCmd);
            WizardSetting.GenerateInstance("0", "0", "0", "", "1", "", setting.TEST_MODE ? "1" : "0");
            InternetManger im = InternetManger.GenerateInstance(new InternetSetting(setting.UrlCheck, 3000, "", "", setting.RegPath, "", ""));
            BelratiaEcCubeApi.GenerateEcCubeApi(setting.UrlEcCubeServer);

            return im.IsInterNetConnection ? Classes.Constants.ENDSTATE_CONNECT : 0;
        }
    }
}
