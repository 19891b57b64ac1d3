/*
 * Lists the outcome of a batch activation or deactivation, one row per ticket with product name,
 * result and message. The type argument uses frmActivateLoading's enum: 1 means activation (認証)
 * and any other value deactivation (解除). That word is built into the title, the result text and
 * the fallback messages. OK, Enter and Escape all close the dialog with DialogResult.OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using License;

namespace LicenseManager
{
    /// <summary>
    /// まとめて認証／まとめて解除の結果画面。チケットごとに製品名・結果・メッセージを表示する。
    /// </summary>
    public class frmActivateResult : Form
    {
        private ListView lvResult;
        private Button btnOk;

        public frmActivateResult(List<TicketBroker.Ticket> tickets, int type)
        {
            bool activate = type == (int)frmActivateLoading.SELECT_ACTIVATE_TYPE.ALL_WINDOW_ACTIVATE;
            string action = activate ? "認証" : "解除";

            // Anchored on all four sides, the list grows with the window, while btnOk, anchored
            // bottom-right, follows the corner.
            lvResult = new ListView()
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(12, 12),
                Size = new Size(876, 260),
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable
            };
            lvResult.Columns.Add("製品名", 170);
            lvResult.Columns.Add("結果", 70);
            lvResult.Columns.Add("メッセージ", 620);
            foreach (var tk in tickets)
            {
                string result;
                string message = tk.ErrMsg;
                // KBN_OK keeps ErrMsg exactly as given, even when it is null. The other branches
                // add a default message only when ErrMsg is null, so an empty string stays blank.
                // For example, activation with KBN_NG and a null ErrMsg gives result 失敗 and
                // message 認証できませんでした。
                if (tk.ActivationKbn == TicketBroker.KBN_OK)
                {
                    result = action + "済み";
                }
                else if (tk.ActivationKbn == TicketBroker.KBN_NG)
                {
                    result = "失敗";
                    message = message ?? action + "できませんでした。";
                }
                else if (tk.ActivationKbn == TicketBroker.KBN_NOT_FOUND_TICKET)
                {
                    result = "対象なし";
                    message = message ?? action + "できるライセンスが見つかりませんでした。";
                }
                else
                {
                    // Any ActivationKbn not matched by the three named values above is shown as
                    // 未処理.
                    result = "未処理";
                    message = message ?? action + "は行われませんでした。";
                }
                lvResult.Items.Add(new ListViewItem(new[] { tk.Productname, result, message }));
            }

            btnOk = new Button()
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                Location = new Point(813, 282),
                Size = new Size(75, 23),
                Text = "OK",
                DialogResult = DialogResult.OK
            };

            Text = "まとめて" + action + "の結果";
            ClientSize = new Size(900, 317);
            Controls.AddRange(new Control[] { lvResult, btnOk });
            AcceptButton = btnOk;
            // Both AcceptButton and CancelButton point at btnOk, so Escape also returns OK rather
            // than Cancel.
            CancelButton = btnOk;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
