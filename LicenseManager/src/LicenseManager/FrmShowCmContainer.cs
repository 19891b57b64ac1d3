/*
 * Shows a read-only list of the CmContainer objects the caller passes in. The constructor builds
 * the controls and then adds one row per container, with a name, the server IP address and the
 * version. Rows whose container fails HasRequiredVersion are shown in italics. The single OK
 * button is both the accept and the cancel button, so the dialog always closes with
 * DialogResult.OK.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace LicenseManager
{
    public class FrmShowCmContainer : Form
    {
        /// <summary>
        /// Holds designer-created components; Dispose releases it when disposing is true.
        /// </summary>
        private IContainer components;
        private Button btnOk;
        private ListView lvAvailableCmContainer;
        private ColumnHeader chCmContainer;
        private ColumnHeader chServer;
        private ColumnHeader chVersion;

        public FrmShowCmContainer(global::License.WibuLicenseManager.CmContainer[] standardCmContainers)
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the list view it fills is created there.
            FillCmContainerList(standardCmContainers);
        }

        private void FillCmContainerList(global::License.WibuLicenseManager.CmContainer[] standardCmContainers)
        {
            foreach (global::License.WibuLicenseManager.CmContainer cmContainer in standardCmContainers)
            {
                // With a ContainerName the label reads "Name (ToString())", otherwise only
                // ToString(); Tag keeps the container object so a row can be mapped back to it.
                var item = new ListViewItem(cmContainer.ContainerName != null
                                                ? string.Format("{0} ({1})", cmContainer.ContainerName,
                                                                cmContainer.ToString())
                                                : cmContainer.ToString()) {ImageIndex = 0, Tag = cmContainer};
                item.SubItems.Add(cmContainer.Server.IpAddress);
                item.SubItems.Add(cmContainer.Version.ToString());
                if (!cmContainer.HasRequiredVersion())
                {
                    // The new font is built from the item's current font, so family and size stay
                    // the same and only the italic flag is added.
                    item.Font = new Font(item.Font, item.Font.Style | FontStyle.Italic);
                }
                lvAvailableCmContainer.Items.Add(item);
            }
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmShowCmContainer));
            btnOk = new System.Windows.Forms.Button();
            lvAvailableCmContainer = new System.Windows.Forms.ListView();
            chCmContainer = new System.Windows.Forms.ColumnHeader();
            chServer = new System.Windows.Forms.ColumnHeader();
            chVersion = new System.Windows.Forms.ColumnHeader();
            SuspendLayout();
            // 
            // btnOk
            // 
            btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(442, 324);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 21);
            btnOk.TabIndex = 1;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // lvAvailableCmContainer
            // 
            lvAvailableCmContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            lvAvailableCmContainer.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            chCmContainer,
            chServer,
            chVersion});
            lvAvailableCmContainer.FullRowSelect = true;
            lvAvailableCmContainer.HideSelection = false;
            lvAvailableCmContainer.Location = new System.Drawing.Point(12, 11);
            lvAvailableCmContainer.MultiSelect = false;
            lvAvailableCmContainer.Name = "lvAvailableCmContainer";
            lvAvailableCmContainer.Size = new System.Drawing.Size(505, 304);
            lvAvailableCmContainer.TabIndex = 0;
            lvAvailableCmContainer.UseCompatibleStateImageBehavior = false;
            lvAvailableCmContainer.View = System.Windows.Forms.View.Details;
            // 
            // chCmContainer
            // 
            chCmContainer.Text = "CmContainer";
            chCmContainer.Width = 250;
            // 
            // chServer
            // 
            chServer.Text = "サーバー";
            chServer.Width = 150;
            // 
            // chVersion
            // 
            chVersion.Text = "バージョン";
            chVersion.Width = 75;
            // 
            // FrmShowCmContainer
            // 
            AcceptButton = this.btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = this.btnOk;
            ClientSize = new System.Drawing.Size(529, 356);
            ControlBox = false;
            Controls.Add(btnOk);
            Controls.Add(lvAvailableCmContainer);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "FrmShowCmContainer";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "CmContainer";
            ResumeLayout(false);
        }

        #endregion
    }
}
