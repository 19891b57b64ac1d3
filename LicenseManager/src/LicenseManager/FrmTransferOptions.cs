/*
 * Lets the user pick a transfer target and, for borrow transfers, a borrow duration in a
 * configurable time unit. The constructor fills the container list, enables the borrow fields only
 * for CM_TRANSFER_BORROW_CONTAINER, and ApplyTimeUnit writes the unit labels, the default time and
 * the converted maximum. Every edit, list selection, radio click or file choice calls
 * ValidateInput, which enables OK only when both the borrow time and the chosen target are valid.
 * After OK the caller reads GetBorrowSeconds, GetChosenCmContainer and GetContextFile. Only one of
 * the last two returns a real value, depending on which radio button is checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LicenseManager
{
    /// <summary>
    /// Summary description for FrmTransferOptions.
    /// </summary>
    public class FrmTransferOptions : Form
    {
        /// <summary>
        /// Maximum borrow time in seconds; it is assigned only for borrow transfers and stays 0
        /// otherwise.
        /// </summary>
        private readonly uint _maxBorrowSeconds;
        /// <summary>
        /// Unit for both borrow text boxes; it is assigned only for borrow transfers and keeps the
        /// enum's default value otherwise.
        /// </summary>
        private readonly TimeUnit _timeUnit;
        private readonly CodeMeter.CmLtTransferOptions.eTransferType _transferType;
        private System.ComponentModel.IContainer components;
        private Label lblBorrowTime;
        private TextBox edtBorrowTime;
        private Button btnOk;
        private Button btnCancel;
        private TextBox edtMaxBorrowTime;
        private Label lblMaxBorrowTime;
        private ListView lvAvailableCmContainer;
        private ColumnHeader chCmContainer;
        private ColumnHeader chServer;
        private RadioButton rbLocalContainer;
        private RadioButton rbRemoteContainer;
        private TextBox edtContextFile;
        private Button btnSelectContext;
        private OpenFileDialog dlgFileOpen;

        #region form event handling

        public FrmTransferOptions(global::License.WibuLicenseManager.CmContainer[] cmContainers,
                                  uint borrowSeconds,
                                  TimeUnit timeUnit,
                                  CodeMeter.CmLtTransferOptions.eTransferType transferType)
        {
            InitializeComponent();

            _transferType = transferType;

            // Disables the borrow controls first so that non-borrow transfers leave them greyed
            // out; the borrow branch below turns them back on.
            EnableBorrowOptions(false);

            if (transferType == CodeMeter.CmLtTransferOptions.eTransferType.CM_TRANSFER_BORROW_CONTAINER)
            {
                _maxBorrowSeconds = borrowSeconds;
                _timeUnit = timeUnit;
                // This text is overwritten by ApplyTimeUnit, which shows the maximum converted
                // into the chosen unit.
                edtMaxBorrowTime.Text = _maxBorrowSeconds.ToString();
                EnableBorrowOptions(true);
            }
            // Runs for every transfer type and replaces the designer default "3600" in the borrow
            // box; that text change already fires ValidateInput once.
            ApplyTimeUnit();

            foreach (global::License.WibuLicenseManager.CmContainer cmContainer in cmContainers)
            {
                string containerName = cmContainer.ContainerName != null
                                           ? string.Format("{0} ({1})", cmContainer.ContainerName, cmContainer)
                                           : cmContainer.ToString();

                if (cmContainer.CreateAutomatically)
                {
                    // Containers that will be created automatically get a label built from
                    // createNewCmContainer and their CmActId instead of their name.
                    containerName = string.Format(CommonStrings.createNewCmContainer, cmContainer.CmActId);
                }

                ListViewItem newItem = new ListViewItem(containerName) {ImageIndex = 0, Tag = cmContainer};
                newItem.SubItems.Add(cmContainer.Server.IpAddress);
                lvAvailableCmContainer.Items.Add(newItem);
            }
            // The first row is preselected so that, with the local radio checked by default,
            // ValidateInput sees a selection and OK can start enabled.
            if (lvAvailableCmContainer.Items.Count > 0)
            {
                lvAvailableCmContainer.Items[0].Focused = true;
                lvAvailableCmContainer.Items[0].Selected = true;
            }
            // Sets the initial enabled state of OK and of the local and remote controls.
            ValidateInput();
        }

        #endregion
        #region Windows Form Designer Generated Code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTransferOptions));
            lblBorrowTime = new System.Windows.Forms.Label();
            edtBorrowTime = new System.Windows.Forms.TextBox();
            btnOk = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            edtMaxBorrowTime = new System.Windows.Forms.TextBox();
            lblMaxBorrowTime = new System.Windows.Forms.Label();
            lvAvailableCmContainer = new System.Windows.Forms.ListView();
            chCmContainer = new System.Windows.Forms.ColumnHeader();
            chServer = new System.Windows.Forms.ColumnHeader();
            rbLocalContainer = new System.Windows.Forms.RadioButton();
            rbRemoteContainer = new System.Windows.Forms.RadioButton();
            edtContextFile = new System.Windows.Forms.TextBox();
            btnSelectContext = new System.Windows.Forms.Button();
            dlgFileOpen = new System.Windows.Forms.OpenFileDialog();
            SuspendLayout();
            // 
            // lblBorrowTime
            // 
            lblBorrowTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            lblBorrowTime.AutoSize = true;
            lblBorrowTime.Location = new System.Drawing.Point(12, 262);
            lblBorrowTime.Name = "lblBorrowTime";
            lblBorrowTime.Size = new System.Drawing.Size(154, 13);
            lblBorrowTime.TabIndex = 2;
            lblBorrowTime.Text = "Choose Borrow Time (seconds)";
            // 
            // edtBorrowTime
            // 
            edtBorrowTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            edtBorrowTime.Location = new System.Drawing.Point(12, 278);
            edtBorrowTime.Name = "edtBorrowTime";
            edtBorrowTime.Size = new System.Drawing.Size(176, 20);
            edtBorrowTime.TabIndex = 1;
            edtBorrowTime.Text = "3600";
            edtBorrowTime.TextChanged += new System.EventHandler(this.EdtBorrowTime_TextChanged);
            // 
            // btnOk
            // 
            btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(305, 318);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 3;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(386, 318);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // edtMaxBorrowTime
            // 
            edtMaxBorrowTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            edtMaxBorrowTime.Location = new System.Drawing.Point(196, 278);
            edtMaxBorrowTime.Name = "edtMaxBorrowTime";
            edtMaxBorrowTime.ReadOnly = true;
            edtMaxBorrowTime.Size = new System.Drawing.Size(176, 20);
            edtMaxBorrowTime.TabIndex = 2;
            // 
            // lblMaxBorrowTime
            // 
            lblMaxBorrowTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            lblMaxBorrowTime.AutoSize = true;
            lblMaxBorrowTime.Location = new System.Drawing.Point(193, 262);
            lblMaxBorrowTime.Name = "lblMaxBorrowTime";
            lblMaxBorrowTime.Size = new System.Drawing.Size(162, 13);
            lblMaxBorrowTime.TabIndex = 7;
            lblMaxBorrowTime.Text = "Maximum Borrow Time (seconds)";
            // 
            // lvAvailableCmContainer
            // 
            lvAvailableCmContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            lvAvailableCmContainer.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            chCmContainer,
            chServer});
            lvAvailableCmContainer.FullRowSelect = true;
            lvAvailableCmContainer.HideSelection = false;
            lvAvailableCmContainer.Location = new System.Drawing.Point(32, 35);
            lvAvailableCmContainer.MultiSelect = false;
            lvAvailableCmContainer.Name = "lvAvailableCmContainer";
            lvAvailableCmContainer.Size = new System.Drawing.Size(429, 149);
            lvAvailableCmContainer.TabIndex = 0;
            lvAvailableCmContainer.UseCompatibleStateImageBehavior = false;
            lvAvailableCmContainer.View = System.Windows.Forms.View.Details;
            lvAvailableCmContainer.SelectedIndexChanged += new System.EventHandler(this.LvAvailableCmContainer_SelectedIndexChanged);
            // 
            // chCmContainer
            // 
            chCmContainer.Text = "CmContainer";
            chCmContainer.Width = 250;
            // 
            // chServer
            // 
            chServer.Text = "Server";
            chServer.Width = 150;
            // 
            // rbLocalContainer
            // 
            rbLocalContainer.AutoSize = true;
            rbLocalContainer.Checked = true;
            rbLocalContainer.Location = new System.Drawing.Point(12, 12);
            rbLocalContainer.Name = "rbLocalContainer";
            rbLocalContainer.Size = new System.Drawing.Size(193, 17);
            rbLocalContainer.TabIndex = 8;
            rbLocalContainer.TabStop = true;
            rbLocalContainer.Text = "Use locally connected CmContainer";
            rbLocalContainer.UseVisualStyleBackColor = true;
            rbLocalContainer.Click += new System.EventHandler(this.RbContainer_Click);
            // 
            // rbRemoteContainer
            // 
            rbRemoteContainer.AutoSize = true;
            rbRemoteContainer.Location = new System.Drawing.Point(12, 201);
            rbRemoteContainer.Name = "rbRemoteContainer";
            rbRemoteContainer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            rbRemoteContainer.Size = new System.Drawing.Size(192, 17);
            rbRemoteContainer.TabIndex = 9;
            rbRemoteContainer.Text = "Use context of remote CmContainer";
            rbRemoteContainer.UseVisualStyleBackColor = true;
            rbRemoteContainer.Click += new System.EventHandler(this.RbContainer_Click);
            // 
            // edtContextFile
            // 
            edtContextFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            edtContextFile.Location = new System.Drawing.Point(32, 224);
            edtContextFile.Name = "edtContextFile";
            edtContextFile.Size = new System.Drawing.Size(340, 20);
            edtContextFile.TabIndex = 10;
            // 
            // btnSelectContext
            // 
            btnSelectContext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnSelectContext.Location = new System.Drawing.Point(378, 222);
            btnSelectContext.Name = "btnSelectContext";
            btnSelectContext.Size = new System.Drawing.Size(83, 23);
            btnSelectContext.TabIndex = 11;
            btnSelectContext.Text = "Choose...";
            btnSelectContext.UseVisualStyleBackColor = true;
            btnSelectContext.Click += new System.EventHandler(this.BtnSelectContext_Click);
            // 
            // dlgFileOpen
            // 
            dlgFileOpen.Filter = "Wibu Remote Context File (*.WibuCmRaU)|*.WibuCmRaC";
            // 
            // FrmTransferOptions
            // 
            AcceptButton = this.btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = this.btnCancel;
            ClientSize = new System.Drawing.Size(473, 356);
            ControlBox = false;
            Controls.Add(btnSelectContext);
            Controls.Add(edtContextFile);
            Controls.Add(rbRemoteContainer);
            Controls.Add(rbLocalContainer);
            Controls.Add(lvAvailableCmContainer);
            Controls.Add(lblMaxBorrowTime);
            Controls.Add(edtMaxBorrowTime);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(edtBorrowTime);
            Controls.Add(lblBorrowTime);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "FrmTransferOptions";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Choose Transfer Options";
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        #region Public functions

        /// <summary>
        /// Parses the entered value in the current unit and scales it to seconds; for example, 2 in
        /// Hour gives 7200. Convert.ToUInt32 throws on empty or non-numeric text.
        /// </summary>
        public uint GetBorrowSeconds()
        {
            return TimeUnitToSeconds(Convert.ToUInt32(edtBorrowTime.Text));
        }

        public global::License.WibuLicenseManager.CmContainer GetChosenCmContainer()
        {
            // Returns null when the remote radio is checked; the caller should then use
            // GetContextFile.
            if (rbLocalContainer.Checked == false)
            {
                return null;
            }
            // Reads the Tag of the first selected row; ValidateInput keeps OK disabled in local
            // mode until a row is selected.
            return (global::License.WibuLicenseManager.CmContainer) lvAvailableCmContainer.SelectedItems[0].Tag;
        }

        public string GetContextFile()
        {
            if (rbRemoteContainer.Checked == false)
            {
                // Returns an empty string in local mode, so a non-empty result means a remote
                // context file was chosen.
                return string.Empty;
            }
            return edtContextFile.Text;
        }

        #endregion
        #region Private functions

        /// <summary>
        /// Recomputes the whole enabled state from the current controls. OK requires a valid borrow
        /// time and a valid target, and only the controls that belong to the checked radio button
        /// stay enabled.
        /// </summary>
        private void ValidateInput()
        {
            var bBorrowTimeOk = false;
            switch (_transferType)
            {
                case CodeMeter.CmLtTransferOptions.eTransferType.CM_TRANSFER_LICENSE:
                    {
                        // License transfers have no borrow time, so this part always passes.
                        bBorrowTimeOk = true;
                    }
                    break;
                case CodeMeter.CmLtTransferOptions.eTransferType.CM_TRANSFER_BORROW_CONTAINER:
                    {
                        try
                        {
                            // Empty, negative or non-numeric text makes Convert throw, and the
                            // catch below turns that into invalid.
                            uint uiBorrowTime = Convert.ToUInt32(edtBorrowTime.Text);
                            uint uiMaxBorrowTime = Convert.ToUInt32(edtMaxBorrowTime.Text);
                            // The borrow time must lie between 1 and the shown maximum, both in
                            // the same unit; for example, with a maximum of 30, 0 and 31 are
                            // rejected and 30 is accepted.
                            bBorrowTimeOk = ((uiBorrowTime > 0) && (uiBorrowTime <= uiMaxBorrowTime));
                        }
                        catch (Exception)
                        {
                            bBorrowTimeOk = false;
                        }
                    }
                    break;
            }
            bool bChosenContainerOk;
            if (rbLocalContainer.Checked)
            {
                bChosenContainerOk = (lvAvailableCmContainer.SelectedItems.Count > 0);
            }
            else
            {
                // In remote mode the path must be non-empty and must name an existing file.
                bChosenContainerOk = ((edtContextFile.Text.Length > 0) && System.IO.File.Exists(edtContextFile.Text));
            }
            lvAvailableCmContainer.Enabled = rbLocalContainer.Checked;
            edtContextFile.Enabled = rbRemoteContainer.Checked;
            btnSelectContext.Enabled = rbRemoteContainer.Checked;
            btnOk.Enabled = bBorrowTimeOk && bChosenContainerOk;
        }

        /// <summary>
        /// Switches the two borrow text boxes and their labels on or off together.
        /// </summary>
        private void EnableBorrowOptions(bool enabled)
        {
            edtBorrowTime.Enabled = enabled;
            edtMaxBorrowTime.Enabled = enabled;
            lblBorrowTime.Enabled = enabled;
            lblMaxBorrowTime.Enabled = enabled;
        }

        /// <summary>
        /// Sets the unit word and a default borrow time for the unit: 30 days, 1 hour, 60 minutes
        /// or 3600 seconds. An unknown unit leaves both the unit word and the borrow text empty.
        /// </summary>
        private void ApplyTimeUnit()
        {
            string sUnit = "";
            string sDefaultTime = "";
            switch (_timeUnit)
            {
                case TimeUnit.Day:
                    sUnit = "days";
                    sDefaultTime = "30";
                    break;
                case TimeUnit.Hour:
                    sUnit = "hours";
                    sDefaultTime = "1";
                    break;
                case TimeUnit.Minute:
                    sUnit = "minutes";
                    sDefaultTime = "60";
                    break;
                case TimeUnit.Second:
                    sUnit = "seconds";
                    sDefaultTime = "3600";
                    break;
            }
            lblBorrowTime.Text = "Choose Borrow Time (" + sUnit + ")";
            edtBorrowTime.Text = sDefaultTime;
            lblMaxBorrowTime.Text = "Maximum Borrow Time (" + sUnit + ")";
            // The maximum is converted with integer division; for example, 90000 seconds in Day
            // shows 1.
            edtMaxBorrowTime.Text = string.Format("{0}", SecondsToTimeUnit(_maxBorrowSeconds));
        }

        /// <summary>
        /// Converts by truncating integer division, so partial units are dropped; an unknown unit
        /// yields 0.
        /// </summary>
        private uint SecondsToTimeUnit(uint seconds)
        {
            switch (_timeUnit)
            {
                case TimeUnit.Day:
                    {
                        return (seconds/(60*60*24));
                    }
                case TimeUnit.Hour:
                    {
                        return (seconds/(60*60));
                    }
                case TimeUnit.Minute:
                    {
                        return (seconds/60);
                    }
                case TimeUnit.Second:
                    {
                        return (seconds);
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Converts back by multiplying, so a round trip can lose time: 90000 seconds shows as 1
        /// day and returns as 86400.
        /// </summary>
        private uint TimeUnitToSeconds(uint timeUnitValue)
        {
            switch (_timeUnit)
            {
                case TimeUnit.Day:
                    {
                        return (timeUnitValue*60*60*24);
                    }
                case TimeUnit.Hour:
                    {
                        return (timeUnitValue*60*60);
                    }
                case TimeUnit.Minute:
                    {
                        return (timeUnitValue*60);
                    }
                case TimeUnit.Second:
                    {
                        return (timeUnitValue);
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        #endregion
        #region Control events

        /// <summary>
        /// Each keystroke in the borrow box re-checks whether OK may be enabled.
        /// </summary>
        private void EdtBorrowTime_TextChanged(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void LvAvailableCmContainer_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void RbContainer_Click(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void BtnSelectContext_Click(object sender, EventArgs e)
        {
            // The path changes only when the dialog ends with OK; validation runs either way so
            // the OK state matches the field.
            if (dlgFileOpen.ShowDialog() == DialogResult.OK)
            {
                edtContextFile.Text = dlgFileOpen.FileName;
            }
            ValidateInput();
        }

        #endregion
    }
}
