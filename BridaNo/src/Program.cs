/*
 * Starts the application as a single instance and sets up its shared services. A named mutex
 * decides whether this process is the first one. A later process only sends a WM_COPYDATA message
 * to the window handle the first one saved, then exits. The first process picks test or normal
 * mode from the command line and builds the wizard settings. It then creates the InternetManger
 * and EC-CUBE API instances, which other code fetches later. Last, it saves its main form's handle
 * and runs a message loop with no form passed to it.
 */
using System;
using System.Windows.Forms;
using BridaNo.Classes;
using System.Threading;
using Microsoft.Win32;
using BridaNo;
using License;
using BridaNo.Properties;
using Internet;
using System.Security.Principal;

namespace BridaNo
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Records whether this process owns the mutex, so the finally block releases it only
            // when it was acquired.
            bool hasHandle = false;
            Mutex mu = new Mutex(false, "BridaNo");
            try
            {
                try
                {
                    // A zero timeout makes this a non-blocking test: it returns false at once when
                    // another process holds the mutex.
                    hasHandle = mu.WaitOne(0, false);
                }
                catch (AbandonedMutexException)
                {
                    // An abandoned mutex means the previous owner ended without releasing it, but
                    // ownership still passes to this thread, so it counts as acquired.
                    hasHandle = true;
                }
                if (!hasHandle)
                {
                    // Reads the main window handle that the first instance serialized further down
                    // in this method.
                    SaveHandler save_handle = Classes.Serializer.DeSerialize<SaveHandler>("SaveHandler");
                    if(save_handle != null)
                    {
                        win32api.COPYDATASTRUCT s;
                        s.dwData = IntPtr.Zero;
                        s.lpData = win32api.OPEN_MSG;
                        s.cbData = s.lpData.Length + 1;
                        // Sends the message to the running instance's main window and waits for it
                        // to be handled, so the second process can end straight away.
                        win32api.SendMessage(save_handle.MainHandler, win32api.WM_COPYDATA, 0, ref s);
                    }
                    // Returning here still runs the finally block, which closes the mutex without
                    // releasing it because hasHandle is false.
                    return;
                   
                }

                /*******最初に確認事項********/
                string[] cmdLine = Environment.GetCommandLineArgs();//コマンドライン引数
                //テストリリース版起動の判断
                if (cmdLine.Length == 2)
                {
                    // GetCommandLineArgs puts the executable path at index 0, so a length of 2
                    // means exactly one user argument. TEST_MODE is true only when that argument
                    // equals the SOGOTEST enum name. With any other argument count, TEST_MODE
                    // keeps whatever value it already had.
                    ApiSetting.TEST_MODE = (cmdLine[1] == ApiSetting.modeKbn.SOGOTEST.ToString()) ? true : false;
                }

                /*******WizardSettingのインスタンス作成********/
                WizardSetting wizard_setting = WizardSetting.GenerateInstance("0", "0", "0", "", "1", "",((ApiSetting.TEST_MODE) ? "1" : "0")
                                                                        ,false, false, false, false);
                /*******InternetSettingのインスタンス作成********/
                InternetSetting internetSetting = null;
                if(!ApiSetting.TEST_MODE){
                    // This branch passes empty strings for the last two constructor arguments,
                    // while the test branch fills them in.
                    internetSetting = new InternetSetting(wizard_setting.UrlCheck, 3000, "", "", wizard_setting.RegPath, "", "");
                }else{
                    internetSetting = new InternetSetting(wizard_setting.UrlCheck, 3000, "", "", wizard_setting.RegPath, "YOUR_TEST_USER", "YOUR_TEST_PASSWORD");
                }
                // The singleton must exist before XmlDocBase.GetUpateDT and the other callers use
                // InternetManger.GetInstance().
                InternetManger.GenerateInstance(internetSetting);

                /*******SaveApiURLSettingのインスタンス作成********/
                BelratiaEcCubeApi.GenerateEcCubeApi(wizard_setting.UrlEcCubeServer);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                frmMainFrame mf = new frmMainFrame();
                // Reading mf.Handle creates the window handle at this point. Saving it lets a
                // later second instance reach this window through the block above.
                Classes.Serializer.serialize(new SaveHandler(mf.Handle), false);
                // Run() without a form is not tied to any window, so the loop keeps running until
                // Application.Exit is called elsewhere.
                Application.Run();
            }
            finally
            {
                if (hasHandle)
                {
                    // ReleaseMutex throws when the calling thread does not own the mutex, so it is
                    // called only after a successful acquire.
                    mu.ReleaseMutex();
                }
                mu.Close();
            }
        }
    }

}
