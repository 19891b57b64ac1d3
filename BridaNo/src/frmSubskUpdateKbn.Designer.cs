namespace BridaNo
{
    partial class frmSubskUpdateKbn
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

        private void InitializeComponent()
        {
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.c1BtnSelect = new C1.Win.C1Input.C1Button();
            this.c1BtnAll = new C1.Win.C1Input.C1Button();
            this.lblSubsk = new System.Windows.Forms.Label();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnAll)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 153);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(590, 573);
            this.panel3.TabIndex = 10;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.c1BtnSelect);
            this.panel4.Controls.Add(this.c1BtnAll);
            this.panel4.Controls.Add(this.lblSubsk);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(590, 573);
            this.panel4.TabIndex = 11;
            // 
            // c1BtnSelect
            // 
            this.c1BtnSelect.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnSelect.FlatAppearance.BorderSize = 0;
            this.c1BtnSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnSelect.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnSelect.ForeColor = System.Drawing.Color.White;
            this.c1BtnSelect.Location = new System.Drawing.Point(316, 142);
            this.c1BtnSelect.Name = "c1BtnSelect";
            this.c1BtnSelect.Size = new System.Drawing.Size(184, 83);
            this.c1BtnSelect.TabIndex = 2;
            this.c1BtnSelect.Text = "選択して更新";
            this.c1BtnSelect.UseMnemonic = false;
            this.c1BtnSelect.UseVisualStyleBackColor = false;
            this.c1BtnSelect.Click += new System.EventHandler(this.c1BtnSelect_Click);
            // 
            // c1BtnAll
            // 
            this.c1BtnAll.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnAll.FlatAppearance.BorderSize = 0;
            this.c1BtnAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnAll.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnAll.ForeColor = System.Drawing.Color.White;
            this.c1BtnAll.Location = new System.Drawing.Point(66, 142);
            this.c1BtnAll.Name = "c1BtnAll";
            this.c1BtnAll.Size = new System.Drawing.Size(184, 83);
            this.c1BtnAll.TabIndex = 1;
            this.c1BtnAll.Text = "一括更新";
            this.c1BtnAll.UseMnemonic = false;
            this.c1BtnAll.UseVisualStyleBackColor = false;
            this.c1BtnAll.Click += new System.EventHandler(this.c1BtnAll_Click);
            // 
            // lblSubsk
            // 
            this.lblSubsk.AutoSize = true;
            this.lblSubsk.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblSubsk.Location = new System.Drawing.Point(39, 75);
            this.lblSubsk.Name = "lblSubsk";
            this.lblSubsk.Size = new System.Drawing.Size(502, 16);
            this.lblSubsk.TabIndex = 0;
            this.lblSubsk.Text = "お持ちの製品を一括更新するか、製品を選択して更新するかを選んでください。";
            // 
            // frmSubskUpdateKbn
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(590, 726);
            this.Controls.Add(this.panel3);
            this.Name = "frmSubskUpdateKbn";
            this.Text = "frmSubskUpdateKbn";
            this.Controls.SetChildIndex(this.panel3, 0);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnAll)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private C1.Win.C1Input.C1Button c1BtnSelect;
        private C1.Win.C1Input.C1Button c1BtnAll;
        private System.Windows.Forms.Label lblSubsk;
    }
}
