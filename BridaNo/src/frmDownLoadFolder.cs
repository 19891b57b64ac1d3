/*
 * Lets the user choose the folder that downloads go to and saves it. The constructor fills the
 * text box through SetFolder from the saved FolderInfo, or from the temporary folder when nothing
 * is saved. The browse button replaces the text with the picked folder, and OK stores the text as
 * a new FolderInfo before hiding the form with DialogResult OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace BridaNo
{
	/// <summary>
	/// ダウンロード画面
	/// </summary>
	public class frmDownLoadFolder : Form
	{
		#region コンポーネント変数
		private System.ComponentModel.IContainer components;
		private Label label1;
		private TextBox txtDLfolderPass;
		private C1Button c1Button1;
		private C1Button c1BtnOK;
		private C1Button c1BtnCancel;

		#endregion

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public frmDownLoadFolder()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			this.InitializeComponent();
			this.SetFolder();
		}
		
		/// <summary>
		/// フォルダ設定
		/// </summary>
		public void SetFolder()
		{
			FolderInfo folderInfo = BridaNo.Classes.Serializer.DeSerialize<FolderInfo>("FolderInfo");
			string dLpath = "";
			if (folderInfo != null)
			{
				dLpath = folderInfo.DownLoadPath;
			}
			// The text box takes priority over the saved path, and the temporary folder is used
			// only when both are empty. For example, with an empty box and a saved path D:\dl, the
			// box shows D:\dl; with both empty, it shows the result of Path.GetTempPath.
			if ((string.IsNullOrEmpty(this.txtDLfolderPass.Text) && string.IsNullOrEmpty(dLpath)))
			{
					this.txtDLfolderPass.Text = Path.GetTempPath();
			}
			else
			{
					this.txtDLfolderPass.Text = string.IsNullOrEmpty(this.txtDLfolderPass.Text) ? dLpath : this.txtDLfolderPass.Text;
			}
		
		}

		private void c1BtnCancel_Click(object sender, System.EventArgs e)
		{
			// The DialogResult ends ShowDialog; under Mono a modal form ended by Hide alone leaves its owner disabled.
			this.DialogResult = DialogResult.Cancel;
			this.Hide();
		}

		private void c1BtnOK_Click(object sender, System.EventArgs e)
		{
			// The text is saved as typed, with no check that the folder exists.
			Classes.Serializer.serialize(new FolderInfo(this.txtDLfolderPass.Text), false);
			this.DialogResult = DialogResult.OK;
			this.Hide();
		}

		private void c1Button1_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.Description = "フォルダを指定してください。";
			fbd.RootFolder = Environment.SpecialFolder.MyComputer;
			fbd.SelectedPath = "C:\\";
			fbd.ShowNewFolderButton = true;
			
			// If the dialog is cancelled, the text box keeps its current path.
			if (fbd.ShowDialog(this) == DialogResult.OK)
			{
				this.txtDLfolderPass.Text = fbd.SelectedPath;
			}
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtDLfolderPass = new System.Windows.Forms.TextBox();
			this.c1Button1 = new C1.Win.C1Input.C1Button();
			this.c1BtnOK = new C1.Win.C1Input.C1Button();
			this.c1BtnCancel = new C1.Win.C1Input.C1Button();
			((System.ComponentModel.ISupportInitialize)(this.c1Button1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnOK)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnCancel)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(28, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(189, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "ダウンロード先フォルダの設定";
			// 
			// txtDLfolderPass
			// 
			this.txtDLfolderPass.Location = new System.Drawing.Point(24, 73);
			this.txtDLfolderPass.Name = "txtDLfolderPass";
			this.txtDLfolderPass.Size = new System.Drawing.Size(309, 19);
			this.txtDLfolderPass.TabIndex = 1;
			// 
			// c1Button1
			// 
			this.c1Button1.BackColor = System.Drawing.Color.RoyalBlue;
			this.c1Button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.c1Button1.ForeColor = System.Drawing.Color.White;
			this.c1Button1.Location = new System.Drawing.Point(348, 72);
			this.c1Button1.Name = "c1Button1";
			this.c1Button1.Size = new System.Drawing.Size(91, 21);
			this.c1Button1.TabIndex = 2;
			this.c1Button1.Text = "フォルダの参照";
			this.c1Button1.UseVisualStyleBackColor = false;
			this.c1Button1.Click += new System.EventHandler(this.c1Button1_Click);
			// 
			// c1BtnOK
			// 
			this.c1BtnOK.BackColor = System.Drawing.Color.DarkBlue;
			this.c1BtnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.c1BtnOK.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.c1BtnOK.ForeColor = System.Drawing.Color.White;
			this.c1BtnOK.Location = new System.Drawing.Point(195, 127);
			this.c1BtnOK.Name = "c1BtnOK";
			this.c1BtnOK.Size = new System.Drawing.Size(118, 40);
			this.c1BtnOK.TabIndex = 3;
			this.c1BtnOK.Text = "OK";
			this.c1BtnOK.UseVisualStyleBackColor = false;
			this.c1BtnOK.Click += new System.EventHandler(this.c1BtnOK_Click);
			// 
			// c1BtnCancel
			// 
			this.c1BtnCancel.BackColor = System.Drawing.Color.DarkBlue;
			this.c1BtnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.c1BtnCancel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.c1BtnCancel.ForeColor = System.Drawing.Color.White;
			this.c1BtnCancel.Location = new System.Drawing.Point(338, 127);
			this.c1BtnCancel.Name = "c1BtnCancel";
			this.c1BtnCancel.Size = new System.Drawing.Size(118, 40);
			this.c1BtnCancel.TabIndex = 4;
			this.c1BtnCancel.Text = "キャンセル";
			this.c1BtnCancel.UseVisualStyleBackColor = false;
			this.c1BtnCancel.Click += new System.EventHandler(this.c1BtnCancel_Click);
			// 
			// frmDownLoadFolder
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(474, 180);
			this.ControlBox = false;
			this.Controls.Add(this.c1BtnCancel);
			this.Controls.Add(this.c1BtnOK);
			this.Controls.Add(this.c1Button1);
			this.Controls.Add(this.txtDLfolderPass);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDownLoadFolder";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.c1Button1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnOK)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1BtnCancel)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}

	/// <summary>
	/// フォルダー情報
	/// </summary>
	[Serializable()]
	public class FolderInfo
	{
		/// <summary>
		/// ダウンロードパス
		/// </summary>
		public string DownLoadPath { get; set; }

		/// <summary>
		/// フォルダー情報
		/// </summary>
		/// <param name="path"></param>
		public FolderInfo(string path)
		{
			// The path is stored unchanged; SetFolder treats null or empty as no saved path.
			DownLoadPath = path;
		}
	}
}
