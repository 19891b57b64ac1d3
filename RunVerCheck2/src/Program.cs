/*
 * Runs update checks for a parent application and the products it depends on, installs downloaded
 * updates and restarts the parent. Main takes the dependency XML path with optional SOGOTEST and
 * NOPROTECT flags, reads app entries from the launcher INI through IniReader, refreshes the XML
 * with updIzonXML and deserializes it into UpdateCheckListXml. Each installed product listed there
 * gets a CUpdateCheck whose RetCode decides whether it joins UpdateCheckStore, while licensed but
 * uninstalled ones feed a notice dialog. The queued list is confirmed in frmRunVerCheck. If an
 * item needs a download, the launching process is ended, each download is installed by a helper
 * executable and the parent is restarted; otherwise guidance messages lead to the page opened by
 * myPage.
 */
using AspUpChkNet2;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using RunVerCheck2.Classes;
using RunVerCheck2.XmlClasses;

namespace RunVerCheck2
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // GetCommandLineArgs puts the executable path at index 0, so Length 2 means one user
            // argument. For example, passing a list path, SOGOTEST and NOPROTECT gives Length 4,
            // with the path at index 1.
            string[] cmdLines = Environment.GetCommandLineArgs();
            string izonFileInfoXmlPath = "";
            string testType = "";
            bool NoProtect = false;
            if (cmdLines.Length == 3)
            {
                izonFileInfoXmlPath = cmdLines[1];
                testType = cmdLines[2];
                // testType survives only as the exact text SOGOTEST. Any other second argument is
                // blanked, so it is never forwarded to CUpdateCheck or to the relaunched parent.
                if (testType != "SOGOTEST")
                {
                    testType = "";
                }
            }
            else if (cmdLines.Length >= 4)
            {
                izonFileInfoXmlPath = cmdLines[1];
                testType = cmdLines[2];
                if (testType != "SOGOTEST")
                {
                    testType = "";
                }

                // Only the third user argument is checked, and it must equal NOPROTECT exactly;
                // further arguments are ignored. NoProtect is given to the parent's check alone.
                NoProtect = cmdLines[3] == "NOPROTECT";
            }
            else if(cmdLines.Length == 2)
            {
                izonFileInfoXmlPath = cmdLines[1];
            }
            else
            {
                // With no user argument, the process exits with code 999 before touching the INI
                // or the XML.
                Environment.Exit(999);
            }

            List<InstallAppClass> installAppList = new List<InstallAppClass>();
            // The file name is appended straight to the value from RegInfo.getInsatllPath, so the
            // path resolves only if that value ends with a separator. The helper executable used
            // later is located the same way.
            IniReader launcherIni = new IniReader(RegInfo.getInsatllPath() + "MenuLauncher.ini");
            List<UpCheckStore> UpdateCheckStore = new List<UpCheckStore>();
            // This stays 0 unless the parent product is found installed, but the license check and
            // the myPage calls below use it either way.
            int productKbn = 0;
            try
            {
                foreach (string section in launcherIni.getArySections())
                {
                    InstallAppClass tempInstall = new InstallAppClass();
                    // Only sections whose names contain an underscore are used. For example,
                    // section 225_256 gives ProductCd 225 and FeatureMap 256, and anything after a
                    // second underscore is ignored.
                    string[] sec = section.Split('_');
                    if (sec.Count() > 1)
                    {
                        tempInstall.ProductCd = sec[0];
                        tempInstall.FeatureMap = sec[1];
                        tempInstall.ExeName = launcherIni.getValueString(section, "ExeName");
                        tempInstall.AppPath = launcherIni.getValueString(section, "AppPath");
                        tempInstall.ProductName = launcherIni.getValueString(section, "ProductName");
                        tempInstall.AppId = launcherIni.getValueString(section, "AppId");
                        tempInstall.ProductKbn = launcherIni.getValueInt(section, "ProductKbn");

                        // Missing keys read back as empty strings and a missing ProductKbn as 0,
                        // so a section lacking all four string keys is dropped.
                        if (!tempInstall.IsEmpty())
                        {
                            installAppList.Add(tempInstall);
                        }
                    }

                }

                UpdateCheckListXml UpdateCheckList = new UpdateCheckListXml();
                //クラスに変換
                UpdateCheckList = UpdateCheckList.generateClass<UpdateCheckListXml>(izonFileInfoXmlPath);

                //parentをバージョンチェック
                InstallAppClass item = installAppList.Find(obj => int.Parse(obj.ProductCd) == UpdateCheckList.parentProductCd && uint.Parse(obj.FeatureMap) == UpdateCheckList.parentFeatureMap);
                // installPath is the XML's directory and izonFileName its bare name. updIzonXML
                // looks the file up again under that directory.
                string installPath = Path.GetDirectoryName(izonFileInfoXmlPath);
                string izonFileName = Path.GetFileName(izonFileInfoXmlPath);

                //依存関係XML更新
                if (item is object)
                {
                    // The XML is refreshed only when the parent is installed, using the parent's
                    // ProductKbn. The file is then read again, so everything after uses the
                    // refreshed list; the first read only served to locate the parent.
                    updIzonXML(installPath, izonFileName, item.ProductKbn.ToString(), testType);
                }

                UpdateCheckList = new UpdateCheckListXml();
                //クラスに変換
                UpdateCheckList = UpdateCheckList.generateClass<UpdateCheckListXml>(izonFileInfoXmlPath);

                //parentをバージョンチェック
                item = installAppList.Find(obj => int.Parse(obj.ProductCd) == UpdateCheckList.parentProductCd && uint.Parse(obj.FeatureMap) == UpdateCheckList.parentFeatureMap);
                // Find parses ProductCd and FeatureMap of each entry it visits, so a non-numeric
                // section name throws FormatException and jumps to the outer catch. A null result
                // skips the parent check and leaves productKbn at 0.
                if (item is object)
                {
                    productKbn = item.ProductKbn;

                    //ひとつでも正常終了なしもしくは最新がない場合はエラー
                    //最低日付超えの場合は強制アップデート対象
                    string ver = RunVerCheck2.Program.getVersion(item.AppPath + @"\" + item.ExeName);
                    // The parent's version string comes from getVersion on AppPath joined to
                    // ExeName with a backslash. If that file has no version resource, getVersion
                    // throws and the outer catch ends the checks.
                    CUpdateCheck cUpdateCheck = new CUpdateCheck();
                    CheckItem parentItem = new CheckItem();
                    parentItem.Appcode = UpdateCheckList.parentAppcode;
                    parentItem.productcd = UpdateCheckList.parentProductCd;
                    parentItem.featuremap = UpdateCheckList.parentFeatureMap;
                    parentItem.productnm = UpdateCheckList.parentProductNm;
                    cUpdateCheck.AppCode = parentItem.Appcode.ToString();
                    cUpdateCheck.AppVer = ver;
                    cUpdateCheck.NoProtect = NoProtect;
                    cUpdateCheck.ProductKbn = item.ProductKbn.ToString();
                    // The ESCON product code and feature map are filled only for that product
                    // kind; for others, CUpdateCheck keeps its own values.
                    if (item.ProductKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)
                    {
                        cUpdateCheck.ProductCdESCON = UpdateCheckList.parentProductCd;
                        cUpdateCheck.FeatureMapESCON = UpdateCheckList.parentFeatureMap;
                    }

                    cUpdateCheck.TestCmd = testType;
                    // After this call, only RetCode and NewVersion are read here. The whole object
                    // is kept in UpdateCheckStore for the later download step.
                    cUpdateCheck.UpdateCheck("");

                    //parentチェック
                    switch (cUpdateCheck.RetCode)
                    {
                        // Codes 1, 111, 222 and 777 queue the parent only when NewVersion is
                        // non-empty. Any other code except 888 queues nothing, and the children
                        // are still checked.
                        case 1:
                        case 111:
                        case 222:
                        case 777:
                            if (cUpdateCheck.NewVersion != "")
                            {
                                UpdateCheckStore.Add(new UpCheckStore(parentItem, cUpdateCheck, item));
                            }

                            break;
                        case 888:
                            // Replace strips .exe case-sensitively to get the process name. Every
                            // running process with that name is killed before the notice is shown
                            // and the process exits with code 888.
                            foreach (var process in Process.GetProcessesByName(item.ExeName.Replace(".exe", "")))
                            {
                                process.Kill();
                            }

                            MessageBox.Show("製品の利用期限が過ぎました。" + "\n" +
                                "ご不明な点がございましたらサポートにご連絡ください。",
                                "非プロテクト製品の利用期限切れのお知らせ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            Environment.Exit(888);
                            return;
                    }
                }

                //未インストール製品のリストを作る
                List<CheckItem> NotInstallList = new List<CheckItem>();
                // Each child listed in the XML is version-checked if it is installed; otherwise it
                // is considered for the not-installed notice.
                foreach (CheckItem l in UpdateCheckList.UpdateItemList)
                {
                    item = installAppList.Find(obj => int.Parse(obj.ProductCd) == l.productcd && uint.Parse(obj.FeatureMap) == l.featuremap);
                    //バージョンチェック
                    if (item is object)
                    {
                        string ver = RunVerCheck2.Program.getVersion(item.AppPath + @"\" + item.ExeName);
                        // This is the same setup as the parent's check, but NoProtect is not set
                        // here.
                        CUpdateCheck cUpdateCheck = new CUpdateCheck();
                        cUpdateCheck.AppCode = l.Appcode.ToString();
                        cUpdateCheck.AppVer = ver;
                        cUpdateCheck.ProductKbn = item.ProductKbn.ToString();
                        if (item.ProductKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)
                        {
                            cUpdateCheck.ProductCdESCON = l.productcd;
                            cUpdateCheck.FeatureMapESCON = l.featuremap;
                        }

                        cUpdateCheck.TestCmd = testType;
                        cUpdateCheck.UpdateCheck("");

                        //ひとつでも正常終了なしもしくは最新がない場合はエラー
                        //最低日付超えの場合は強制アップデート対象
                        switch (cUpdateCheck.RetCode)
                        {
                            // The queuing rule is the same as the parent's. Unlike the parent, no
                            // other code is handled, so a child returning 888 is just skipped.
                            case 1:
                            case 111:
                            case 222:
                            case 777:
                                if (cUpdateCheck.NewVersion != "")
                                {
                                    UpdateCheckStore.Add(new UpCheckStore(l, cUpdateCheck, item));
                                }

                                break;
                        }
                    }
                    else
                    {
                        //ライセンスファイルはあるけど未インストールの場合
                        CUpdateCheck checkNotInstall = new CUpdateCheck();
                        checkNotInstall.TestCmd = testType;

                        // Licensing is checked with the parent's productKbn. Product code 228 is
                        // never listed, and 8225 is listed only when no installed entry has
                        // ProductCd 228; for example, a licensed 8225 with 228 installed is left
                        // out.
                        if (checkNotInstall.checkLincese(productKbn.ToString(), l.productcd.ToString(), l.featuremap) && l.productcd != 228)
                        {
                            //解析ユーティリティのライセンスある場合で、
                            if (l.productcd == 8225)
                            {
                                //解析ユーティリティがインストールされてなかったらチェック
                                if (!installAppList.Exists(obj => int.Parse(obj.ProductCd) == 228))
                                {
                                    NotInstallList.Add(l);
                                }
                            }
                            else
                            {
                                NotInstallList.Add(l);
                            }
                        }
                    }
                }

                if (NotInstallList.Count > 0)
                {
                    try
                    {
                        //表示設定をxmlから呼び出し
                        string izonName = Path.GetFileNameWithoutExtension(izonFileName);
                        // Dialog settings are loaded under a key built from the XML file name
                        // without its extension. If none are found, msgDialogVal is null and the
                        // dialog is shown.
                        frmMsgNotInstall.NotMsgDialog msgDialogVal = Serializer.DeSerialize<frmMsgNotInstall.NotMsgDialog>("NotMsgDialog_" + izonName);

                        bool IsMsgDialogMatch = false;
                        if (msgDialogVal is object)
                        {
                            IsMsgDialogMatch = true;
                            // The dialog is skipped only when every not-installed item's key is
                            // found by IndexOf in NotInstall. The key is productcd and featuremap
                            // joined by an underscore, such as 225_256, and one missing key shows
                            // the dialog again.
                            foreach (CheckItem uitem in NotInstallList)
                            {
                                string productKey = uitem.productcd + "_" + uitem.featuremap;
                                if (msgDialogVal.NotInstall.IndexOf(productKey) < 0)
                                {
                                    IsMsgDialogMatch = false;
                                    break;
                                }
                            }
                        }

                        if (!IsMsgDialogMatch)
                        {
                            frmMsgNotInstall frmNotProduct = new frmMsgNotInstall();
                            frmNotProduct.SetSetting(NotInstallList, izonName);
                            var resultCheck = frmNotProduct.ShowDialog();

                            // Comparing the enum name to Yes opens the page only on that answer;
                            // any other result just continues.
                            if (System.Enum.GetName(typeof(DialogResult), resultCheck) == "Yes")
                            {
                                //マイページを開く処理
                                new CUpdateCheck().myPage(productKbn.ToString(), testType);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors in this notice are only logged, so they never stop the queued
                        // updates.
                        StringBuilder logEntry = new StringBuilder();
                        logEntry.Append("未インストール表示時のエラー");
                        logEntry.Append("message：" + ex.Message);
                        LogManager.Write(logEntry.ToString(), "");
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and reported, but Main still goes on to offer whatever was
                // queued before the exception.
                StringBuilder logEntry = new StringBuilder();
                logEntry.Append("アップデート情報展開中にエラー");
                logEntry.Append("message：" + ex.Message);
                LogManager.Write(logEntry.ToString(), "");
                MessageBox.Show("自動アップデートが失敗しました", "自動アップデート", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }


            // Every stored entry is non-null, so this is true when at least one product was
            // queued.
            if (UpdateCheckStore.Where(r => r is object).Count() > 0)
            {
                frmRunVerCheck RunVerCheck = new frmRunVerCheck(UpdateCheckStore, testType);
                var result = RunVerCheck.ShowDialog();
                // Any dialog result other than OK ends the process with code 0, and nothing is
                // updated.
                if (System.Enum.GetName(typeof(DialogResult), result) != "OK")
                {
                    Environment.Exit(0);
                    return;
                }

                bool DLRequired = false;
                foreach (var l in UpdateCheckStore)
                {
                    // This becomes true as soon as one queued item has RetCode 1; for example,
                    // codes 222, 1, 111 stop the loop at the second item. Without any 1, the else
                    // branch only shows guidance.
                    DLRequired = l.UpdateCheck.RetCode == 1;
                    if (DLRequired)
                    {
                        break;
                    }
                }

                if (DLRequired)
                {
                    // productKbn is the parent's kind. For ESCON, processes of every queued
                    // product are killed up front, not only those about to be installed.
                    if (productKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)
                    {
                        foreach (var l in UpdateCheckStore)
                        {
                            //解析が起動してる場合は終了
                            foreach (var process in Process.GetProcessesByName(l.AppInfo.ExeName.Replace(".exe", "")))
                            {
                                process.Kill();
                            }
                        }
                    }

                    //元プロセスを終了する
                    try
                    {
                        // The parent process is found through WMI. If it is gone or the query
                        // fails, the error is only logged and the update continues.
                        taskKiller(GetParentProcessId().ToString());
                    }
                    catch (Exception ex)
                    {
                        StringBuilder logEntry = new StringBuilder();
                        logEntry.Append("元プロセス終了時のエラー");
                        logEntry.Append("message：" + ex.Message);
                        LogManager.Write(logEntry.ToString(), "");
                    }

                    frmProgress frm = new frmProgress(UpdateCheckStore, installAppList, izonFileInfoXmlPath, testType);
                    // The progress form is shown non-modally so the install loop below runs while
                    // it is open; setTxt updates its text for each item.
                    frm.Show();                    

                    // CheckFAil is set by any code other than 1 and 777, and CheckFAilRestart when
                    // that code is 222. PreetyCheck counts installs after which the target
                    // executable's version did not change.
                    bool CheckFAil = false;
                    bool CheckFAilRestart = false;
                    int PreetyCheck = 0;
                    try
                    {
                        foreach (var l in UpdateCheckStore)
                        {
                            frm.setTxt(l.ItemInfo.productnm + "をインストールしています。");

                            if (l.UpdateCheck.RetCode == 1)
                            {
                                bool downloaded = false;
                                // ProductKbn holds the text form of the entry's kind. Values 0 and
                                // 2 pick the download method, and any other value leaves
                                // downloaded false.
                                switch (l.UpdateCheck.ProductKbn)
                                {
                                    case "0":
                                        downloaded = l.UpdateCheck.StartUpDateExceed();
                                        break;
                                    case "2":
                                        downloaded = l.UpdateCheck.StartUpDateESCON();
                                        break;
                                }

                                if (!downloaded)
                                {
                                    //エラー処理
                                    MessageBox.Show(l.ItemInfo.productnm + "のアップデートに失敗しました", "自動アップデート", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    // A failed download shows its message and moves on; it sets
                                    // neither failure flag.
                                    continue;
                                }

                                //処理開始前にアプリケーションを終了
                                foreach (var process in Process.GetProcessesByName(l.AppInfo.ExeName.Replace(".exe", "")))
                                {
                                    process.Kill();
                                }

                                string zipPath = l.UpdateCheck.DownloadFile;                                
                                // If the downloaded file or the helper executable is missing, the
                                // item is silently skipped and is not counted in PreetyCheck.
                                if (File.Exists(zipPath) && File.Exists(RegInfo.getInsatllPath() + "AspInsSupNet.exe"))
                                {
                                    using (Process p = new Process())
                                    {
                                        p.StartInfo.FileName = RegInfo.getInsatllPath() + "AspInsSupNet.exe";
                                        // Convert.ToChar(34) is a double quote, so each path stays
                                        // one argument even if it contains spaces. The helper
                                        // receives 0, the download path, the target executable
                                        // path and 1.
                                        string[] arg = { Convert.ToChar(34) + zipPath + Convert.ToChar(34), Convert.ToChar(34) + l.AppInfo.AppPath + @"\" + l.AppInfo.ExeName + Convert.ToChar(34) };
                                        p.StartInfo.Arguments = " 0 " + arg[0] + " " + arg[1] + " 1";
                                        var updateFile = l.AppInfo.AppPath + @"\" + l.AppInfo.ExeName;
                                        // The target's version is read before and after the
                                        // blocking helper run, and an unchanged version is counted
                                        // in PreetyCheck.
                                        var aPreetyVer = getVersion(updateFile);    
                                        p.Start();
                                        p.WaitForExit();
                                        p.Close();
                                        var aPostVer = getVersion(updateFile);
                                        if (aPreetyVer.Equals(aPostVer))
                                        {
                                            PreetyCheck = PreetyCheck + 1;
                                        }
                                    }
                                }
                            }
                            else if (l.UpdateCheck.RetCode != 777)
                            {
                                CheckFAil = true;

                                if (l.UpdateCheck.RetCode == 222)
                                {
                                    CheckFAilRestart = true;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception stops the remaining items, and the flags keep what was set
                        // before it.
                        StringBuilder logEntry = new StringBuilder();
                        logEntry.Append("アップデート処理中にエラー");
                        logEntry.Append("message：" + ex.Message);
                        LogManager.Write(logEntry.ToString(), "");
                        MessageBox.Show("アップデートに失敗しました","自動アップデート",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    }

                    // The progress form closes before any result message appears.
                    frm.Close();

                    //エラー終了なしならプログレス終わり
                    try
                    {
                        if (!CheckFAil)
                        {
                            string checkmsg = "自動アップデートが完了しました";
                            // The cancelled message appears only when PreetyCheck equals the count
                            // of all queued items. For example, two items with RetCode 1 and both
                            // versions unchanged give 2 of 2, while one 1 and one 777 reach at
                            // most 1 of 2 and report completion.
                            if (PreetyCheck == UpdateCheckStore.Count)
                            {
                                checkmsg = "自動アップデートがキャンセルされました。";
                            }
                            using (Form topmostForm = new Form())
                            {
                                // The hidden owner form is TopMost so the message box opens above
                                // other windows.
                                topmostForm.TopMost = true;
                                MessageBox.Show(topmostForm, checkmsg, "自動アップデート", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else if (!CheckFAilRestart)
                        {
                            // A failure without code 222 gets the reinstall message, and one with
                            // 222 gets the new-version message; both then open the page through
                            // myPage.
                            MessageBox.Show("再インストールが必要な製品がございます。" + "\n" +
                                "マイページを開きますのでインストーラをダウンロードし、" + "\n"+
                                "インストールしてください。", "自動アップデート", MessageBoxButtons.OK, MessageBoxIcon.Information);

                            new CUpdateCheck().myPage(productKbn.ToString(), testType);
                        }
                        else
                        {
                            MessageBox.Show("新しいバージョンが利用できる製品がございます。" + "\n" +
                                "マイページを開きますのでインストーラをダウンロードし、" + "\n" +
                                "インストールしてください。", "自動アップデート", MessageBoxButtons.OK, MessageBoxIcon.Information);

                            new CUpdateCheck().myPage(productKbn.ToString(), testType);
                        }

                        // The XML is read once more to find the parent to relaunch; installAppList
                        // still holds the entries read before the updates.
                        UpdateCheckListXml UpdateCheckList = new UpdateCheckListXml();
                        //クラスに変換
                        UpdateCheckList = UpdateCheckList.generateClass<UpdateCheckListXml>(izonFileInfoXmlPath);

                        //parentをバージョンチェック
                        InstallAppClass parentInfo = installAppList.Find(obj => int.Parse(obj.ProductCd) == UpdateCheckList.parentProductCd && uint.Parse(obj.FeatureMap) == UpdateCheckList.parentFeatureMap);
                        // If the parent is not in the INI list, parentInfo is null, and the
                        // resulting exception is logged with no relaunch.
                        string ExePath = parentInfo.AppPath + @"\" + parentInfo.ExeName;

                        //起動すー
                        using (Process p = new Process())
                        {
                            p.StartInfo.FileName = ExePath;
                            if (testType != "")
                            {
                                // When testType is set, it is passed as the only argument, so a
                                // SOGOTEST run carries over to the parent.
                                p.StartInfo.Arguments = testType;
                            }
                            p.Start();
                            // Close only releases the handle; the parent keeps running, and this
                            // program does not wait for it.
                            p.Close();
                        }

                    }
                    catch (Exception ex)
                    {
                        StringBuilder logEntry = new StringBuilder();
                        logEntry.Append("アップデート正常に完了後のエラー");
                        logEntry.Append("message：" + ex.Message);
                        LogManager.Write(logEntry.ToString(), "");
                    }
                }
                else
                {
                    //ダウンロードが必要ないはずだけどチェックが失敗した場合
                    try
                    {
                        //メッセージ表示
                        bool RedoInstall = false;
                        bool CheckFAilRestart = false;
                        // When no download is needed, a 111 anywhere wins over 222; for example,
                        // codes 222 then 111 give the reinstall message. Code 1 cannot occur here,
                        // and items with only 777 show nothing.
                        foreach (var l in UpdateCheckStore)
                        {
                            if (l.UpdateCheck.RetCode == 111)
                            {
                                RedoInstall = true;
                            }
                            else if (l.UpdateCheck.RetCode == 222)
                            {
                                CheckFAilRestart = true;
                            }
                        }

                        if (RedoInstall)
                        {
                            MessageBox.Show("再インストールが必要な製品がございます。" + "\n" +
                                "マイページを開きますのでインストーラをダウンロードし、" + "\n" +
                                "インストールしてください。", "自動アップデート", MessageBoxButtons.OK, MessageBoxIcon.Information);

                            new CUpdateCheck().myPage(productKbn.ToString(), testType);
                        }
                        else if (CheckFAilRestart)
                        {
                            MessageBox.Show("新しいバージョンが利用できる製品がございます。" + "\n" +
                                "マイページを開きますのでインストーラをダウンロードし、" + "\n" +
                                "インストールしてください。", "自動アップデート", MessageBoxButtons.OK, MessageBoxIcon.Information);

                            new CUpdateCheck().myPage(productKbn.ToString(), testType);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Throws if the process has already exited or the id no longer exists; the caller catches
        /// and logs this.
        /// </summary>
        static void taskKiller(string processId)
        {
            var childProcess = Process.GetProcessById(int.Parse(processId));
            childProcess.Kill();
        }

        static uint GetParentProcessId()
        {
            // Search returns the WMI value as an object, which is unboxed to uint, the type
            // Win32_Process reports for ParentProcessId.
            return (uint)Search(Process.GetCurrentProcess().Id, "ParentProcessId");
        }

        static object Search(int PID, string property)
        {
            // property becomes the selected column and PID the filter; both come from the callers
            // in this class.
            var query = string.Format("SELECT {0} FROM Win32_Process WHERE ProcessId = {1}", property, PID);
            using (var searcher = new ManagementObjectSearcher(@"root\CIMV2", query))
            using (var processList = searcher.Get().GetEnumerator())
            {
                // No matching process throws ApplicationException, which the caller's catch logs.
                if (!processList.MoveNext())
                {
                    throw new ApplicationException(string.Format("Couldn't Get {0}.", property));
                }

                // Only the first result is read, since a process ID matches at most one running
                // process.
                return processList.Current[property];
            }
        }

        static string getVersion(string exePath)
        {
            // The numeric parts come from the file's version resource, while the FileVersion
            // string only decides the format. A file without a version resource has a null
            // FileVersion, so Split throws.
            var productInfo = FileVersionInfo.GetVersionInfo(exePath);
            var productVer = productInfo.FileVersion;
            var P_MAJOR = productInfo.FileMajorPart;
            var P_MINOR = productInfo.FileMinorPart;
            var P_BUILD = productInfo.FilePrivatePart;
            string version = P_MAJOR.ToString() + "." + P_MINOR.ToString() + "." + P_BUILD.ToString();
            if (productVer.Split('.').Length > 3)
            {
                version = P_MAJOR.ToString() + "." + P_MINOR.ToString() + "."
                    + productInfo.ProductBuildPart.ToString() + "." + P_BUILD.ToString();
            }
            
            return version;
        }

        static void updIzonXML(string installPath, string izonFile, string productKbn, string testmode)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(installPath);
                foreach (var i in di.GetFiles("*.xml", SearchOption.AllDirectories).ToList())
                {
                    // A case-insensitive match over all XML files under installPath, including
                    // subfolders, takes the on-disk spelling; for example, LIST.XML becomes
                    // List.xml. The path below still joins that name to installPath itself.
                    if (izonFile.ToLower() == i.Name.ToLower())
                    {
                        izonFile = i.Name;
                        break;
                    }
                }

                var izonPath = installPath + @"\" + izonFile;
                if (File.Exists(izonPath))
                {
                    CUpdateCheck checkIzonXml = new CUpdateCheck();
                    checkIzonXml.ProductKbn = productKbn;
                    checkIzonXml.TestCmd = testmode;
                    // The file's last write time is passed to UpdateIzonXml along with its name. A
                    // null reader means nothing is rewritten.
                    DateTime olastupdatetime = System.IO.File.GetLastWriteTime(izonPath);
                    XmlReader xml = checkIzonXml.UpdateIzonXml(izonFile, olastupdatetime);
                    if (xml is object)
                    {
                        UpdateCheckListXml updateCheckListXml = new UpdateCheckListXml();
                        string errMsg = "";
                        // generateXml rewrites the file in place. Its failure and any exception
                        // here are only logged, so Main goes on and re-reads whatever is on disk.
                        if (!updateCheckListXml.generateXml<UpdateCheckListXml>(xml, installPath, izonFile, out errMsg))
                        {
                            StringBuilder logEntry = new StringBuilder();
                            logEntry.Append("依存関係XMLの書き込み失敗");
                            logEntry.Append("message：" + errMsg);
                            LogManager.Write(logEntry.ToString(), "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StringBuilder logEntry = new StringBuilder();
                logEntry.Append("依存関係XMLの書き込み失敗");
                logEntry.Append("message：" + ex.Message);
                LogManager.Write(logEntry.ToString(), "");
            }
        }
    }
}

namespace RunVerCheck2.XmlClasses
{
    /// <summary>
    /// テストメンテナンス、ローカルファイル読込等用
    /// </summary>
    internal class generateTestXML
    {
        /// <summary>
        /// Builds a sample list with a parent and two children and writes it through generateXml.
        /// </summary>
        public void CreateXML()
        {
            UpdateCheckListXml iniTest = new UpdateCheckListXml();
            iniTest.UpdateItemList = new List<CheckItem>();
            iniTest.parentAppcode = 50;
            iniTest.parentProductCd = 8211;
            iniTest.parentFeatureMap = 32;
            iniTest.parentProductNm = "逆T式橋台の設計Ver.6";
            CheckItem iniTest1 = new CheckItem();
            iniTest1.Appcode = 58;
            iniTest1.productcd = 225;
            iniTest1.featuremap = 256;
            iniTest1.productnm = "杭基礎の設計Ver.8";
            iniTest.UpdateItemList.Add(iniTest1);
            iniTest1 = new CheckItem();
            iniTest1.Appcode = 61;
            iniTest1.productcd = 244;
            iniTest1.featuremap = 128;
            iniTest1.productnm = "杭基礎の耐震設計Ver.7";
            iniTest.UpdateItemList.Add(iniTest1);

            this.generateXml(iniTest);
        }
        public void generateXml(UpdateCheckListXml temp)
        {
            // Output goes to an xml folder under the current directory. FileMode.Create does not
            // create folders, so that folder must already exist.
            this.generateXmlTest<UpdateCheckListXml>(System.Environment.CurrentDirectory + "\\xml", "UpdateCheckListXml.xml", temp);
        }

        public void generateXmlTest<T>(string output_folder, string output_filenm, T model)
        {
            var sw = new System.IO.StreamWriter(new System.IO.FileStream(output_folder + @"\" + output_filenm, System.IO.FileMode.Create), System.Text.Encoding.UTF8);
            System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
            // Mapping an empty prefix to an empty namespace keeps XmlSerializer from writing its
            // default xsi and xsd declarations.
            ns.Add(string.Empty, string.Empty);

            // シリアライズ
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(T));
            xs.Serialize(sw, model, ns);
            sw.Flush();
            sw.Close();
            sw = null;
        }
    }
}
