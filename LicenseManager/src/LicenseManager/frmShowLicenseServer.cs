/*
 * Lists the CmServer objects passed in with a placeholder name, IP address and version, and shows
 * servers that fail HasRequiredVersion in italics. OK starts disabled. When the form is first
 * shown, RefreshServerNames resolves remote addresses one at a time by DNS, repainting between
 * lookups, and then enables OK. OK is also the cancel button, so the dialog can only be closed
 * after resolution finishes.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

#endregion

namespace LicenseManager
{
    public class frmShowLicenseServer : Form
    {
        private IContainer components;
        private Button btnOk;
        private ListView lvAvailableCmServer;
        private ColumnHeader chIpAddress;
        private ColumnHeader chVersion;
        private ColumnHeader chName;

        public frmShowLicenseServer(global::License.WibuLicenseManager.CmServer[] cmServers)
        {
            InitializeComponent();
            FillServerList(cmServers);
            // Keeps the dialog from closing before the names have been resolved in the Shown
            // handler.
            btnOk.Enabled = false;
        }

        private void FillServerList(global::License.WibuLicenseManager.CmServer[] cmServers)
        {
            foreach (global::License.WibuLicenseManager.CmServer cmServer in cmServers)
            {
                // local server is initially shown as "local host"
                string sName = CommonStrings.localhost;
                if (cmServer.IsRemote)
                {
                    // remote servers are initially shown as "waiting..."
                    sName = CommonStrings.waitingForServerName;
                }

                // create menu item to represent each available CmServer
                var item = new ListViewItem(sName) {ImageIndex = 0, Tag = cmServer};
                item.SubItems.Add(cmServer.IpAddress);
                item.SubItems.Add(cmServer.Version.ToString());
                if (!cmServer.HasRequiredVersion())
                {
                    // Builds the font from the item's own font so only italic is added.
                    item.Font = new Font(item.Font, item.Font.Style | FontStyle.Italic);
                }
                lvAvailableCmServer.Items.Add(item);
            }
        }

        private void frmShowLicenseServer_Shown(object sender, EventArgs e)
        {
            // Runs on Shown rather than in the constructor, so the window is already visible while
            // the lookups block.
            RefreshServerNames();
        }

        /// <summary>
        /// this function is called in event frmShowLicenseServer_Shown()
        /// </summary>
        private void RefreshServerNames()
        {
            // Only remote rows are resolved; local rows keep the localhost text. A failed lookup
            // replaces the waiting text with the IP address.
            Cursor = Cursors.WaitCursor;
            int itemCount = lvAvailableCmServer.Items.Count;
            for (int i = 0; i < itemCount; i++)
            {
                var cmServer = (global::License.WibuLicenseManager.CmServer) lvAvailableCmServer.Items[i].Tag;
                if (cmServer.IsRemote)
                {
                    try
                    {
                        IPHostEntry hostEntry = Dns.GetHostEntry(cmServer.IpAddress);
                        lvAvailableCmServer.Items[i].Text = hostEntry.HostName;
                    }
                    catch (Exception)
                    {
                        lvAvailableCmServer.Items[i].Text = cmServer.IpAddress;
                    }
                    // Repaints and pumps messages after each lookup so resolved names appear one
                    // by one; OK stays disabled meanwhile.
                    Update();
                    Application.DoEvents();
                }
            }
            // Re-enabled only after every row has been processed.
            btnOk.Enabled = true;
            Cursor = Cursors.Default;
        }
        #region disposal

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmShowLicenseServer));
            btnOk = new System.Windows.Forms.Button();
            lvAvailableCmServer = new System.Windows.Forms.ListView();
            chName = new System.Windows.Forms.ColumnHeader();
            chIpAddress = new System.Windows.Forms.ColumnHeader();
            chVersion = new System.Windows.Forms.ColumnHeader();
            SuspendLayout();
            // 
            // btnOk
            // 
            btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(297, 302);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 21);
            btnOk.TabIndex = 3;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // lvAvailableCmServer
            // 
            lvAvailableCmServer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            lvAvailableCmServer.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            chName,
            chIpAddress,
            chVersion});
            lvAvailableCmServer.FullRowSelect = true;
            lvAvailableCmServer.HideSelection = false;
            lvAvailableCmServer.Location = new System.Drawing.Point(12, 11);
            lvAvailableCmServer.MultiSelect = false;
            lvAvailableCmServer.Name = "lvAvailableCmServer";
            lvAvailableCmServer.Size = new System.Drawing.Size(360, 282);
            lvAvailableCmServer.TabIndex = 0;
            lvAvailableCmServer.UseCompatibleStateImageBehavior = false;
            lvAvailableCmServer.View = System.Windows.Forms.View.Details;
            // 
            // chName
            // 
            chName.Text = "サーバー";
            chName.Width = 150;
            // 
            // chIpAddress
            // 
            chIpAddress.Text = "IPアドレス";
            chIpAddress.Width = 100;
            // 
            // chVersion
            // 
            chVersion.Text = "バージョン";
            chVersion.Width = 100;
            // 
            // frmShowLicenseServer
            // 
            AcceptButton = this.btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = this.btnOk;
            ClientSize = new System.Drawing.Size(384, 334);
            ControlBox = false;
            Controls.Add(lvAvailableCmServer);
            Controls.Add(btnOk);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "frmShowLicenseServer";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "ライセンスサーバー";
            Shown += new System.EventHandler(this.frmShowLicenseServer_Shown);
            ResumeLayout(false);
        }

        #endregion
    }
}
