using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using Internet;

namespace AspUpChkNet2.Upd
{
    /// <summary>
    /// Downloads one setup file with a progress bar, started when the dialog is shown; closes itself when done.
    /// EndState tells how it ended, ErrMes why it failed.
    /// </summary>
    public partial class frmDownLoad : Form
    {
        public enum ENDSTATE { ERROR, CANCEL, COMPLETE }

        public int EndState { get; private set; } = (int)ENDSTATE.ERROR;
        public string ErrMes { get; private set; } = "";

        private readonly WebClient client = new WebClient();
        private Uri source;
        private string destination;

        public frmDownLoad() : this(true)
        {
        }

        /// <param name="topMost">keep the dialog above other windows</param>
        public frmDownLoad(bool topMost)
        {
            InitializeComponent();
            TopMost = topMost;
            client.DownloadProgressChanged += (s, e) => { progressBar.Value = e.ProgressPercentage; lblMsg.Text = string.Format("ダウンロードしています… {0:N0} KB", e.BytesReceived / 1024); };
            client.DownloadFileCompleted += client_DownloadFileCompleted;
        }

        /// <summary>The setup file to fetch (GET, with the site's Basic credentials) and where to save it.</summary>
        public void StartDownLoad(Uri uri, string dest)
        {
            source = uri;
            destination = dest;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                client.Credentials = InternetManger.GetInstance().getBasicCredential();
                client.DownloadFileAsync(source, destination);
            }
            catch (Exception ex)
            {
                ErrMes = ex.Message;
                Close();
            }
        }

        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                EndState = (int)ENDSTATE.CANCEL;
            }
            else if (e.Error != null)
            {
                ErrMes = e.Error.Message;
            }
            else
            {
                EndState = (int)ENDSTATE.COMPLETE;
            }
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            client.CancelAsync();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // closing the window while the file is coming in cancels it; the completion closes the window
            if (client.IsBusy)
            {
                client.CancelAsync();
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }
}
