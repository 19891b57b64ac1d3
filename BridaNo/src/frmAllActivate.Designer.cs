namespace BridaNo
{
    partial class frmAllActivate
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAllActivate));
            this.fxgActivateList = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.lblExp = new System.Windows.Forms.Label();
            this.c1BtnClose = new C1.Win.C1Input.C1Button();
            this.c1BtnActivate = new C1.Win.C1Input.C1Button();
            this.grpBox_LcKbn = new System.Windows.Forms.GroupBox();
            this.rdbtn_Rental = new System.Windows.Forms.RadioButton();
            this.rdbtn_Regular = new System.Windows.Forms.RadioButton();
            this.btnSetChkAll = new System.Windows.Forms.Button();
            this.btnRemoveChk = new System.Windows.Forms.Button();
            this.lblExp1 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lnkLicenseSetting = new System.Windows.Forms.LinkLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblActExp = new System.Windows.Forms.Label();
            this.lblExp2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.fxgActivateList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnActivate)).BeginInit();
            this.grpBox_LcKbn.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // fxgActivateList
            // 
            this.fxgActivateList.AllowFiltering = true;
            this.fxgActivateList.ColumnInfo = resources.GetString("fxgActivateList.ColumnInfo");
            this.fxgActivateList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fxgActivateList.Location = new System.Drawing.Point(0, 155);
            this.fxgActivateList.Name = "fxgActivateList";
            this.fxgActivateList.Rows.DefaultSize = 18;
            this.fxgActivateList.Size = new System.Drawing.Size(576, 433);
            this.fxgActivateList.TabIndex = 0;
            // 
            // lblExp
            // 
            this.lblExp.AutoSize = true;
            this.lblExp.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblExp.Location = new System.Drawing.Point(12, 9);
            this.lblExp.Name = "lblExp";
            this.lblExp.Size = new System.Drawing.Size(94, 16);
            this.lblExp.TabIndex = 1;
            this.lblExp.Text = "まとめて認証";
            // 
            // c1BtnClose
            // 
            this.c1BtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.c1BtnClose.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnClose.ForeColor = System.Drawing.Color.White;
            this.c1BtnClose.Location = new System.Drawing.Point(293, 6);
            this.c1BtnClose.Name = "c1BtnClose";
            this.c1BtnClose.Size = new System.Drawing.Size(100, 36);
            this.c1BtnClose.TabIndex = 2;
            this.c1BtnClose.Text = "閉じる";
            this.c1BtnClose.UseVisualStyleBackColor = false;
            this.c1BtnClose.Click += new System.EventHandler(this.c1BtnClose_Click);
            // 
            // c1BtnActivate
            // 
            this.c1BtnActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.c1BtnActivate.BackColor = System.Drawing.Color.DarkBlue;
            this.c1BtnActivate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnActivate.ForeColor = System.Drawing.Color.White;
            this.c1BtnActivate.Location = new System.Drawing.Point(183, 6);
            this.c1BtnActivate.Name = "c1BtnActivate";
            this.c1BtnActivate.Size = new System.Drawing.Size(100, 36);
            this.c1BtnActivate.TabIndex = 3;
            this.c1BtnActivate.Text = "認証";
            this.c1BtnActivate.UseVisualStyleBackColor = false;
            this.c1BtnActivate.Click += new System.EventHandler(this.c1BtnActivate_Click);
            // 
            // grpBox_LcKbn
            // 
            this.grpBox_LcKbn.Controls.Add(this.rdbtn_Rental);
            this.grpBox_LcKbn.Controls.Add(this.rdbtn_Regular);
            this.grpBox_LcKbn.Location = new System.Drawing.Point(235, 92);
            this.grpBox_LcKbn.Name = "grpBox_LcKbn";
            this.grpBox_LcKbn.Size = new System.Drawing.Size(338, 42);
            this.grpBox_LcKbn.TabIndex = 5;
            this.grpBox_LcKbn.TabStop = false;
            this.grpBox_LcKbn.Text = "ライセンスの種類";
            this.grpBox_LcKbn.Visible = false;
            // 
            // rdbtn_Rental
            // 
            this.rdbtn_Rental.AutoSize = true;
            this.rdbtn_Rental.Location = new System.Drawing.Point(174, 13);
            this.rdbtn_Rental.Name = "rdbtn_Rental";
            this.rdbtn_Rental.Size = new System.Drawing.Size(113, 16);
            this.rdbtn_Rental.TabIndex = 1;
            this.rdbtn_Rental.Text = "期限付きライセンス";
            this.rdbtn_Rental.UseVisualStyleBackColor = true;
            // 
            // rdbtn_Regular
            // 
            this.rdbtn_Regular.AutoSize = true;
            this.rdbtn_Regular.Checked = true;
            this.rdbtn_Regular.Location = new System.Drawing.Point(20, 13);
            this.rdbtn_Regular.Name = "rdbtn_Regular";
            this.rdbtn_Regular.Size = new System.Drawing.Size(92, 16);
            this.rdbtn_Regular.TabIndex = 0;
            this.rdbtn_Regular.TabStop = true;
            this.rdbtn_Regular.Text = "通常ライセンス";
            this.rdbtn_Regular.UseVisualStyleBackColor = true;
            this.rdbtn_Regular.CheckedChanged += new System.EventHandler(this.rdbtn_Regular_CheckedChanged);
            // 
            // btnSetChkAll
            // 
            this.btnSetChkAll.Location = new System.Drawing.Point(22, 123);
            this.btnSetChkAll.Name = "btnSetChkAll";
            this.btnSetChkAll.Size = new System.Drawing.Size(100, 23);
            this.btnSetChkAll.TabIndex = 6;
            this.btnSetChkAll.Text = "全選択";
            this.btnSetChkAll.UseVisualStyleBackColor = true;
            this.btnSetChkAll.Click += new System.EventHandler(this.btnSetChkAll_Click);
            // 
            // btnRemoveChk
            // 
            this.btnRemoveChk.Location = new System.Drawing.Point(133, 123);
            this.btnRemoveChk.Name = "btnRemoveChk";
            this.btnRemoveChk.Size = new System.Drawing.Size(100, 23);
            this.btnRemoveChk.TabIndex = 7;
            this.btnRemoveChk.Text = "全選択解除";
            this.btnRemoveChk.UseVisualStyleBackColor = true;
            this.btnRemoveChk.Click += new System.EventHandler(this.btnRemoveChk_Click);
            // 
            // lblExp1
            // 
            this.lblExp1.AutoSize = true;
            this.lblExp1.Location = new System.Drawing.Point(23, 36);
            this.lblExp1.Name = "lblExp1";
            this.lblExp1.Size = new System.Drawing.Size(335, 12);
            this.lblExp1.TabIndex = 8;
            this.lblExp1.Text = "「認証済み製品のライセンス認証を可能にする」が有効になっています。";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 12);
            this.label1.TabIndex = 9;
            // 
            // lnkLicenseSetting
            // 
            this.lnkLicenseSetting.AutoSize = true;
            this.lnkLicenseSetting.Location = new System.Drawing.Point(23, 72);
            this.lnkLicenseSetting.Name = "lnkLicenseSetting";
            this.lnkLicenseSetting.Size = new System.Drawing.Size(261, 12);
            this.lnkLicenseSetting.TabIndex = 10;
            this.lnkLicenseSetting.TabStop = true;
            this.lnkLicenseSetting.Text = "「認証済み製品のライセンス認証を可能にする」を変更";
            this.lnkLicenseSetting.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLicenseSetting_LinkClicked);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblActExp);
            this.panel1.Controls.Add(this.lblExp2);
            this.panel1.Controls.Add(this.lblExp1);
            this.panel1.Controls.Add(this.lnkLicenseSetting);
            this.panel1.Controls.Add(this.btnRemoveChk);
            this.panel1.Controls.Add(this.lblExp);
            this.panel1.Controls.Add(this.btnSetChkAll);
            this.panel1.Controls.Add(this.grpBox_LcKbn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(576, 155);
            this.panel1.TabIndex = 11;
            // 
            // lblActExp
            // 
            this.lblActExp.AutoSize = true;
            this.lblActExp.Location = new System.Drawing.Point(23, 105);
            this.lblActExp.Name = "lblActExp";
            this.lblActExp.Size = new System.Drawing.Size(421, 12);
            this.lblActExp.TabIndex = 12;
            this.lblActExp.Text = "まとめて認証は通常ライセンスのみ対応のため、有期ライセンスは個別に認証してください。";
            // 
            // lblExp2
            // 
            this.lblExp2.AutoSize = true;
            this.lblExp2.Location = new System.Drawing.Point(23, 51);
            this.lblExp2.Name = "lblExp2";
            this.lblExp2.Size = new System.Drawing.Size(252, 12);
            this.lblExp2.TabIndex = 11;
            this.lblExp2.Text = "そのため各製品はライセンスがあるだけ認証されます。";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.c1BtnClose);
            this.panel2.Controls.Add(this.c1BtnActivate);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 588);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(576, 50);
            this.panel2.TabIndex = 12;
            // 
            // frmAllActivate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(576, 638);
            this.Controls.Add(this.fxgActivateList);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimumSize = new System.Drawing.Size(592, 677);
            this.Name = "frmAllActivate";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "まとめて認証";
            this.Load += new System.EventHandler(this.frmAllActivate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.fxgActivateList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnActivate)).EndInit();
            this.grpBox_LcKbn.ResumeLayout(false);
            this.grpBox_LcKbn.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid fxgActivateList;
        private System.Windows.Forms.Label lblExp;
        private C1.Win.C1Input.C1Button c1BtnClose;
        private C1.Win.C1Input.C1Button c1BtnActivate;
        private System.Windows.Forms.GroupBox grpBox_LcKbn;
        private System.Windows.Forms.RadioButton rdbtn_Rental;
        private System.Windows.Forms.RadioButton rdbtn_Regular;
        private System.Windows.Forms.Button btnSetChkAll;
        private System.Windows.Forms.Button btnRemoveChk;
        private System.Windows.Forms.Label lblExp1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel lnkLicenseSetting;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblExp2;
        private System.Windows.Forms.Label lblActExp;
    }
}
