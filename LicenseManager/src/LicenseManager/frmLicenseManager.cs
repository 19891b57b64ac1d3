/*
 * Lists CodeMeter licenses from local and network sources in a sortable list, and lets the user
 * borrow, move, return or confirm the transfer of the selected license. The constructor creates
 * the WibuLicenseManager from the wizard setting's firm code, builds the controls and then fills
 * the list. Each row keeps its CmLicense in Tag, and SelectedLicense reads it back for the action
 * buttons. Listing failures go to the status label, while action failures go to a message box
 * through RunLicenseAction, which then reloads the list.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using License.WibuLicenseManager;

namespace LicenseManager
{
    /// <summary>
    /// ライセンス状態確認。CodeMeter のライセンスを一覧にし、コンテナ・ライセンスサーバーの表示と
    /// 選択したライセンスの借用・移動・返却・転送確認を行う。CodeMeter の呼び出しで起きた例外は
    /// 下のステータス欄（一覧）かメッセージ（操作）に表示する。
    /// </summary>
    public class frmLicenseManager : Form
    {
        private readonly WibuLicenseManager wlm;
        /// <summary>
        /// The list view uses this comparer as its ListViewItemSorter, so changing Type and Column
        /// and then calling Sort reorders the rows.
        /// </summary>
        private readonly ListViewItemComparer comparer = new ListViewItemComparer();
        private ListView lvLicense;
        private Label lblStatus;
        private Button btnRefresh;
        private Button btnContainer;
        private Button btnServer;
        private Button btnBorrow;
        private Button btnMove;
        private Button btnReturn;
        private Button btnConfirm;
        private Button btnClose;

        public frmLicenseManager()
        {
            wlm = new WibuLicenseManager(global::License.WizardSetting.GetInstance().CmActFirmCd, null);
            // InitializeComponent must run before RefreshLicenses, because RefreshLicenses writes
            // to lvLicense and lblStatus.
            InitializeComponent();
            RefreshLicenses();
        }

        private void InitializeComponent()
        {
            lvLicense = new ListView()
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(12, 12),
                Size = new Size(640, 330),
                View = View.Details,
                FullRowSelect = true,
                HideSelection = false,
                MultiSelect = false,
                ListViewItemSorter = comparer
            };
            lvLicense.Columns.Add("コンテナ", 140);
            lvLicense.Columns.Add("製品コード", 80);
            lvLicense.Columns.Add("ライセンス", 160);
            lvLicense.Columns.Add("数", 50);
            lvLicense.Columns.Add("種類", 90);
            lvLicense.Columns.Add("有効期限", 110);
            lvLicense.ColumnClick += lvLicense_ColumnClick;
            lvLicense.SelectedIndexChanged += (s, e) => EnableLicenseButtons();

            lblStatus = new Label()
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(12, 386),
                Size = new Size(640, 18),
                ForeColor = Color.DarkRed
            };

            btnRefresh = NewButton("最新の情報に更新", 12, (s, e) => RefreshLicenses());
            btnContainer = NewButton("コンテナ", 120, btnContainer_Click);
            btnServer = NewButton("サーバー", 210, btnServer_Click);
            btnBorrow = NewButton("借用", 318, btnBorrow_Click);
            btnMove = NewButton("移動", 386, btnMove_Click);
            btnReturn = NewButton("返却", 454, btnReturn_Click);
            btnConfirm = NewButton("転送確認", 522, btnConfirm_Click);
            btnClose = NewButton("閉じる", 590, (s, e) => Close());
            btnRefresh.Width = 102;
            btnServer.Width = 102;
            btnBorrow.Width = btnMove.Width = btnReturn.Width = btnConfirm.Width = btnClose.Width = 62;

            Text = "ライセンス状態確認";
            ClientSize = new Size(664, 412);
            MinimumSize = new Size(500, 300);
            Controls.Add(lvLicense);
            Controls.Add(lblStatus);
            Controls.AddRange(new Control[] { btnRefresh, btnContainer, btnServer, btnBorrow, btnMove, btnReturn, btnConfirm, btnClose });
            CancelButton = btnClose;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// All buttons sit at y 352 and are anchored bottom-left so they stay below the list when
        /// the form is resized; callers supply x and may override the default width of 84.
        /// </summary>
        private Button NewButton(string text, int x, EventHandler click)
        {
            var btn = new Button()
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                Location = new Point(x, 352),
                Size = new Size(84, 25),
                Text = text
            };
            btn.Click += click;
            return btn;
        }

        /// <summary>ローカルとネットワーク上のサーバーのライセンスを一覧にする</summary>
        private void RefreshLicenses()
        {
            // The list is cleared first; if enumeration throws partway, the rows added so far stay
            // and the status label shows the error.
            lvLicense.Items.Clear();
            lblStatus.Text = "";
            try
            {
                foreach (CmLicense lic in wlm.ListAllLicenses(true, true, null))
                {
                    // Shows "name (container)" when the container has a name, otherwise only the
                    // container's ToString.
                    string container = lic.CmContainer.ContainerName != null
                        ? string.Format("{0} ({1})", lic.CmContainer.ContainerName, lic.CmContainer) : lic.CmContainer.ToString();
                    // The count column reads available/total, so 2 free out of 5 gives "2/5".
                    var item = new ListViewItem(new[] { container, lic.ProductCode.ToString(), lic.Text,
                        string.Format("{0}/{1}", lic.AvailableLicenses, lic.TotalLicenses), lic.LicenseTransferType.ToString(), ExpiryText(lic) }) { Tag = lic };
                    lvLicense.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                lblStatus.Text = "ライセンスを取得できませんでした: " + ex.Message;
            }
            // Runs after every reload so the action buttons match the current selection.
            EnableLicenseButtons();
        }

        private static string ExpiryText(CmLicense lic)
        {
            // The null check must come first, because calling ToDateTime on a null expiration
            // would throw.
            if (lic.EffectiveExpirationTime == null)
            {
                return CommonStrings.doesNotExpire;
            }
            if (lic.IsExpired())
            {
                return CommonStrings.isExpired;
            }
            return lic.EffectiveExpirationTime.ToDateTime().ToLocalTime().ToString("yyyy/MM/dd HH:mm");
        }

        private void lvLicense_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Column 1 (product code) sorts as integers and column 5 (expiry) as date-times; every
            // other column sorts as strings.
            comparer.Type = e.Column == 1 ? ListViewItemComparer.SortType.Integer
                : e.Column == 5 ? ListViewItemComparer.SortType.Datetime : ListViewItemComparer.SortType.String;
            comparer.Column = e.Column;
            lvLicense.Sort();
        }

        private void EnableLicenseButtons()
        {
            bool selected = lvLicense.SelectedItems.Count > 0;
            btnBorrow.Enabled = btnMove.Enabled = btnReturn.Enabled = btnConfirm.Enabled = selected;
        }

        private CmLicense SelectedLicense
        {
            // Valid only while a row is selected; with no selection, SelectedItems[0] throws.
            get { return (CmLicense)lvLicense.SelectedItems[0].Tag; }
        }

        /// <summary>一覧を取れないときは、その理由をステータス欄に出して空の配列を返す</summary>
        private CmContainer[] ListContainers(bool includeRemoteServers)
        {
            try
            {
                // The transfer dialog passes false to get local containers only, and the container
                // dialog passes true to include remote servers.
                return wlm.ListAllCmContainers(null, includeRemoteServers, null);
            }
            catch (Exception ex)
            {
                lblStatus.Text = "コンテナを取得できませんでした: " + ex.Message;
                return new CmContainer[0];
            }
        }

        private void btnContainer_Click(object sender, EventArgs e)
        {
            // If listing fails, the dialog still opens, showing an empty array.
            using (var f = new FrmShowCmContainer(ListContainers(true)))
            {
                f.ShowDialog(this);
            }
        }

        private void btnServer_Click(object sender, EventArgs e)
        {
            CmServer[] servers;
            try
            {
                servers = wlm.ListAllCmServers();
            }
            catch (Exception ex)
            {
                lblStatus.Text = "ライセンスサーバーを取得できませんでした: " + ex.Message;
                servers = new CmServer[0];
            }
            using (var f = new frmShowLicenseServer(servers))
            {
                f.ShowDialog(this);
            }
        }

        private void btnBorrow_Click(object sender, EventArgs e)
        {
            Transfer(CodeMeter.CmLtTransferOptions.eTransferType.CM_TRANSFER_BORROW_CONTAINER);
        }

        private void btnMove_Click(object sender, EventArgs e)
        {
            Transfer(CodeMeter.CmLtTransferOptions.eTransferType.CM_TRANSFER_LICENSE);
        }

        /// <summary>
        /// 転送先（ローカルのコンテナかリモートのコンテキストファイル）と借用期間を選ばせて、借用または移動する。
        /// コンテキストファイルのときは、同じ名前の .WibuCmRaU に更新ファイルを書く。
        /// </summary>
        private void Transfer(CodeMeter.CmLtTransferOptions.eTransferType transferType)
        {
            CmLicense lic = SelectedLicense;
            // The license's MaxBorrowSeconds limits the borrow period the dialog offers, in days.
            using (var f = new FrmTransferOptions(ListContainers(false), lic.MaxBorrowSeconds, TimeUnit.Day, transferType))
            {
                if (f.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                string contextFile = f.GetContextFile();
                // An empty context file leaves both files empty; otherwise only the extension
                // changes, so "C:\x\ctx.abc" becomes "C:\x\ctx.WibuCmRaU".
                string updateFile = contextFile == "" ? "" : Path.ChangeExtension(contextFile, ".WibuCmRaU");
                // The lambda reads f's choices and runs synchronously, so f is used before the
                // using block disposes it.
                RunLicenseAction(() =>
                {
                    if (transferType == CodeMeter.CmLtTransferOptions.eTransferType.CM_TRANSFER_BORROW_CONTAINER)
                    {
                        wlm.BorrowLicense(f.GetChosenCmContainer(), lic, f.GetBorrowSeconds(), contextFile, updateFile);
                    }
                    else
                    {
                        // The move branch passes 1 where the borrow branch passes the borrow
                        // seconds.
                        wlm.MoveLicense(f.GetChosenCmContainer(), lic, 1, contextFile, updateFile);
                    }
                });
            }
        }

        private void btnReturn_Click(object sender, EventArgs e)
        {
            CmLicense lic = SelectedLicense;
            // Answering No returns without reloading the list.
            if (MessageBox.Show(this, "選択したライセンスを返却しますか？", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                RunLicenseAction(() => wlm.ReturnLicense(lic));
            }
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            CmLicense lic = SelectedLicense;
            using (var dlg = new OpenFileDialog() { Filter = "Wibu Receipt File (*.WibuCmRaR)|*.WibuCmRaR" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // dlg.FileName is read while the dialog is still undisposed, because
                    // RunLicenseAction runs synchronously.
                    RunLicenseAction(() => wlm.ConfirmTransfer(lic, dlg.FileName));
                }
            }
        }

        private void RunLicenseAction(Action action)
        {
            try
            {
                // Setting the wait cursor inside try means finally restores it even when the
                // action throws.
                Cursor = Cursors.WaitCursor;
                action();
                // The completion message appears only if the action did not throw.
                MessageBox.Show(this, "完了しました。", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            // The list reloads after both success and failure, so the available counts reflect
            // whatever the action changed.
            RefreshLicenses();
        }
    }
}
