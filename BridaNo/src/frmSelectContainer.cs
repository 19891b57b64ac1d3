/*
 * Asks whether to activate or release authentication for PC or USB protect, records the choice in
 * one flag, and closes. Callers call SetText before showing the form and read bPC, bUSB or bCancel
 * after it closes. The USB button starts hidden.
 */
using System;
using System.Windows.Forms;

namespace BridaNo
{
	public class frmSelectContainer : System.Windows.Forms.Form
	{
		#region プロパティ
		private bool _bPC = false;
		private bool _bUSB = false;
		/// <summary>
		/// Each click handler sets exactly one flag and then closes. If the form closes any other
		/// way, all three flags stay false.
		/// </summary>
		private bool _bCancel = false;
		public bool bPC { get { return _bPC; } }
		public bool bUSB { get { return _bUSB; } }
		public bool bCancel { get { return _bCancel; } }
		#endregion

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblQ;
		private C1.Win.C1Input.C1Button c1BtnPC;
		private C1.Win.C1Input.C1Button c1BtnUSB;
		private System.Windows.Forms.LinkLabel lnkCancel;

		public frmSelectContainer()
		{
			InitializeComponent();
		}

		private void c1BtnPC_Click(object sender, EventArgs e)
		{
			_bPC = true;
			this.Close();
		}

		private void c1BtnUSB_Click(object sender, EventArgs e)
		{
			_bUSB = true;
			this.Close();
		}

		private void lnkCancel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			_bCancel = true;
			this.Close();
		}

		/// <summary>
		/// True gives the activate wording. False gives the release wording, which matches the
		/// designer defaults.
		/// </summary>
		public void SetText(bool Activate)
		{
			string question="";
			string cancelText = "";

			if(Activate)
			{
				question = "どちらの認証を行いますか？";
				cancelText = "認証しない";
			}
			else
			{
				question = "どちらの認証を解除しますか？";
				cancelText = "解除しない";
			}

			lblQ.Text = question;
			lnkCancel.Text = cancelText;

		}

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
			this.lblQ = new System.Windows.Forms.Label();
			this.c1BtnPC = new C1.Win.C1Input.C1Button();
			this.c1BtnUSB = new C1.Win.C1Input.C1Button();
			this.lnkCancel = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnPC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnUSB)).BeginInit();
			this.SuspendLayout();
			// 
			// lblQ
			// 
			this.lblQ.AutoSize = true;
			this.lblQ.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lblQ.Location = new System.Drawing.Point(65, 9);
			this.lblQ.Name = "lblQ";
			this.lblQ.Size = new System.Drawing.Size(199, 16);
			this.lblQ.TabIndex = 2;
			this.lblQ.Text = "どちらの認証を解除しますか？";
			// 
			// c1BtnPC
			// 
			this.c1BtnPC.BackColor = System.Drawing.Color.RoyalBlue;
			this.c1BtnPC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.c1BtnPC.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.c1BtnPC.ForeColor = System.Drawing.Color.White;
			this.c1BtnPC.Location = new System.Drawing.Point(36, 38);
			this.c1BtnPC.Name = "c1BtnPC";
			this.c1BtnPC.Size = new System.Drawing.Size(108, 38);
			this.c1BtnPC.TabIndex = 0;
			this.c1BtnPC.Text = "PC";
			this.c1BtnPC.UseVisualStyleBackColor = false;
			this.c1BtnPC.Click += new System.EventHandler(this.c1BtnPC_Click);
			// 
			// c1BtnUSB
			// 
			this.c1BtnUSB.BackColor = System.Drawing.Color.RoyalBlue;
			this.c1BtnUSB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.c1BtnUSB.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.c1BtnUSB.ForeColor = System.Drawing.Color.White;
			this.c1BtnUSB.Location = new System.Drawing.Point(180, 38);
			this.c1BtnUSB.Name = "c1BtnUSB";
			this.c1BtnUSB.Size = new System.Drawing.Size(108, 38);
			this.c1BtnUSB.TabIndex = 1;
			this.c1BtnUSB.Text = "USBプロテクト";
			this.c1BtnUSB.UseVisualStyleBackColor = false;
			this.c1BtnUSB.Visible = false;
			this.c1BtnUSB.Click += new System.EventHandler(this.c1BtnUSB_Click);
			// 
			// lnkCancel
			// 
			this.lnkCancel.AutoSize = true;
			this.lnkCancel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lnkCancel.Location = new System.Drawing.Point(209, 100);
			this.lnkCancel.Name = "lnkCancel";
			this.lnkCancel.Size = new System.Drawing.Size(79, 16);
			this.lnkCancel.TabIndex = 3;
			this.lnkCancel.TabStop = true;
			this.lnkCancel.Text = "解除しない";
			this.lnkCancel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCancel_LinkClicked);
			// 
			// frmSelectContainer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(314, 125);
			this.ControlBox = false;
			this.Controls.Add(this.lnkCancel);
			this.Controls.Add(this.lblQ);
			this.Controls.Add(this.c1BtnUSB);
			this.Controls.Add(this.c1BtnPC);
			this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmSelectContainer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.c1BtnPC)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnUSB)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
