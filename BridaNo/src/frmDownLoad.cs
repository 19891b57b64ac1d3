/*
 * Downloads an installer file on a background worker while a small wait form is shown. The caller
 * calls StartDownLoad with the source address, the target file and a product code. StartDownLoad
 * stores these in fields, checks the session token and starts bkgwrkDown. DoWork then posts the
 * session token to the address, writes the response to the file and sets EndState to -1. When the
 * worker finishes, the completion handler disposes the web client and closes the form, after which
 * the caller can read EndState and ErrMes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Net;
using System.Collections.Specialized;
using License;
using System.IO;

namespace BridaNo
{
	/// <summary>
	/// ダウンロード画面
	/// </summary>
	public class frmDownLoad : System.Windows.Forms.Form
	{
		private WebClient downloadClient;
		private string _ErrMes;
		/// <summary>
		/// Read through EndState. It stays 0 until assigned; -1 marks a written file, and 1 marks
		/// an error whose message is in ErrMes.
		/// </summary>
		private int _EndState;
		private Uri _installerurl;
		private int _productKbn;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public frmDownLoad()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			_EndState = 0;
		}
		
		/// <summary>
		/// メッセージ
		/// </summary>
		public string ErrMes
		{
			get{return _ErrMes;}
		}

		/// <summary>
		/// 中断状態を取得します。
		/// </summary>
		public int EndState{
			get{return _EndState;}
		}

		/// <summary>
		/// ダウンロードを開始する
		/// </summary>
		/// <param name="u"></param>
		/// <param name="destfile"></param>
		/// <param name="productKbn"></param>
		public void StartDownLoad(Uri u ,string destfile,int productKbn){
			// These fields must be set before RunWorkerAsync, because DoWork reads them on the
			// worker thread.
			_downfile = destfile;
			_installerurl = u ;
			
			this.lblcomment.Text = "インストーラのダウンロード中です。しばらくお待ちください。";
			// Path.Combine: GDI+ under Mono opens the file natively, where MONO_IOMAP does not turn "\\" into "/".
			this.pctLoad.Image = Image.FromFile(Path.Combine(Classes.RegInfo.getInsatllPath(), "res", "loading.gif"));
			_productKbn = productKbn;

			// The token is checked for this product before any network work. On failure the user
			// is asked to log in again, and the thrown exception reaches the caller with the
			// worker never started.
			if(!BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0",_productKbn) )){
				MessageBox.Show("メニューランチャーをログアウトし、再度ログインしてください。","セッション切れ",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				throw new Exception();
			}
			
			//ダウンロード開始
			this.bkgwrkDown.RunWorkerAsync();
		}

		private void downloadClient_UploadProgressChanged(System.Object sender, System.Net.UploadProgressChangedEventArgs e)
		{
		}

		private void downloadClient_DownloadFileCompleted(System.Object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			
			//正常終了かどうか確認
			if(e.Error != null){
				// ErrMes is set only on this error path, so it stays null after a download that
				// DoWork completes.
				_ErrMes = e.Error.Message;
				_EndState = 1;
			}else if(e.Cancelled){
				_EndState = 0;
			}else{
				_EndState = -1;
			}

			this.Hide();
		}

		private void CancelBtn_Click(System.Object sender, System.EventArgs e)
		{
			// Cancellation is requested only once the client exists; before DoWork creates it, the
			// click does nothing.
			if (downloadClient != null) {
				downloadClient.CancelAsync ();
			}
		}

		/// <summary>
		/// ダウンロード文字列
		/// </summary>
		private string _downfile = "";

		#region コンポーネント変数
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pctLoad;
		private System.Windows.Forms.Label lblcomment;
		private System.ComponentModel.BackgroundWorker bkgwrkDown;
		#endregion

		#region 背景処理
		private void bkgwrkDown_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try{

				// The client is built once per form and reused. The security protocol,
				// credentials, encoding, header and proxy settings are applied only when it is
				// created, and SecurityProtocol changes the whole process, not just this client.
				if(this.downloadClient == null){
					//HTTPS接続
					System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls13;
					
					downloadClient = new WebClient();
					Internet.InternetManger im = Internet.InternetManger.GetInstance();

					if(ApiSetting.TEST_MODE){
						downloadClient.Credentials
							= new System.Net.NetworkCredential("<test-user>","<test-password>");
					}

					downloadClient.Encoding = UTF8Encoding.UTF8;
					downloadClient.Headers.Add("Content-Type",
						"application/x-www-form-urlencoded");
					// Proxy credentials are set only when the internet manager holds proxy
					// information; otherwise the client's proxy is left as it is.
					if(!im.IsEmptyProxyInfo()){
						downloadClient.Proxy.Credentials = im.getProxyCredential();
					}
				}

				BelratiaLoginSession session = null ;
				// ESCON products take their token from their own login session, and every other
				// product code uses the shared session.
				if(_productKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON){
					session = License.BelratiaLoginSession.GetInstanceForESCON() ;

				}else{
					session = License.BelratiaLoginSession.GetInstance();

				}


				NameValueCollection parameters = new NameValueCollection();
                parameters.Add("token", session.SecurityToken);

				// UploadValues posts the token as a form body and blocks until the whole response
				// is in memory. The response is then written in one piece, and FileMode.Create
				// replaces any file already at the path.
				byte[] response = this.downloadClient.UploadValues(this._installerurl, parameters);
				//ダウンロード
				using (var writer = new BinaryWriter(File.Open(_downfile, FileMode.Create)))
				{
					writer.Write(response);
				}
				_EndState = -1;


			}catch(WebException){
				MessageBox.Show("サブスクリプション契約をご確認ください。インストーラがダウンロードできませんでした。","ダウンロード失敗",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

		}

		private void bkgwrkDown_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Runs on the UI thread after DoWork returns. It releases the client created there,
			// then closes the form.
			this.downloadClient.Dispose();

			this.Close();
		}
		#endregion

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
			this.pctLoad = new System.Windows.Forms.PictureBox();
			this.lblcomment = new System.Windows.Forms.Label();
			this.bkgwrkDown = new System.ComponentModel.BackgroundWorker();
			((System.ComponentModel.ISupportInitialize)(this.pctLoad)).BeginInit();
			this.SuspendLayout();
			// 
			// pctLoad
			// 
			this.pctLoad.Location = new System.Drawing.Point(12, 12);
			this.pctLoad.Name = "pctLoad";
			this.pctLoad.Size = new System.Drawing.Size(29, 27);
			this.pctLoad.TabIndex = 3;
			this.pctLoad.TabStop = false;
			// 
			// lblcomment
			// 
			this.lblcomment.AutoSize = true;
			this.lblcomment.Location = new System.Drawing.Point(47, 19);
			this.lblcomment.Name = "lblcomment";
			this.lblcomment.Size = new System.Drawing.Size(268, 12);
			this.lblcomment.TabIndex = 2;
			this.lblcomment.Text = "インストーラのダウンロード中です。しばらくお待ちください。";
			// 
			// bkgwrkDown
			// 
			this.bkgwrkDown.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkgwrkDown_DoWork);
			this.bkgwrkDown.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkgwrkDown_RunWorkerCompleted);
			// 
			// frmDownLoad
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(317, 52);
			this.ControlBox = false;
			this.Controls.Add(this.pctLoad);
			this.Controls.Add(this.lblcomment);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDownLoad";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.pctLoad)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
