/*
 * Shows a small topmost dialog whose message depends on the activation kind, then runs an external
 * executable in the background and closes itself when that work ends. The constructor stores the
 * launch parameters and loads the spinner image. The form's Load event starts the
 * BackgroundWorker, and DoWork builds the command line from the stored fields. RunWorkerCompleted
 * then closes the form, so the dialog stays open exactly as long as the external runs take.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using License;
using BridaNo.Classes;

namespace BridaNo
{
    public class frmLoadingDialog : System.Windows.Forms.Form
    {
        #region init

        private String ProductCd;
        private String FeatureCd;
        private String Productkbn;
        private Boolean Dongle;
        private String ActivateKbn;
        private Boolean Rental;
        private Boolean RentalUpdate;
        private Boolean AllUninstall;
        private Boolean FltingMode;

        private IContainer components;
        private Label lblcomment;
        private PictureBox pctLoad;
        private BackgroundWorker bkgwkrActivate;

        // 起動パラメータ
        public frmLoadingDialog(String pCd, String fCd, String productkbn, Boolean dongle, String actKbn, Boolean rental = false,
           Boolean rentalUpdate = false, Boolean allUninstall = false, Boolean fltingMode = false)
        {
            this.InitializeComponent();
            this.ProductCd = pCd;
            this.FeatureCd = fCd;
            this.Productkbn = productkbn;
            this.Dongle = dongle;
            this.ActivateKbn = actKbn;
            // "1" selects the activation message; any other value selects the release message.
            lblcomment.Text = ActivateKbn == "1" ? "ライセンス認証中です。" : "ライセンス解除中です。";
            // Throws if the image file is missing, so the dialog cannot be created without it.
            // Path.Combine: GDI+ under Mono opens the file natively, where MONO_IOMAP does not turn "\\" into "/".
            pctLoad.Image = Image.FromFile(System.IO.Path.Combine(RegInfo.getInsatllPath(), "res", "loading.gif"));
            Rental = rental;
            RentalUpdate = rentalUpdate;
            AllUninstall = allUninstall;
            FltingMode = fltingMode;
        }

        // フォームロードイベント
        private void frmLoadingDialog_Load(object sender, EventArgs e)
        {
            // The worker starts on Load, so nothing runs unless the form is shown.
            bkgwkrActivate.RunWorkerAsync();
        }

        // BackgroundWorker DoWorkイベント
        // バックグラウンドでアクティベーション処理実行
        private void bkgwkrActivate_DoWork(object sender, DoWorkEventArgs e)
        {
            Process process = new Process();
            try
            {
                // When AllUninstall is set, the record list only decides how many times the
                // executable runs, and a null list means zero runs.
                List<LicenseData> listData = LicenseStore.GetInstanse().getLicenseData(ProductCd, FeatureCd);
                int loopCnt = listData != null ? listData.Count : 0;
                if (!AllUninstall)
                {
                    // Without AllUninstall there is always one run, even when no records exist.
                    loopCnt = 1;
                }

                // Each pass reuses the same Process object and identical arguments. For example,
                // three records with AllUninstall set give three sequential runs, each waiting for
                // the previous one to exit.
                for (int i = 0; i < loopCnt; i++)
                {

                    // アクティベーション処理
                    process.StartInfo.FileName = RegInfo.getInsatllPath() + @"WelvaVex.exe";
                    if (!Rental)
                    {
                        // This builds ten space-separated tokens. The two branches differ only in
                        // the eighth token, which is "0" here and "1" when Rental is set.
                        process.StartInfo.Arguments = ProductCd + " " + FeatureCd + " " + ActivateKbn + " " + (Dongle == true ? "1" : "0") + " " + Productkbn + " "
                         + (ApiSetting.TEST_MODE == true ? "1" : "0") + " 1 0 " + (FltingMode ? "1" : "0") + " 0";
                    }
                    else
                    {
                        process.StartInfo.Arguments = ProductCd + " " + FeatureCd + " " + ActivateKbn + " " + (Dongle == true ? "1" : "0") + " " + Productkbn + " "
                         + (ApiSetting.TEST_MODE == true ? "1" : "0") + " 1 1 " + (FltingMode ? "1" : "0") + " 0";
                    }

                    // "RunAs" asks the shell to start the executable elevated.
                    process.StartInfo.Verb = "RunAs";
                    process.Start();
                    process.WaitForExit();
                    process.Close();
                }
            }
            catch
            {
                // Every exception, including a refused elevation, is swallowed here. The worker
                // then completes normally and the dialog closes without reporting an error.
                if (process != null)
                {
                    process.Close();
                }
            }
        }

        // BackgroundWorker RunworkerCompletedイベント
        private void bkgwkrActivate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork returns, whether or not the runs succeeded.
            this.Close();
        }

        #endregion init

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
            this.lblcomment = new System.Windows.Forms.Label();
            this.pctLoad = new System.Windows.Forms.PictureBox();
            this.bkgwkrActivate = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.pctLoad)).BeginInit();
            this.SuspendLayout();
            // 
            // lblcomment
            // 
            this.lblcomment.AutoSize = true;
            this.lblcomment.Location = new System.Drawing.Point(46, 28);
            this.lblcomment.Name = "lblcomment";
            this.lblcomment.Size = new System.Drawing.Size(35, 12);
            this.lblcomment.TabIndex = 0;
            this.lblcomment.Text = "label1";
            // 
            // pctLoad
            // 
            this.pctLoad.Location = new System.Drawing.Point(12, 20);
            this.pctLoad.Name = "pctLoad";
            this.pctLoad.Size = new System.Drawing.Size(28, 27);
            this.pctLoad.TabIndex = 1;
            this.pctLoad.TabStop = false;
            // 
            // bkgwkrActivate
            // 
            this.bkgwkrActivate.WorkerReportsProgress = true;
            this.bkgwkrActivate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkgwkrActivate_DoWork);
            this.bkgwkrActivate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkgwkrActivate_RunWorkerCompleted);
            // 
            // frmLoadingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(180, 67);
            this.ControlBox = false;
            this.Controls.Add(this.pctLoad);
            this.Controls.Add(this.lblcomment);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmLoadingDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmLoadingDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pctLoad)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
