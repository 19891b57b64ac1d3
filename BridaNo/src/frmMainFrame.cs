/*
 * Runs a tray-resident launcher window that hosts several template forms as child controls and
 * decides at startup whether to show the login form or the application list. loadForm builds the
 * forms, links each one to all the others, checks saved tokens and loads local data after a
 * successful check. An hourly timer calls checkUpate, which can show a tray balloon, while
 * OpenMainFrame runs when the tray icon or menu is used or a WM_COPYDATA open message arrives. The
 * bUpDia flag links these paths: it is set by OpenMainFrame and by the timer, and AutoUpDate
 * launches VerCheck.exe only while it is true, then clears it.
 */
using System;
using System.Windows.Forms;
using BridaNo.Classes;
using LicenseManager;
using BridaNo.XmlClasses;
using AspUpChkNet2.XmlClasses;
using System.Reflection;
using System.Text;
using License;
using Internet;
using System.Net;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;

namespace BridaNo
{
    public partial class frmMainFrame : Form
    {
        private Button btn1;
        private static System.Timers.Timer timer;
        /// <summary>
        /// Base check interval in milliseconds: 1000 * 60 * 60 = 3,600,000, which is one hour.
        /// AutoUpDate sets the timer to this value or to five times it.
        /// </summary>
        private double UpDiaSpan = 1000 * 60 * 60;
        /// <summary>
        /// Kept in a field so that each rerun of loadForm reuses this same application-list form,
        /// while the other template forms are created again.
        /// </summary>
        private frmApps apps = new frmApps();
        /// <summary>
        /// Set by OpenMainFrame and by the timer handler, and cleared by AutoUpDate after
        /// VerCheck.exe has run. AutoUpDate does nothing while it is false.
        /// </summary>
        private bool bUpDia = false;

        public frmMainFrame()
        {
            // InitializeComponent must run first, because loadForm and the tray handlers use
            // notifyIcon1 and add controls to the form.
            this.InitializeComponent();
            License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(License.WizardSetting.GetInstance().CmActFirmCd);

            loadForm();
        }

        private void frmMainFrame_Load(object sender, EventArgs e)
        {
        }

        public string GetAppPath2()
        {
            // CodeBase is a file URI, so a '#' in the install path is parsed as a fragment.
            System.Uri uri = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);

            return System.IO.Path.GetDirectoryName(uri.LocalPath + Uri.UnescapeDataString(uri.Fragment));
        }

        private void loadForm()
        {
            try
            {
                StartTimer();

                // Removes the template forms from any earlier run, so that reruns from
                // OpenMainFrame while logged out do not stack duplicate child forms.
                Controls.Clear();

                frmSubskProduct fSubPM = new frmSubskProduct();
                frmSubskUpdateKbn fSubUp = new frmSubskUpdateKbn();
                frmSubskList fSubLst = new frmSubskList();
                frmNewbuy fNewbuy = new frmNewbuy();
                frmLogin fLogin = new frmLogin();
                frmDownLoadFolder fDLFolder = new frmDownLoadFolder();
                frmLicenseSetting fLSetting = new frmLicenseSetting();
                frmAbout fAbout = new frmAbout();

                // Every template gets references to every form, including itself, so any form can
                // switch to any other. The download-folder, license-setting and about forms are
                // only passed as references here and are not added to Controls.
                setButtonTemp(apps, apps, fSubPM, fNewbuy, fLogin, fDLFolder, fSubUp, fSubLst, fLSetting, fAbout);

                setButtonTemp(fSubPM, apps, fSubPM, fNewbuy, fLogin, fDLFolder, fSubUp, fSubLst, fLSetting, fAbout);

                setButtonTemp(fSubUp, apps, fSubPM, fNewbuy, fLogin, fDLFolder, fSubUp, fSubLst, fLSetting, fAbout);

                setButtonTemp(fSubLst, apps, fSubPM, fNewbuy, fLogin, fDLFolder, fSubUp, fSubLst, fLSetting, fAbout);

                setButtonTemp(fNewbuy, apps, fSubPM, fNewbuy, fLogin, fDLFolder, fSubUp, fSubLst, fLSetting, fAbout);

                setButtonTemp(fLogin, apps, fSubPM, fNewbuy, fLogin, fDLFolder, fSubUp, fSubLst, fLSetting, fAbout);

                setTempfrmview(apps);

                setTempfrmview(fSubPM);

                setTempfrmview(fSubUp);

                setTempfrmview(fSubLst);

                setTempfrmview(fNewbuy);

                setTempfrmview(fLogin);

                BelratiaEcCubeApi api = BelratiaEcCubeApi.GetEcCubeApi();

                fLogin.SetVisibleButton(false);

                //自動ログイン
                InternetManger internetManger = InternetManger.GetInstance();
                // Reset before the checks, so an offline start or a failed token check leaves the
                // state logged out and OpenMainFrame will call loadForm again.
                ApiSetting.LOGIN_STATE = false;
                if (internetManger.IsInterNetConnection == false)
                {
                    // Offline: the login form fills the window and loading stops, without a token
                    // check or local data.
                    fLogin.Size = this.Size;
                    fLogin.Show();

                    return;
                }

                bool ischek = false;

                ischek = api.chkToken(new License.BelratiaApiRequest.checkTokenParam("1", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT));
                // The non-short-circuit | makes both token checks run. Login succeeds if either
                // product's token is valid, for example false from the first and true from the
                // second gives true.
                ischek = api.chkToken(new License.BelratiaApiRequest.checkTokenParam("1", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)) | ischek;
                if (ischek == false)
                {
                    fLogin.Size = this.Size;
                    fLogin.Show();
                }
                else
                {
                    ApiSetting.LOGIN_STATE = true;
                }

                //初期表示ログイン処理ないならローカルから取得する 
                if (ApiSetting.LOGIN_STATE)
                {
                    Classes.XmlDataStore xmlDataStore = Classes.XmlDataStore.GetInstanse();
                    xmlDataStore.loadData();
                    xmlDataStore.loadVerInfodata();

                    // Local XML data and version info must be loaded before the application list
                    // is shown.
                    apps.setLoginNm(0);
                    apps.Show();
                }
            }
            catch (Exception err)
            {
                // Every failure during loading is only logged, so the window can stay empty when
                // an exception occurs.
                LicenseManager.LogManager.Write("loadForm:"+ err.Message, "");
            }
        }

        private void notifyIcon1_BalloonTipClicked(object sender, EventArgs e)
        {
            AutoUpDate();
        }

        private void setButtonTemp(frmTemplate pfrmTemp,
                                   frmTemplate pfrmApps,
                                   frmTemplate pfrmsubsk,
                                   frmTemplate pfrmNewbuy,
                                   frmTemplate pfrmLogin,
                                   frmDownLoadFolder pfrmDLFolder,
                                   frmTemplate pfrmSubUp,
                                   frmTemplate pfrmSubLst,
                                   frmLicenseSetting pfrmLSetting,
                                   frmAbout pfrmAbout)
        {
            // Anchoring on all four sides makes each child form resize with the main window.
            pfrmTemp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            pfrmTemp.MainFrame = this;
            pfrmTemp.Apps = pfrmApps;
            pfrmTemp.SubskProduct = pfrmsubsk;
            pfrmTemp.SubskUpdateKbn = pfrmSubUp;
            pfrmTemp.SubskList = pfrmSubLst;
            pfrmTemp.Newbuy = pfrmNewbuy;
            pfrmTemp.Login = pfrmLogin;
            pfrmTemp.DLFolder = pfrmDLFolder;
            pfrmTemp.LSetting = pfrmLSetting;
            pfrmTemp.fAbout = pfrmAbout;
        }

        private void setTempfrmview(frmTemplate tempfrm)
        {
            // A Form can be added to another control's Controls only when it is not top-level, so
            // this must come before Controls.Add.
            tempfrm.TopLevel = false;
            // Path.Combine: GDI+ under Mono opens the file natively, where MONO_IOMAP does not turn "\\" into "/".
            tempfrm.Logo_path = System.IO.Path.Combine(GetAppPath2(), "res", "logo.png");
            // Logo_path must be set before setLogoImage, which loads the logo from that path.
            tempfrm.setLogoImage();
            Controls.Add(tempfrm);
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            byte[] buffer = new byte[8192];
            Stream stream = null;

            try
            {
                // Connectivity probe: a HEAD request to a public site. A WebException here is
                // handled by the outer catch as a network failure.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
                HttpWebRequest webreq = (HttpWebRequest)WebRequest.Create("https://www.google.com/");
                // 180000 ms gives each probe up to three minutes. This runs on the UI thread, so
                // the window stays blocked while a probe waits.
                webreq.Timeout = 180000;
                webreq.Method = "HEAD";
                stream = ((HttpWebResponse)webreq.GetResponse()).GetResponseStream();
                stream.Read(buffer, 0, buffer.Length);
                if (stream != null)
                {
                    stream.Close();
                }

                try
                {
                    //サーバーチェック
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
                    // Second probe, sent only after the first succeeds. Its WebException is caught
                    // by the inner catch and reported as a server failure.
                    HttpWebRequest webReq2 = (HttpWebRequest)WebRequest.Create("https://www.vendor.example/");
                    webReq2.Timeout = 180000;
                    webReq2.Method = "HEAD";
                    stream = ((HttpWebResponse)webReq2.GetResponse()).GetResponseStream();
                    stream.Read(buffer, 0, buffer.Length);
                }
                catch (WebException ex)
                {
                    StringBuilder sbMsg = new StringBuilder();
                    sbMsg.Append("Event:notifyIcon1_DoubleClick ");
                    sbMsg.Append("status(サーバー):");
                    sbMsg.Append(ex.Status.ToString() + " ");
                    sbMsg.Append("message：");
                    sbMsg.Append(ex.Message);
                    LogManager.Write(sbMsg.ToString(), "");

                    using (Form messageForm = new Form())
                    {
                        // An owner form that stays on top keeps the error box above other windows,
                        // even though the main window may be hidden.
                        messageForm.TopMost = true;
                        MessageBox.Show(messageForm, "弊社サーバーへの接続が確認できません。" + Environment.NewLine +
                                                                 "製品はスタートメニューから直接起動してください。", "サンプルシステム\u3000アクティベーションウィザード",
                                                                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // Returning from inside the inner catch still runs the outer finally, which
                    // closes any stream left open.
                    return;
                }
            }
            catch (WebException ex)
            {
                StringBuilder sbMsg = new StringBuilder();
                sbMsg.Append("Event:notifyIcon1_DoubleClick ");
                sbMsg.Append("status(ネットワーク):");
                sbMsg.Append(ex.Status.ToString() + " ");
                sbMsg.Append("message：");
                sbMsg.Append(ex.Message);
                LogManager.Write(sbMsg.ToString(), "");

                using (Form messageForm = new Form())
                {
                    messageForm.TopMost = true;
                    MessageBox.Show(messageForm, "インターネットへの接続が確認できません。" + Environment.NewLine +
                                                                                  "製品はスタートメニューから直接起動してください。", "サンプルシステム\u3000アクティベーションウィザード",
                                                                                  MessageBoxButtons.OK, MessageBoxIcon.Error);


                }

                // Only a WebException is caught here. Any other exception leaves the handler after
                // the finally block has run.
                return;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            try
            {
                // Reached only when both probes succeed.
                OpenMainFrame();
            }
            catch (Exception err)
            {
                LogManager.Write("notifyIcon1_DoubleClick:" + err.Message, "");
            }

        }

        private void 開くToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenMainFrame();
        }

        private void 閉じるToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tray icon is hidden and disposed before exiting. Application.Exit then raises
            // FormClosing with ApplicationExitCall, which is not cancelled.
            this.notifyIcon1.Visible = false;
            this.notifyIcon1.Dispose();
            Application.Exit();
        }

        private void frmMainFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ユーザーがフォームを閉じるのか判定
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // A user close only hides the window, so the application keeps running behind the
                // tray icon. Any other close reason leaves Cancel at its default and lets the
                // window close.
                e.Cancel = true;
                this.Visible = false;
            }
            else if (e.CloseReason == CloseReason.ApplicationExitCall)
            {
                e.Cancel = false;
            }
            else if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                e.Cancel = false;
            }
        }

        private void AutoUpDate()
        {
            string menuVer;
            string licSrlNo = "999";
            string testMode;
            string parentAppCd = "BridaNo";


            if (ApiSetting.TEST_MODE)
            {
                testMode = ApiSetting.modeKbn.ML_TESTMODE.ToString();
            }
            else
            {
                testMode = ApiSetting.modeKbn.ML_NOT_TESTMODE.ToString();
            }

            string startupPath = GetActivationWizardPath();
            menuVer = getMenulauncherVer();
            // GetActivationWizardPath ends the path with a backslash, so plain concatenation gives
            // a valid file path. An empty path skips the launch below.
            string verCheckPath = startupPath + "VerCheck.exe";

            if (startupPath != "" && bUpDia)
            {
                Process p = new Process();
                //実行するファイル名
                p.StartInfo.FileName = verCheckPath;
                //コマンドライン引数
                p.StartInfo.Arguments = licSrlNo + " " + menuVer + " " + parentAppCd + " " + startupPath + " "+ testMode;
                //起動
                p.Start();
                // Blocks until VerCheck.exe exits, so its exit code can set the next check
                // interval.
                p.WaitForExit();
                int exitCode = p.ExitCode;
                p.Close();

                if (exitCode == 0)
                {
                    // Exit code 0 means the next timer check comes after 5 × 3,600,000 ms, which
                    // is five hours. Any other code keeps it at one hour.
                    timer.Interval = UpDiaSpan * 5;
                }
                else
                {
                    timer.Interval = UpDiaSpan;
                }

                // Cleared so that later calls do nothing until OpenMainFrame or the timer sets the
                // flag again.
                bUpDia = false;
            }
        }

        private static string GetActivationWizardPath()
        {
            string dynamicPath = @"SOFTWARE\株式会社 綜合システム\アクティベーションウィザード\InstallPath";
            string startupPath = "";
            // The key is opened read-only. The install path is stored as the key's default
            // (unnamed) value.
            RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(dynamicPath, false);
            //InstallPathが無かったとき用
            try
            {
                if (rKey != null)
                {
                    // If the default value is absent, GetValue returns null and ToString throws.
                    // The catch then closes the key and returns the empty path.
                    startupPath = rKey.GetValue("").ToString() + @"\";
                    rKey.Close();
                }
            }
            catch (Exception)
            {
                if (rKey != null)
                {
                    rKey.Close();
                }

                return startupPath;
            }

            return startupPath;
        }

        public static string GetTestCommand()
        {
            string testMode = "";
            try
            {
                string[] cmds = Environment.GetCommandLineArgs();
                // Exactly one command-line argument after the executable path is taken as the
                // test-mode name. Any other count falls back to the non-test-mode name.
                if (cmds.Length == 2)
                {
                    testMode = cmds[1];
                }
                else
                {
                    testMode = ApiSetting.modeKbn.ML_NOT_TESTMODE.ToString();
                }
            }
            catch (Exception)
            {
                testMode = ApiSetting.modeKbn.ML_NOT_TESTMODE.ToString();

            }

            return testMode;
        }

        private void OpenMainFrame()
        {
            // Setting the flag before AutoUpDate means every open runs a version check, as long as
            // the install path is found.
            bUpDia = true;
            AutoUpDate();

            //初期表示ログイン処理ないならローカルから取得する 
            if (ApiSetting.LOGIN_STATE == false)
            {
                // While logged out, the forms and the token check are rebuilt, which may show the
                // login form again.
                loadForm();
            }

            this.Visible = true;

            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;

            //ライセンス取得
            License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(License.WizardSetting.GetInstance().CmActFirmCd);

            this.Activate();

            apps.loadInfoEX();
            apps.loadInfoPM();
            apps.loadInfoES();

            if (ApiSetting.LOGIN_STATE)
            {
                // The application list is loaded only when logged in, while the three loadInfo
                // calls always run.
                apps.loadApps();
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Another process asks this window to open by sending WM_COPYDATA with a payload equal
            // to OPEN_MSG. Every message, handled or not, still goes to base.WndProc.
            if (m.Msg == win32api.WM_COPYDATA)
            {
                win32api.COPYDATASTRUCT cds;
                cds = new win32api.COPYDATASTRUCT();
                Type t = cds.GetType();
                cds = (win32api.COPYDATASTRUCT)(m.GetLParam(t));
                if (cds.lpData == win32api.OPEN_MSG)
                {
                    OpenMainFrame();
                }
            }
            base.WndProc(ref m);
        }

        private void StartTimer()
        {
            // loadForm runs again on each open while logged out; the timer is started only once.
            if (timer != null)
            {
                return;
            }
            // SynchronizingObject runs the Elapsed handler on the UI thread: under Mono a tray
            // balloon shown from a thread-pool thread never appears.
            timer = new System.Timers.Timer(UpDiaSpan);
            timer.SynchronizingObject = this;
            timer.Elapsed += (s, e) =>
            {
                // The update check is skipped while the executable whose version
                // getMenulauncherVer reads is running.
                if (Process.GetProcessesByName("WelvaVex").Length == 0)
                {
                    bUpDia = true;
                    checkUpate();
                }
            };

            // The first Elapsed event fires after one interval, one hour. AutoUpDate may later
            // change the interval.
            timer.Enabled = true;
        }

        private void checkUpate()
        {
            Classes.XmlDataStore xmlDataStore = Classes.XmlDataStore.GetInstanse();
            // Server version info must be loaded before checkMenuLaucherUpdate compares it with
            // the local version.
            xmlDataStore.loadVerInfodataPM();

            string svrVer;
            bool bUpMsg, bMstMsg, bUpFileMsg;
            if (xmlDataStore.checkMenuLaucherUpdate(getMenulauncherVer(), out svrVer, out bUpMsg, out bMstMsg, out bUpFileMsg))
            {
                int nLocalVerMajor = 0;
                string[] sVerInfo = getMenulauncherVer().Split('.');
                // The local major number selects the message set. For example, version 3.1.20
                // gives 3, which matches the major_data entry whose Major parses to 3 under app
                // code 999.
                nLocalVerMajor = int.Parse(sVerInfo[0]);
                major_data obj = xmlDataStore.VerInfoXmlP.selectItemByAppCd("999", "1").magor_item.Find(
                     delegate (major_data item)
                     {
                         return int.Parse(item.Major) == nLocalVerMajor;
                     });

                notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
                // Only an update message makes the balloon clickable into AutoUpDate. The timer
                // has already set bUpDia, so that click can launch VerCheck.exe.
                if (bUpMsg)
                {
                    notifyIcon1.BalloonTipTitle = obj.MsgTitle;
                    notifyIcon1.BalloonTipText = svrVer + obj.MsgTextUp;

                    // A new handler is added each time an update balloon is shown, so after n such
                    // balloons one click calls notifyIcon1_BalloonTipClicked, and thus AutoUpDate, n times.
                    notifyIcon1.BalloonTipClicked += new System.EventHandler(this.notifyIcon1_BalloonTipClicked);

                    
                }
                else if (bMstMsg)
                {
                    notifyIcon1.BalloonTipTitle = obj.MsgTitle;
                    notifyIcon1.BalloonTipText = svrVer + obj.MsgTextMst;

                }
                else if (bUpFileMsg)
                {
                    notifyIcon1.BalloonTipTitle = obj.MsgTitle;
                    notifyIcon1.BalloonTipText = svrVer + obj.MsgTextMst;

                }
                // The balloon is shown only when checkMenuLaucherUpdate returns true. The 500 is a
                // timeout in milliseconds.
                notifyIcon1.ShowBalloonTip(500);

            }
        }

        private string getMenulauncherVer()
        {
            System.Diagnostics.FileVersionInfo ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(GetActivationWizardPath() + "WelvaVex.exe");
            return ver.ProductMajorPart.ToString() + "." + ver.ProductMinorPart.ToString() + "." + ver.ProductPrivatePart.ToString();
        }
    }
}
