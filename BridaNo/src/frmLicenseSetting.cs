/*
 * Shows and saves one license option, a checkbox stored as LicenseKbn in the saved LicenseSetting.
 * The constructor does not load the saved value, so the caller runs SetSetting before showing the
 * form. OK writes the value back, and Cancel hides the form without saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1Input;

using BridaNo.Classes;
using System.Runtime.CompilerServices;
using License;
using BridaNo.XmlClasses;
using System.Security.Cryptography;

namespace BridaNo
{
	/// <summary>
	/// ライセンス設定
	/// </summary>
	public class frmLicenseSetting : Form
	{
		private System.ComponentModel.IContainer components;
		private Label lblLicenseSetting;
		private CheckBox chkNetworkMode;
		private Label lblExplain;
		private C1Button c1BtnCancel;
		private C1Button c1BtnOK;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public frmLicenseSetting()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			this.InitializeComponent();
		}

		private void c1BtnCancel_Click(object sender, System.EventArgs e)
		{
			// Hides without saving. The checkbox keeps its state until SetSetting runs again.
			// The DialogResult ends ShowDialog; under Mono a modal form ended by Hide alone leaves its owner disabled.
			this.DialogResult = DialogResult.Cancel;
			this.Hide();
		}

		private void c1BtnOK_Click(object sender, System.EventArgs e)
		{
			// Stored as LicenseKbn 1 when checked, 0 otherwise, keeping the advert settings saved in
			// the same file.
			LicenseSetting setting = Classes.Serializer.DeSerialize<LicenseSetting>("LicenseSetting") ?? new LicenseSetting(0);
			setting.LicenseKbn = chkNetworkMode.Checked ? 1 : 0;
			Classes.Serializer.serialize(setting, false);
			this.DialogResult = DialogResult.OK;
			this.Hide();
		}

		/// <summary>
		/// 設定内容の設定
		/// </summary>
		public void SetSetting()
		{
			// Reads the setting under the same name that OK loads before saving.
			LicenseSetting setting = BridaNo.Classes.Serializer.DeSerialize<LicenseSetting>("LicenseSetting");
			var ischecked = false;
			if (setting != null)
			{
				// Only LicenseKbn 1 checks the box; 0, any other value, or no saved setting leaves
				// it unchecked.
				if (setting.LicenseKbn == 1)
				{
					ischecked = true;
				}
				else
				{
					ischecked = false;
				}
			}
			chkNetworkMode.Checked = ischecked;
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.lblLicenseSetting = new System.Windows.Forms.Label();
			this.chkNetworkMode = new System.Windows.Forms.CheckBox();
			this.lblExplain = new System.Windows.Forms.Label();
			this.c1BtnCancel = new C1.Win.C1Input.C1Button();
			this.c1BtnOK = new C1.Win.C1Input.C1Button();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnOK)).BeginInit();
			this.SuspendLayout();
			// 
			// lblLicenseSetting
			// 
			this.lblLicenseSetting.AutoSize = true;
			this.lblLicenseSetting.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lblLicenseSetting.Location = new System.Drawing.Point(12, 9);
			this.lblLicenseSetting.Name = "lblLicenseSetting";
			this.lblLicenseSetting.Size = new System.Drawing.Size(100, 16);
			this.lblLicenseSetting.TabIndex = 0;
			this.lblLicenseSetting.Text = "ライセンス設定";
			// 
			// chkNetworkMode
			// 
			this.chkNetworkMode.AutoSize = true;
			this.chkNetworkMode.Location = new System.Drawing.Point(15, 43);
			this.chkNetworkMode.Name = "chkNetworkMode";
			this.chkNetworkMode.Size = new System.Drawing.Size(235, 16);
			this.chkNetworkMode.TabIndex = 1;
			this.chkNetworkMode.Text = "認証済み製品のライセンス認証を可能にする";
			this.chkNetworkMode.UseVisualStyleBackColor = true;
			// 
			// lblExplain
			// 
			this.lblExplain.AutoSize = true;
			this.lblExplain.Location = new System.Drawing.Point(15, 75);
			this.lblExplain.Name = "lblExplain";
			this.lblExplain.Size = new System.Drawing.Size(311, 24);
			this.lblExplain.TabIndex = 2;
			this.lblExplain.Text = "チェックすると認証済みの製品でもライセンスの認証が可能になり、\r\nライセンス追加が可能になります。（フローティング利用時に有効）";
			// 
			// c1BtnCancel
			// 
			this.c1BtnCancel.BackColor = System.Drawing.Color.DarkBlue;
			this.c1BtnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.c1BtnCancel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.c1BtnCancel.ForeColor = System.Drawing.Color.White;
			this.c1BtnCancel.Location = new System.Drawing.Point(169, 117);
			this.c1BtnCancel.Name = "c1BtnCancel";
			this.c1BtnCancel.Size = new System.Drawing.Size(118, 40);
			this.c1BtnCancel.TabIndex = 6;
			this.c1BtnCancel.Text = "キャンセル";
			this.c1BtnCancel.UseVisualStyleBackColor = false;
			this.c1BtnCancel.Click += new System.EventHandler(this.c1BtnCancel_Click);
			// 
			// c1BtnOK
			// 
			this.c1BtnOK.BackColor = System.Drawing.Color.DarkBlue;
			this.c1BtnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.c1BtnOK.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.c1BtnOK.ForeColor = System.Drawing.Color.White;
			this.c1BtnOK.Location = new System.Drawing.Point(45, 117);
			this.c1BtnOK.Name = "c1BtnOK";
			this.c1BtnOK.Size = new System.Drawing.Size(118, 40);
			this.c1BtnOK.TabIndex = 5;
			this.c1BtnOK.Text = "OK";
			this.c1BtnOK.UseVisualStyleBackColor = false;
			this.c1BtnOK.Click += new System.EventHandler(this.c1BtnOK_Click);
			// 
			// frmLicenseSetting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(328, 169);
			this.ControlBox = false;
			this.Controls.Add(this.c1BtnCancel);
			this.Controls.Add(this.c1BtnOK);
			this.Controls.Add(this.lblExplain);
			this.Controls.Add(this.chkNetworkMode);
			this.Controls.Add(this.lblLicenseSetting);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLicenseSetting";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.c1BtnCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnOK)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}

}
