namespace BridaNo
{
    partial class frmSubskProduct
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
            this.c1BtnPrime = new C1.Win.C1Input.C1Button();
            this.c1BtnExceed = new C1.Win.C1Input.C1Button();
            this.lblSubsk = new System.Windows.Forms.Label();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnPrime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnExceed)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.c1BtnPrime);
            this.panel3.Controls.Add(this.c1BtnExceed);
            this.panel3.Controls.Add(this.lblSubsk);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 153);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(590, 573);
            this.panel3.TabIndex = 10;
            // 
            // c1BtnPrime
            // 
            this.c1BtnPrime.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnPrime.FlatAppearance.BorderSize = 0;
            this.c1BtnPrime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnPrime.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnPrime.ForeColor = System.Drawing.Color.White;
            this.c1BtnPrime.Location = new System.Drawing.Point(291, 142);
            this.c1BtnPrime.Name = "c1BtnPrime";
            this.c1BtnPrime.Size = new System.Drawing.Size(184, 83);
            this.c1BtnPrime.TabIndex = 2;
            this.c1BtnPrime.Text = "プライム";
            this.c1BtnPrime.UseMnemonic = false;
            this.c1BtnPrime.UseVisualStyleBackColor = false;
            this.c1BtnPrime.Click += new System.EventHandler(this.c1BtnPrime_Click);
            // 
            // c1BtnExceed
            // 
            this.c1BtnExceed.BackColor = System.Drawing.Color.RoyalBlue;
            this.c1BtnExceed.FlatAppearance.BorderSize = 0;
            this.c1BtnExceed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.c1BtnExceed.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.c1BtnExceed.ForeColor = System.Drawing.Color.White;
            this.c1BtnExceed.Location = new System.Drawing.Point(62, 142);
            this.c1BtnExceed.Name = "c1BtnExceed";
            this.c1BtnExceed.Size = new System.Drawing.Size(184, 83);
            this.c1BtnExceed.TabIndex = 1;
            this.c1BtnExceed.Text = "エクシード";
            this.c1BtnExceed.UseMnemonic = false;
            this.c1BtnExceed.UseVisualStyleBackColor = false;
            this.c1BtnExceed.Click += new System.EventHandler(this.c1BtnExceed_Click);
            // 
            // lblSubsk
            // 
            this.lblSubsk.AutoSize = true;
            this.lblSubsk.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblSubsk.Location = new System.Drawing.Point(68, 81);
            this.lblSubsk.Name = "lblSubsk";
            this.lblSubsk.Size = new System.Drawing.Size(407, 16);
            this.lblSubsk.TabIndex = 0;
            this.lblSubsk.Text = "サブスクリプションを更新する製品のカテゴリーを選択してください。";
            // 
            // frmSubskProduct
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(590, 726);
            this.Controls.Add(this.panel3);
            this.Name = "frmSubskProduct";
            this.Text = "frmSubsk";
            this.Controls.SetChildIndex(this.panel3, 0);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnPrime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1BtnExceed)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel3;
        private C1.Win.C1Input.C1Button c1BtnPrime;
        private C1.Win.C1Input.C1Button c1BtnExceed;
        private System.Windows.Forms.Label lblSubsk;
    }
}
