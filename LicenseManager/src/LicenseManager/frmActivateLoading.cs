/*
 * Runs a batch activation or deactivation of licence tickets behind a modal progress dialog. When
 * the dialog is shown it starts a background thread that hands TicketBroker three delegates. All
 * three marshal their updates to the UI thread with BeginInvoke, and the completion delegate sets
 * DialogResult and closes the form. The Cancel button only signals the CancellationTokenSource, so
 * the broker decides when to stop. Callers read the processed tickets through Tikets after
 * ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using License;

namespace LicenseManager
{
    /// <summary>
    /// まとめて認証／まとめて解除の実行中画面。表示されると TicketBroker を別スレッドで動かし、
    /// 進捗と処理内容を表示する。TicketBroker のコールバックで閉じ、チケットを Tikets で返す。
    /// </summary>
    public class frmActivateLoading : Form
    {
        /// <summary>呼び出し元の種類。ALL_WINDOW_ACTIVATE 以外（2）は解除。</summary>
        public enum SELECT_ACTIVATE_TYPE
        {
            ALL_WINDOW_ACTIVATE = 1
        }

        private readonly TicketBroker broker;
        private readonly int activateType;
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        private Label lblMessage;
        private ProgressBar prgBar;
        private Button btnCancel;

        /// <summary>true: 認証済みの製品は認証しない（1製品1ライセンス）</summary>
        public bool SingleCheck { get; set; }

        /// <summary>処理結果（ActivationKbn, ErrMsg）の入ったチケット</summary>
        public List<TicketBroker.Ticket> Tikets
        {
            get { return broker.Tickets; }
        }

        public frmActivateLoading(List<TicketBroker.Ticket> tickets, int type)
        {
            broker = new TicketBroker(tickets);
            activateType = type;
            // Only the value 1 means activation; any other type runs deactivation.
            bool activate = type == (int)SELECT_ACTIVATE_TYPE.ALL_WINDOW_ACTIVATE;

            lblMessage = new Label() { Location = new Point(12, 15), Size = new Size(400, 36), Text = "準備中" };
            // Math.Max keeps the range at 0..1 or more, so an empty ticket list still gets a
            // usable bar.
            prgBar = new ProgressBar() { Location = new Point(12, 56), Size = new Size(400, 20), Maximum = Math.Max(tickets.Count, 1) };
            btnCancel = new Button() { Location = new Point(337, 86), Size = new Size(75, 23), Text = "中止" };
            btnCancel.Click += btnCancel_Click;

            Text = activate ? "まとめて認証" : "まとめて解除";
            ClientSize = new Size(424, 121);
            Controls.AddRange(new Control[] { lblMessage, prgBar, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Without a control box there is no title-bar close button, which leaves the broker's
            // callback as the normal way the dialog ends.
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // Starting the work on Shown rather than in the constructor means the window handle
            // exists before any BeginInvoke arrives. BeginInvoke throws InvalidOperationException
            // without a handle.
            Shown += frmActivateLoading_Shown;
        }

        private void frmActivateLoading_Shown(object sender, EventArgs e)
        {
            // IsBackground lets the process exit without waiting for this thread.
            var worker = new Thread(Run) { IsBackground = true };
            worker.Start();
        }

        /// <summary>別スレッドで TicketBroker を動かす。画面の更新は UI スレッドに渡す。</summary>
        private void Run()
        {
            // Math.Min caps reported progress at Maximum, because the ProgressBar Value setter
            // throws outside its range. With 3 tickets, a report of 5 shows as 3.
            TicketBroker.Progress prg = value => BeginInvoke((Action)(() => prgBar.Value = Math.Min(value, prgBar.Maximum)));
            TicketBroker.ProgText prgText = value => BeginInvoke((Action)(() => lblMessage.Text = value));
            // ret and retTickets are not used here; results are read afterwards from
            // broker.Tickets through Tikets, and cancel alone picks Cancel or OK.
            TicketBroker.Callback callBack = (ret, cancel, retTickets) => BeginInvoke((Action)(() =>
            {
                DialogResult = cancel ? DialogResult.Cancel : DialogResult.OK;
                Close();
            }));

            if (activateType == (int)SELECT_ACTIVATE_TYPE.ALL_WINDOW_ACTIVATE)
            {
                // SingleCheck is read on this worker thread, so it has to be set before the dialog
                // is shown.
                broker.ActivateAll(SingleCheck, callBack, prg, prgText, cts.Token);
            }
            else
            {
                broker.deActivateAll(callBack, prg, prgText, cts.Token);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The token is only a request: the dialog stays open until the broker's callback
            // closes it. Disabling the button keeps the request from being sent twice.
            cts.Cancel();
            btnCancel.Enabled = false;
            lblMessage.Text = "中止しています。現在の処理が終わるまでお待ちください。";
        }
    }
}
