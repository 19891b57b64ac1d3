/*
 * Gathers the rows for the bulk activation or deactivation screens on a background worker while a
 * wait form is shown. The caller sets ActKbn, plus RegularLicense and AllActivate for activation,
 * then calls getDspData. DoWork reloads the local licenses into the shared LicenseStore and builds
 * either ActivateData or DeActivateData. The completion handler sets DialogResult OK and hides the
 * form, after which the caller reads the built list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using License;
using BridaNo.Classes;

namespace BridaNo
{

	/// <summary>
	/// 一括認証処理　前処理Wait画面
	/// </summary>
	public class frmDspLoading : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pctLoad;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.BackgroundWorker bkgDspWrk;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public frmDspLoading()
		{
			InitializeComponent();
			// Path.Combine: GDI+ under Mono opens the file natively, where MONO_IOMAP does not turn "\\" into "/".
			this.pctLoad.Image = Image.FromFile(System.IO.Path.Combine(Classes.RegInfo.getInsatllPath(), "res", "loading.gif"));
		}

		/// <summary>
		/// ライセンス区分
		/// </summary>
		public enum ACTIVATE_KBN : int
		{
			/// <summary>
			/// ActKbn defaults to 0, which matches neither value, so DoWork builds no list unless
			/// ActKbn is set first.
			/// </summary>
			ACTIVATE = 1,
			DEACTIVATE = 2
		}

		/// <summary>
		/// 非認証リストデータ取得
		/// </summary>
		public List<frmAllDeActivate.GridInfoData> DeActivateData { get; set; }

		/// <summary>
		/// 認証リストデータ取得
		/// </summary>
		public List<frmAllActivate.GridInfoData> ActivateData { get; set; }

		/// <summary>
		/// 処理区分
		/// </summary>
		public ACTIVATE_KBN ActKbn { get; set; }

		/// <summary>
		/// すべて認証するか
		/// </summary>
		public bool AllActivate { get; set; }

		/// <summary>
		/// 定額プランか
		/// </summary>
		public bool RegularLicense { get; set; }

		/// <summary>
		/// Runs on a worker thread. The store's license list is replaced with a fresh read before
		/// any rows are built.
		/// </summary>
		private void bkgDspWrk_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{

			//画面表示用データ取得
			LicenseStore lcstr = LicenseStore.GetInstanse();

			//ローカルライセンス取得
			lcstr.lstLicense = WibuWrapper.GetLicenseAll(WizardSetting.GetInstance().CmActFirmCd);

			//取得件数カウント
			int count = 0;

			//画面表示用に変換
			switch (this.ActKbn)
			{
				case ACTIVATE_KBN.ACTIVATE:

					List<frmAllActivate.GridInfoData> lstGridDataAct = new List<frmAllActivate.GridInfoData>();

					foreach (XmlClasses.AppsInfo appInfo in Classes.XmlDataStore.GetInstanse().all_data.Apps.Apps_Info)
					{
						// RegularLicense splits apps by ProductKbn: true keeps every app except
						// ProductKbn 2, and false keeps only ProductKbn 2.
						if (RegularLicense == true && appInfo.ProductKbn == 2)
						{
							continue;
						}
						else if (RegularLicense == false && appInfo.ProductKbn != 2)
						{
							continue;
						}

						// Only items with ActivateKbn 0 and a nonzero ActivateEnable become rows.
						// FeatureMap must be a decimal string that fits in UInt32, because it is
						// parsed here and below.
						foreach (XmlClasses.AppsItem item in appInfo.apps_detail.FindAll(obj => obj.ActivateKbn == 0 && obj.ActivateEnable != 0))
						{
							// Unless AllActivate is set, an item whose ProductCd and FeatureMap
							// match a local license is skipped. For example, an item with
							// FeatureMap "3" is skipped when a local license of the same product
							// has FeatureMap 3.
							if (lcstr.lstLicense.Count > 0 && !AllActivate && lcstr.lstLicense.Exists(obj => obj.ProductCd == item.ProductCd
								&& obj.FeatureMap == UInt32.Parse(item.FeatureMap)))
							{
								continue;
							}

							frmAllActivate.GridInfoData g = new frmAllActivate.GridInfoData();
							g.Activate = false;
							g.productKbn = item.ProductKbn2;
							g.MenuProductKbn = appInfo.ProductKbn;
							g.ItemIdentification = item.ItemIdentification;
							g.ProductCd = item.ProductCd;
							g.FeatureCd = UInt32.Parse(item.FeatureMap);
							g.Productname = item.ProductName;
							lstGridDataAct.Add(g);
							count += 1;
						}
					}

					this.ActivateData = lstGridDataAct;

					break;
				case ACTIVATE_KBN.DEACTIVATE:

					List<frmAllDeActivate.GridInfoData> lstGridDataDeact = new List<frmAllDeActivate.GridInfoData>();

					// Adds one unchecked row per local license, with the product kind taken from
					// getProductKbn.
					foreach (LicenseData l in lcstr.lstLicense)
					{
						int pkt = getProductKbn(l.ProductCd);

						frmAllDeActivate.GridInfoData g = new frmAllDeActivate.GridInfoData();

						g.DeActivate = false;
						g.productKbn = pkt;
						g.ECCUBEID = l.EccubeId;
						g.Productname = l.ProductName;
						g.ProductCd = l.ProductCd;
						g.FeatureCd = l.FeatureMap;
						g.ECCUBEID = l.EccubeId;
						g.Serial = l.Serial;
						g.Cmactid = l.CmActId;
						g.LimitDate = l.ExpiredDate;
						lstGridDataDeact.Add(g);
						count += 1;

					}

					this.DeActivateData = lstGridDataDeact;

					break;
			}
		}

		/// <summary>
		/// The lookup order decides the kind. A code found in VerInfoXml gives LS_INT even if
		/// VerInfoXmlP also holds it. A code found only in VerInfoXmlP gives LS, and any other code
		/// gives ESCON.
		/// </summary>
		private int getProductKbn(string productCd)
		{
			if (Classes.XmlDataStore.GetInstanse().VerInfoXml.selectItemByProductCd(productCd) != null)
			{
				return (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT;
			}
			else if (Classes.XmlDataStore.GetInstanse().VerInfoXmlP.selectItemByProductCd(productCd) != null)
			{
				return (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS;
			}
			else
			{
				return (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON;
			}
		}

		/// <summary>
		/// データ取得開始
		/// </summary>
		public void getDspData()
		{
			// RunWorkerAsync throws while the worker is still busy, so only one run can be in
			// progress at a time.
			this.bkgDspWrk.RunWorkerAsync();
		}

		private void bkgDspWrk_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Hide rather than Close, so the caller can still read ActivateData or DeActivateData.
			// The DialogResult ends ShowDialog; under Mono a modal form ended by Hide alone leaves its owner disabled.
			this.DialogResult = DialogResult.OK;
			this.Hide();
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
			this.pctLoad = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.bkgDspWrk = new System.ComponentModel.BackgroundWorker();
			((System.ComponentModel.ISupportInitialize)(this.pctLoad)).BeginInit();
			this.SuspendLayout();
			// 
			// pctLoad
			// 
			this.pctLoad.Location = new System.Drawing.Point(12, 12);
			this.pctLoad.Name = "pctLoad";
			this.pctLoad.Size = new System.Drawing.Size(28, 27);
			this.pctLoad.TabIndex = 2;
			this.pctLoad.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(46, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(327, 12);
			this.label1.TabIndex = 3;
			this.label1.Text = "画面を表示するための情報を収集しています。しばらくお待ちください。";
			// 
			// bkgDspWrk
			// 
			this.bkgDspWrk.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkgDspWrk_DoWork);
			this.bkgDspWrk.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkgDspWrk_RunWorkerCompleted);
			// 
			// frmDspLoading
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(392, 49);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pctLoad);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDspLoading";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.pctLoad)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
