/*
 * Checks, for one of three product kinds selected by the string code "0", "1" or "2", whether the
 * user's support subscription is valid and whether a newer build is published, and downloads the
 * setup file. CUpdateCheck is the entry object: the caller fills AppCode, AppVer, NoProtect and
 * ProductKbn, then UpdateCheck confirms the connection, creates an AspUpChkNet and runs the
 * matching CheckSupportService method followed by CheckUpdateP or CheckUpdateE on that same
 * instance. The AspUpChkNet fields info and majordata are loaded from a version XML by
 * generateClass and read by the later steps, so generateClass must run first on the same object.
 * Results come back through the static Globals.bSupport flag and the RetCode, SetUpFile and
 * NewVersion properties of CUpdateCheck.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using AspUpChkNet2.Classes;
using AspUpChkNet2.XmlClasses;
using Internet;
using AspUpChkNet2.Upd;
using api;
using License;


namespace AspUpChkNet2
{
    /// <summary>
    /// Does the per-product work for CUpdateCheck. Every caller shown creates a fresh instance, so
    /// the state loaded by generateClass lasts for one check sequence only.
    /// </summary>
    class AspUpChkNet
    {
        /// <summary>
        /// Entry of the version XML for the current application or product code. It is null when
        /// the lookup finds nothing, and the support checks treat that as no support.
        /// </summary>
        private VersionInfo info;
        /// <summary>
        /// Block in info.magor_item whose Major equals the major number of the running application
        /// version. Only the four-argument generateClass sets it; CheckUpdateP and CheckUpdateE end
        /// in their catch blocks and return false while it is still null.
        /// </summary>
        private major_data majordata;

        /// <summary>
        /// Picks the site address and XML file name from the product code, downloads and parses the
        /// version list, and keeps the entry for appcode. A productKbn other than 0, 1 or 2 leaves
        /// url and XmlFileName empty and passes them on as they are.
        /// </summary>
        public void generateClass(string appcode, string productKbn, InternetManger im)
        {
            // Products 0, 1 and 2 each have their own site path and XML file. The same mapping is
            // repeated in the two overloads below.
            string url = "";
            string XmlFileName = "";
            switch (productKbn)
            {
                case ("0"):
                    url = Constants.SITE_PROTOCOL + ApiSetting.GetInstance().SITE_SERVER + Constants.SITE_URL_E;
                    XmlFileName = Constants.SITE_PAGE_EX_XML;
                    break;
                case ("1"):
                    url = Constants.SITE_PROTOCOL + ApiSetting.GetInstance().SITE_SERVER + Constants.SITE_URL;
                    XmlFileName = Constants.SITE_PAGE_PM_XML;
                    break;
                case ("2"):
                    url = Constants.SITE_PROTOCOL + ApiSetting.GetInstance().SITE_SERVER + Constants.SITE_URL_ES;
                    XmlFileName = Constants.SITE_PAGE_ES_XML;
                    break;
            }

            InternetXmlDoc ixmlDoc = new InternetXmlDoc();
            VersionInfoXml viInfoXml = ixmlDoc.generateClass<VersionInfoXml>(url, XmlFileName, im);

            info = viInfoXml.selectItemByAppCd(appcode, productKbn);
        }

        /// <summary>
        /// Same lookup as generateClass, but the entry is selected by product code alone.
        /// CheckLicense uses it and needs no majordata.
        /// </summary>
        public void generateClassByProductCd(string productCd, string productKbn, InternetManger im)
        {
            string url = "";
            string XmlFileName = "";
            switch (productKbn)
            {
                case ("0"):
                    url = Constants.SITE_PROTOCOL + ApiSetting.GetInstance().SITE_SERVER + Constants.SITE_URL_E;
                    XmlFileName = Constants.SITE_PAGE_EX_XML;
                    break;
                case ("1"):
                    url = Constants.SITE_PROTOCOL + ApiSetting.GetInstance().SITE_SERVER + Constants.SITE_URL;
                    XmlFileName = Constants.SITE_PAGE_PM_XML;
                    break;
                case ("2"):
                    url = Constants.SITE_PROTOCOL + ApiSetting.GetInstance().SITE_SERVER + Constants.SITE_URL_ES;
                    XmlFileName = Constants.SITE_PAGE_ES_XML;
                    break;
            }
            InternetXmlDoc ixmlDoc = new InternetXmlDoc();

            VersionInfoXml viInfoXml = ixmlDoc.generateClass<VersionInfoXml>(url, XmlFileName, im);

            info = viInfoXml.selectItemByProductCd(productCd);
        }

        /// <summary>
        /// Loads info as the two-argument overload does and also picks majordata, the block
        /// matching the major number of upCheck.AppVer. For AppVer "5.1.2" the major is 5, and Find
        /// returns the first magor_item whose Major parses to 5, or null if none does.
        /// </summary>
        public void generateClass(string appcode, string productKbn, CUpdateCheck upCheck, InternetManger im)
        {
            string url = "";
            string XmlFileName = "";
            int MajerVer = 0;
            switch (productKbn)
            {
                case ("0"):
                    url = Constants.SITE_PROTOCOL + ApiSetting.GetInstance().SITE_SERVER + Constants.SITE_URL_E;
                    XmlFileName = Constants.SITE_PAGE_EX_XML;
                    // AppVer must start with an integer. An empty or non-numeric first part throws
                    // FormatException here; of the three callers, only CheckSupportServiceP
                    // catches it.
                    string[] part = upCheck.AppVer.Split('.');
                    MajerVer = Int32.Parse(part[0]);

                    break;
                case ("1"):
                    url = Constants.SITE_PROTOCOL + ApiSetting.GetInstance().SITE_SERVER + Constants.SITE_URL;
                    XmlFileName = Constants.SITE_PAGE_PM_XML;
                    string[] PMpart = upCheck.AppVer.Split('.');
                    MajerVer = Int32.Parse(PMpart[0]);
                    break;
                case ("2"):
                    url = Constants.SITE_PROTOCOL + ApiSetting.GetInstance().SITE_SERVER + Constants.SITE_URL_ES;
                    XmlFileName = Constants.SITE_PAGE_ES_XML;
                    string[] ESpart = upCheck.AppVer.Split('.');
                    MajerVer = Int32.Parse(ESpart[0]);
                    break;
            }

            InternetXmlDoc ixmlDoc = new InternetXmlDoc();
            
            VersionInfoXml viInfoXml = ixmlDoc.generateClass<VersionInfoXml>(url, XmlFileName, im);

            info = viInfoXml.selectItemByAppCd(appcode, productKbn);
            // Find walks the list in order. A Major value that is not an integer throws during the
            // comparison.
            majordata = info.magor_item.Find(
                delegate(major_data obj)
                {
                    return (Int32.Parse(obj.Major) == MajerVer);
                }
                );
        }

        /// <summary>
        /// Support check for product 2. It sets Globals.bSupport true only when the version entry
        /// exists, the no-protect expiry (when that mode is on) has not passed, and the option-0
        /// subscription check succeeds. The 888 and 777 exits leave Globals.bSupport unchanged.
        /// </summary>
        public void CheckSupportServiceS(string appcode,CUpdateCheck upCheck)
        {
            ApiSetting ins = ApiSetting.GetInstance();
            InternetManger im = InternetManger.GetInstance();
            BelratiaEcCubeApi ecCubeApi = BelratiaEcCubeApi.GetEcCubeApi();

            generateClass(appcode, "2", upCheck, im);
            // Without a version entry, or without a block for this major version, there is nothing
            // to check against. Support is switched off and RetCode is left as it was.
            if (info == null || majordata == null)
            {
                Globals.bSupport = false;
                return;
            }

            //非保護　更新有効期限の確認
            if (upCheck.NoProtect)
            {
                // In no-protect mode a missing expiry date counts as expired and yields RetCode
                // 888, the same result as a date that has passed.
                if (!string.IsNullOrEmpty(majordata.NonProtectUseDate))
                {
                    int SubDate = 0;
                    DateTime dtNow = im.SvrNowDate;
                    DateTime dtProtect = im.StringToDateTime(majordata.NonProtectUseDate);
                    // Time of day is dropped from both sides so that only calendar days are
                    // compared. CompareTo is positive only once today is after the expiry day, so
                    // the expiry day itself still passes.
                    DateTime dtSubScripTime = new DateTime(dtProtect.Year, dtProtect.Month, dtProtect.Day);
                    DateTime dtNowScripTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day);
                    SubDate = dtNowScripTime.CompareTo(dtSubScripTime);
                    if (SubDate > 0)
                    {
                        upCheck.RetCode = 888;
                        return;
                    }
                }
                else
                {
                    upCheck.RetCode = 888;
                    return;
                }
            }

            bool bCheck = false;
            // Option 0 asks the subscription API using the ESCON product code held on upCheck.
            // Options 1 and 2, and any other option value, leave bCheck false and end in RetCode
            // 777.
            switch (majordata.option)
            {
                case (0):
                    BelratiaApiRequest.checkSubScriptionParam pram = new BelratiaApiRequest.checkSubScriptionParam();
                    pram.ProductCd = upCheck.ProductCdESCON.ToString();
                    pram.ProductKbn = "2";
                    bCheck = ecCubeApi.checkSubScription(pram);
                    break;
                case (1):
                case (2):
                    bCheck = false;
                    break;
            }
            if (bCheck == false)
            {
                upCheck.RetCode = 777;
                return;
            }

            // Reached only after the subscription check has passed.
            Globals.bSupport = true;
        }


        /// <summary>
        /// Support check for product 0, following the same sequence as CheckSupportServiceS. The
        /// differences are that option 0 sends majordata.productcd, and options 1 and 2 call the
        /// optional subscription API, which passes when its status is 0.
        /// </summary>
        public void CheckSupportServiceE(string appcode, CUpdateCheck upCheck)
        {
            ApiSetting ins = ApiSetting.GetInstance();
            InternetManger im = InternetManger.GetInstance();
            BelratiaEcCubeApi ecCubeApi = BelratiaEcCubeApi.GetEcCubeApi();

            generateClass(appcode, "0", upCheck, im);
            if (info == null || majordata == null)
            {
                Globals.bSupport = false;
                return;
            }

            //非保護　更新有効期限の確認
            if (upCheck.NoProtect)
            {
                if (!string.IsNullOrEmpty(majordata.NonProtectUseDate))
                {
                    int SubDate = 0;
                    DateTime dtNow = im.SvrNowDate; //サーバから取得する時間を使用する
                    DateTime dtProtect = im.StringToDateTime(majordata.NonProtectUseDate);
                    DateTime dtSubScripTime = new DateTime(dtProtect.Year, dtProtect.Month, dtProtect.Day);
                    DateTime dtNowScripTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day);
                    SubDate = dtNowScripTime.CompareTo(dtSubScripTime);
                    if (SubDate > 0)
                    {
                        upCheck.RetCode = 888;
                        return;
                    }
                }
                else
                {
                    upCheck.RetCode = 888;
                    return;
                }
            }
            bool bCheck = false;
            switch (majordata.option)
            {
                case (0):
                    BelratiaApiRequest.checkSubScriptionParam pram = new BelratiaApiRequest.checkSubScriptionParam();
                    pram.ProductCd = majordata.productcd;
                    pram.ProductKbn = "0";
                    bCheck = ecCubeApi.checkSubScription(pram);
                    break;
                case (1):
                case (2):
                    bool logout = false;
                    BelratiaApiRequest.checkOptSubscriptionParam pramOpt = new BelratiaApiRequest.checkOptSubscriptionParam(0);
                    bCheck = (ecCubeApi.checkOptSubscription(pramOpt, logout).status == 0);
                    break;
            }
            if (bCheck == false)
            {
                upCheck.RetCode = 777;
                return;
            }

            Globals.bSupport = true;
        }


        /// <summary>
        /// Support check for product 1. Unlike the other two, it catches every exception and turns
        /// it into Globals.bSupport = false. A failed subscription check shows a message box and
        /// also sets the flag false instead of setting a RetCode.
        /// </summary>
        public void CheckSupportServiceP(string appcode, CUpdateCheck upCheck,string TestCmd)
        {
            try
            {
                ApiSetting ins = ApiSetting.GetInstance();
                InternetManger im = InternetManger.GetInstance();
                BelratiaEcCubeApi ecCubeApi = BelratiaEcCubeApi.GetEcCubeApi();

                generateClass(appcode, "1", upCheck, im);

                if (info == null || majordata == null)
                {
                    Globals.bSupport = false;
                    return;
                }

                //非保護　更新有効期限の確認
                if (upCheck.NoProtect)
                {
                    if (!string.IsNullOrEmpty(majordata.NonProtectUseDate))
                    {
                        DateTime dtNow = im.SvrNowDate;
                        DateTime dtProtect = im.StringToDateTime(majordata.NonProtectUseDate);
                        DateTime dtSubScripTime = new DateTime(dtProtect.Year, dtProtect.Month, dtProtect.Day);
                        DateTime dtNowScripTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day);
                        int SubDate = dtNowScripTime.CompareTo(dtSubScripTime);
                        if (SubDate > 0)
                        {
                            upCheck.RetCode = 888;
                            return;
                        }
                    }
                    else
                    {
                        upCheck.RetCode = 888;
                        return;
                    }
                }

                // Either test-mode command skips the subscription request and grants support. Any
                // other TestCmd, including null, goes to the server check.
                if( (TestCmd == ApiSetting.modeKbn.ML_TESTMODE.ToString() )||
                     (TestCmd == ApiSetting.modeKbn.ML_NOT_TESTMODE.ToString()))
                {
                    Globals.bSupport = true;
                }
                else
                {
                    BelratiaApiRequest.checkSubScriptionParam pram = new BelratiaApiRequest.checkSubScriptionParam();
                    pram.ProductCd = majordata.productcd;
                    pram.ProductKbn = "1";
                    if (ecCubeApi.checkSubScription(pram) == false)
                    {
                        MessageBox.Show(Properties.Resources.RES_EXPIRED_SUBSCRIPTION_MSG, Properties.Resources.RES_EXPIRED_SUBSCRIPTION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Globals.bSupport = false;
                        return;
                    }

                    Globals.bSupport = true;
                }

                return;
            }
            catch (Exception)
            {
                // Any failure, including a non-numeric AppVer or a failed download of the version
                // list, means no support.
                Globals.bSupport = false;
            }
            return;
        }

        //アップデートがあるかどうか
        public bool CheckUpdateP(CUpdateCheck upCheck)
        {
            // Version parts default to 0, so a missing minor or revision compares as 0; client
            // "4.2" is read as 4.2.0.
            int ClientMajor = 0;
            int ClientMinor = 0;
            int ClientRevision = 0;
            int CheckMajor = 0;
            int CheckMinor = 0;
            int CheckRevision = 0;
            bool retFlag = false;
            // Set when MasterInstallVer has the same major and minor as the client but a higher
            // revision.
            bool retReInstallFlag = false;
            // Set when MasterInstallVer has a higher major, or the same major and a higher minor,
            // than the client.
            bool retVersionUp = false;
            string[] VServers = null;

            try
            {
                string[] part = upCheck.AppVer.Split('.');
                ClientMajor = Int32.Parse(part[0]);
                if (part.Length >= 2)
                {
                    ClientMinor = Int32.Parse(part[1]);
                }

                if (part.Length >= 3)
                {
                    ClientRevision = Int32.Parse(part[2]);
                }

                // The minimum-install version is compared first. For client 3.2.1, a
                // MasterInstallVer of 3.3.0 sets retVersionUp, 3.2.4 sets retReInstallFlag, and
                // 3.2.1 or lower sets neither.
                if (majordata.MasterInstallVer != null && majordata.MasterInstallVer != "")
                {
                    int MasterInstallVerMajor = 0;
                    int MasterInstallVerMinor = 0;
                    int MasterInstallVerRevision = 0;
                    VServers = majordata.MasterInstallVer.Split('.');
                    MasterInstallVerMajor = Int32.Parse(VServers[0]);
                    if (VServers.Length >= 2)
                    {
                        MasterInstallVerMinor = Int32.Parse(VServers[1]);
                    }

                    if (VServers.Length >= 3)
                    {
                        MasterInstallVerRevision = Int32.Parse(VServers[2]);
                    }
                    if (MasterInstallVerMajor > ClientMajor)
                    {
                        retVersionUp = true;
                    }
                    else if (MasterInstallVerMajor == ClientMajor)
                    {
                        if (MasterInstallVerMinor > ClientMinor)
                        {
                            retVersionUp = true;
                        }
                        else if (MasterInstallVerMinor == ClientMinor)
                        {
                            if (MasterInstallVerRevision > ClientRevision)
                            {
                                retReInstallFlag = true;
                            }
                        }
                    }
                }

                // The ordinary update check runs only when neither a reinstall nor a version-up is
                // required, and only if this block's major equals the client's. For example,
                // Latestver 3.2.5 against client 3.2.1 sets retFlag.
                if (!retReInstallFlag && !retVersionUp)
                {
                    if (Int32.Parse(majordata.Major) == ClientMajor)
                    {
                        part = majordata.Latestver.Split('.');
                        CheckMajor = Int32.Parse(part[0]);
                        if (part.Length >= 2)
                        {
                            CheckMinor = Int32.Parse(part[1]);
                        }
                        if (part.Length >= 3)
                        {
                            CheckRevision = Int32.Parse(part[2]);
                        }

                        if (CheckMajor > ClientMajor)
                        {
                            retFlag = true;
                        }
                        else if (CheckMajor == ClientMajor)
                        {
                            if (CheckMinor > ClientMinor)
                            {
                                retFlag = true;
                            }
                            else if (CheckMinor == ClientMinor)
                            {
                                if (CheckRevision > ClientRevision)
                                {
                                    retFlag = true;
                                }
                            }
                        }
                    }
                }

                // Only an ordinary update returns true and stores the setup path. The version-up
                // and reinstall cases just show a notice and return false, and the notices appear
                // only while Globals.bSupport is true.
                if (retFlag)
                {
                    // The path is stored both globally and on upCheck. StartUpDate downloads from
                    // upCheck.SetUpFile but derives the local file name from majordata.SetupFile.
                    Globals.strSetUpFile = majordata.SetupFile;
                    upCheck.SetUpFile = majordata.SetupFile;
                }
                else if (Globals.bSupport && retVersionUp)
                {
                    StringBuilder strMsg = new StringBuilder();
                    strMsg.AppendLine("新しいバージョンが提供されています。");
                    strMsg.AppendLine("マイページよりインストーラをダウンロードいただき、");
                    strMsg.AppendLine("インストールをお願い申し上げます。");
                    MessageBox.Show(strMsg.ToString(),
                        "アップデートの確認",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (Globals.bSupport && retReInstallFlag)
                {
                    StringBuilder strMsg = new StringBuilder();
                    strMsg.AppendLine("再インストールが必要なバージョンです。");
                    strMsg.AppendLine("マイページよりインストーラをダウンロードいただき、");
                    strMsg.AppendLine("再インストールをお願い申し上げます。");
                    MessageBox.Show(strMsg.ToString(),
                        "アップデートの確認",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception)
            {
                // A parse failure or a null majordata ends here, reporting no update.
                retFlag = false;
            }
            return retFlag;
        }

        //アップデートがあるかどうか
        // upCheck.AppVer：アプリケーションに設定されているバージョン
        // majordata.MasterInstallVer：動作保証バージョン
        public bool CheckUpdateE(CUpdateCheck upCheck)
        {
            int ClientMajor = 0;
            int ClientMinor = 0;
            int ClientFM = 0;
            int ClientRevision = 0;
            int CheckMajor = 0;
            int CheckMinor = 0;
            int CheckFM = 0;
            int CheckRevision = 0;
            bool retFlag = false;
            bool retReInstallFlag = false;
            bool retVersionUp = false;
            string[] VServers = null;

            try
            {
                string[] part = upCheck.AppVer.Split('.');
                ClientMajor = Int32.Parse(part[0]);
                if (part.Length >= 2)
                {
                    ClientMinor = Int32.Parse(part[1]);
                }

                // The else branch reads part[1] and part[2] directly. An AppVer with fewer than
                // three parts therefore throws, ends in the catch and returns false.
                if (part.Length >= 4)
                {
                    ClientMinor = Int32.Parse(part[1]);
                    ClientFM = Int32.Parse(part[2]);
                    ClientRevision = Int32.Parse(part[3]);
                }
                else
                {
                    ClientMinor = Int32.Parse(part[1]);
                    ClientRevision = Int32.Parse(part[2]);
                }


                if (majordata.MasterInstallVer != null && majordata.MasterInstallVer != "")
                {
                    int MasterInstallVerMajor = 0;
                    int MasterInstallVerMinor = 0;
                    int MasterInstallVerFM = 0;
                    int MasterInstallVerRevision = 0;

                    VServers = majordata.MasterInstallVer.Split('.');
                    MasterInstallVerMajor = Int32.Parse(VServers[0]);
                    if (VServers.Length >= 2)
                    {
                        MasterInstallVerMinor = Int32.Parse(VServers[1]);
                    }

                    //  major パート数が３～４
                    if (VServers.Length >= 4)
                    {
                        MasterInstallVerMinor = Int32.Parse(VServers[1]);
                        MasterInstallVerFM = Int32.Parse(VServers[2]);
                        MasterInstallVerRevision = Int32.Parse(VServers[3]);
                    }
                    else
                    {
                        MasterInstallVerMinor = Int32.Parse(VServers[1]);
                        MasterInstallVerRevision = Int32.Parse(VServers[2]);
                    }

                    if (MasterInstallVerMajor > ClientMajor)
                    {
                        retVersionUp = true;
                    }
                    else if (MasterInstallVerMajor == ClientMajor)
                    {
                        if (MasterInstallVerMinor > ClientMinor)
                        {
                            retVersionUp = true;
                        }
                        else if (MasterInstallVerMinor == ClientMinor)
                        {
                            if (MasterInstallVerFM > ClientFM)
                            {
                                retVersionUp = true;
                            }
                            else if (MasterInstallVerFM == ClientFM && MasterInstallVerRevision > ClientRevision)
                            {
                                retReInstallFlag = true;
                            }
                    }
                }
                }


                // Latestver is parsed the same way as AppVer. The values from the two part-count
                // checks before it are overwritten by the four-part branch or the else branch that
                // follows.
                if (!retReInstallFlag && !retVersionUp)
                {
                    if (Int32.Parse(majordata.Major) == ClientMajor)
                    {
                        part = majordata.Latestver.Split('.');
                        CheckMajor = Int32.Parse(part[0]);
                        if (part.Length >= 2)
                        {
                            CheckMinor = Int32.Parse(part[1]);
                        }
                        
                        if (part.Length >= 3)
                        {
                            CheckRevision = Int32.Parse(part[2]);
                        }

                        if (part.Length >= 4)
                        {
                            CheckMinor = Int32.Parse(part[1]);
                            CheckFM = Int32.Parse(part[2]);
                            CheckRevision = Int32.Parse(part[3]);
                        }
                        else
                        {
                            CheckMinor = Int32.Parse(part[1]);
                            CheckRevision = Int32.Parse(part[2]);
                        }


                        if (CheckMajor > ClientMajor)
                        {
                            retFlag = true;
                        }
                        else if (CheckMajor == ClientMajor)
                        {
                            if (CheckMinor > ClientMinor)
                            {
                                retFlag = true;
                            }
                            else if (CheckMinor == ClientMinor)
                            {
                                if (CheckFM > ClientFM)
                                {
                                    retFlag = true;
                                }
                                else if (CheckFM == ClientFM && CheckRevision > ClientRevision)
                                {
                                    retFlag = true;
                                }
                            }
                        }
                    }
                }

                // A RetCode of 777 from the support check blocks the download: NewVersion is still
                // reported, but the setup path is cleared. Otherwise RetCode becomes 1 and the
                // setup path is stored for StartUpDateExceed or StartUpDateESCON.
                if (retFlag)
                {
                    if (upCheck.RetCode != 777)
                    {
                        Globals.strSetUpFile = majordata.SetupFile;
                        upCheck.SetUpFile = majordata.SetupFile;
                        upCheck.NewVersion = majordata.Latestver;
                        upCheck.RetCode = 1;
                    }
                    else
                    {
                        Globals.strSetUpFile = "";
                        upCheck.SetUpFile = "";
                        upCheck.NewVersion = majordata.Latestver;
                    }
                }
                else if ((retReInstallFlag || retVersionUp) && upCheck.RetCode != 777)
                {
                    if (retReInstallFlag)
                    {
                        upCheck.SetUpFile = "";
                        upCheck.NewVersion = majordata.MasterInstallVer;
                        upCheck.RetCode = 111;
                    }
                    else
                    {
                        upCheck.SetUpFile = "";
                        upCheck.NewVersion = majordata.MasterInstallVer;
                        upCheck.RetCode = 222;
                    }
                }
                else if(upCheck.RetCode == 777)
                {
                    // サポートサービスの有効性がない場合で動作保証アップデートがある場合は
                    // アップデート実行なので、最新バージョンの表示とセットとインストールフォルダ情報を設定
                    if (retReInstallFlag || retVersionUp)
                    {
                        upCheck.SetUpFile = "";
                        upCheck.NewVersion = majordata.MasterInstallVer;
                    }
                    else
                    {
                        // With no valid support and no required install there is nothing to offer,
                        // so both fields are cleared.
                        upCheck.SetUpFile = "";
                        upCheck.NewVersion = "";
                    }
                }
            }
            catch (Exception)
            {
                // Any parse failure or a null majordata ends here; RetCode keeps whatever value it
                // had before the failure.
                retFlag = false;
            }
            return retFlag;
        }

        /// <summary>
        /// Asks the user for confirmation, then downloads the setup file for product 1. It returns
        /// false without downloading when Globals.bSupport is false or the answer is No or Cancel.
        /// Otherwise it returns true unless the download form ends in ERROR, which shows its
        /// message, or in CANCEL.
        /// </summary>
        public bool StartUpDate(CUpdateCheck upCheck)
        {

            if (Globals.bSupport)
            {
                frmStartUpDate frm = null;
                // The confirmation form shows the product name when the block has one.
                if (String.IsNullOrEmpty(majordata.productnm))
                {
                    frm = new frmStartUpDate();
                }
                else
                {
                    frm = new frmStartUpDate(majordata.productnm);
                }
                frm.ShowDialog();
                DialogResult ds = frm.DialogResult;
                if (ds == DialogResult.No || ds == DialogResult.Cancel)
                {
                    return false;
                }
            }
            else return false;

            InternetManger im = InternetManger.GetInstance();
            string workFolder = "";
            workFolder = Path.GetTempPath();//ワークフォルダを取得
            // The download address is the server name plus the SetUpFile path stored by
            // CheckUpdateP; SITE_PROTOCOL is prepended when the Uri is built.
            string serviceUrl = ApiSetting.GetInstance().SITE_SERVER;
            serviceUrl += upCheck.SetUpFile;
            // The local name is the setup path with the product site prefixes removed. It is
            // appended to the temp folder path, and the target returned by GetDownLoadDrive is
            // also kept in upCheck.DownloadFile.
            string FileName = majordata.SetupFile.Replace(Constants.SITE_URL, "");
            FileName = FileName.Replace(Constants.SITE_URL_E, "");
            string DowanloadTo = im.GetDownLoadDrive(serviceUrl, FileName, workFolder + FileName);
            upCheck.DownloadFile = DowanloadTo;
            frmDownLoad frmD = new frmDownLoad();
            frmD.StartDownLoad(new Uri(Constants.SITE_PROTOCOL + serviceUrl), DowanloadTo);
            frmD.ShowDialog();

            bool ret = false;
            // Only ERROR and CANCEL count as failure; any other end state returns true.
            if (frmD.EndState == (int)frmDownLoad.ENDSTATE.ERROR)
            {
                MessageBox.Show(frmD.ErrMes, "ダウンロードエラー", MessageBoxButtons.OK);
            }
            else if (frmD.EndState != (int)frmDownLoad.ENDSTATE.CANCEL)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Downloads for product 0 with no confirmation dialog and no support check, using the
        /// SetUpFile that CheckUpdateE stored. The file name is cut from the combined server and
        /// path string by removing the server name and both product 0 and product 1 site prefixes.
        /// </summary>
        public bool StartUpDateExceed(CUpdateCheck upCheck)
        {
            InternetManger im = InternetManger.GetInstance();
            string workFolder = "";
            workFolder = Path.GetTempPath();//ワークフォルダを取得
            string serviceUrl = ApiSetting.GetInstance().SITE_SERVER;
            serviceUrl += upCheck.SetUpFile;
            string FileName = serviceUrl.Replace(Constants.SITE_URL, "");
            FileName = FileName.Replace(ApiSetting.GetInstance().SITE_SERVER, "");
            FileName = FileName.Replace(Constants.SITE_URL_E, "");
            string DowanloadTo = im.GetDownLoadDrive(serviceUrl, FileName, workFolder + FileName);
            upCheck.DownloadFile = DowanloadTo;
            frmDownLoad frmD = new frmDownLoad(false);
            frmD.StartDownLoad(new Uri(Constants.SITE_PROTOCOL + serviceUrl), DowanloadTo);
            frmD.ShowDialog();

            bool ret = false;
            if (frmD.EndState == (int)frmDownLoad.ENDSTATE.ERROR)
            {
                MessageBox.Show(frmD.ErrMes, "ダウンロードエラー", MessageBoxButtons.OK);
            }
            else if (frmD.EndState != (int)frmDownLoad.ENDSTATE.CANCEL)
            {
                ret = true;
            }
            return ret;
        }


        /// <summary>
        /// Product 2 variant of StartUpDateExceed. After the server and site prefixes are stripped,
        /// it keeps only the text after the last '/', so a remaining "dir/setup.exe" becomes
        /// "setup.exe"; a name with no '/' is kept whole.
        /// </summary>
        public bool StartUpDateESCON(CUpdateCheck upCheck)
        {
            InternetManger im = InternetManger.GetInstance();
            string workFolder = "";
            workFolder = Path.GetTempPath();//ワークフォルダを取得
            string serviceUrl = ApiSetting.GetInstance().SITE_SERVER;
            serviceUrl += upCheck.SetUpFile;
            string FileName = serviceUrl.Replace(Constants.SITE_URL, "");
            FileName = FileName.Replace(ApiSetting.GetInstance().SITE_SERVER, "");
            FileName = FileName.Replace(Constants.SITE_URL_ES, "");
            int _lastSlash = FileName.LastIndexOf('/');
            if (_lastSlash != -1) FileName = FileName.Substring(_lastSlash + 1);

            string DowanloadTo = im.GetDownLoadDrive(serviceUrl, FileName, workFolder + FileName);
            upCheck.DownloadFile = DowanloadTo;
            frmDownLoad frmD = new frmDownLoad(false);
            frmD.StartDownLoad(new Uri(Constants.SITE_PROTOCOL + serviceUrl), DowanloadTo);
            frmD.ShowDialog();

            bool ret = false;
            if (frmD.EndState == (int)frmDownLoad.ENDSTATE.ERROR)
            {
                MessageBox.Show(frmD.ErrMes, "ダウンロードエラー", MessageBoxButtons.OK);
            }
            else if (frmD.EndState != (int)frmDownLoad.ENDSTATE.CANCEL)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Checks a license for a product code and a feature bit. The feature map is turned into a
        /// major version through its base-2 logarithm. If the version list has a block with that
        /// major and a non-zero option, the optional subscription status decides; otherwise the
        /// license API must return License 1 with status 0. Any exception yields false.
        /// </summary>
        public bool CheckLicense(string productKbn,string productCd,uint featureMap)
        {
            InternetManger im = InternetManger.GetInstance();
            BelratiaEcCubeApi ecCubeApi = BelratiaEcCubeApi.GetEcCubeApi();

            bool logout = false;

            bool bCheck = false;
            try
            {

                generateClassByProductCd(productCd, productKbn, im);

                bool bMajerver = false;
                // The logarithm is truncated: featureMap 8 gives 3 and 6 gives 2. For product 1
                // the result is offset by 2019, so 8 becomes 2022.
                int majerver = (int)Math.Log(featureMap, 2.0d);
                if (productKbn == "1")
                {
                    int conmajerver = 2019;
                    majerver = majerver + conmajerver;
                }

                // Exists also parses each Major; a non-integer value throws and the catch returns
                // false.
                if (info != null && info.magor_item.Count>0)
                {
                    bMajerver = (info.magor_item.Exists(delegate(major_data obj) { return ((obj.option != 0) && ((Int32.Parse(obj.Major) == majerver))); }));
                }
                if (bMajerver)
                {
                    BelratiaApiRequest.checkOptSubscriptionParam pramOpt = new BelratiaApiRequest.checkOptSubscriptionParam(0);
                    BelratiaApiResult.checkOptSubscriptionResult resi;
                    resi = ecCubeApi.checkOptSubscription(pramOpt, logout);
                    if (resi != null)
                    {
                        bCheck = (resi.status == 0);
                    }
                }
                else
                {
                    // productKbn must parse as an integer here, otherwise the catch returns false.
                    // A null result from either API leaves bCheck false.
                    BelratiaApiRequest.checkLicenseParam pram = new BelratiaApiRequest.checkLicenseParam(productCd, featureMap, Int32.Parse(productKbn));
                    BelratiaApiResult.checkLicenseResult res;
                    res = ecCubeApi.checkLicnese(pram, logout);
                    if (res != null)
                    {
                        bCheck = ((res.License == 1) && (res.status == 0));
                    }
                }

            }
            catch
            {
                bCheck = false;
            }

            return bCheck;
        }
    }

    class FileVersion
    {
        private int _v1;
        private int _v2;
        private int _v3;
        private int _v4;

        public int V1
        {
            get { return _v1; }
            set { _v1 = value; }
        }
        public int V2
        {
            get { return _v2; }
            set { _v2 = value; }
        }
        public int V3
        {
            get { return _v3; }
            set { _v3 = value; }
        }
        public int V4
        {
            get { return _v4; }
            set { _v4 = value; }
        }
        public FileVersion(string strFileName)
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(strFileName);
        }
    }

    //アップデートチェック引数・戻り値クラス
    public class CUpdateCheck
    {
        private string _AppCode;                     //アプリコード
        private string _AppVer;                      //アプリバージョン
        private string _DownloadFile;                //ダウンロード場所
        /// <summary>
        /// Defaults to "1", the only product for which UpdateCheck shows the check form, returns
        /// early when support is off, and starts the download itself.
        /// </summary>
        private string _ProductKbn = "1";               //商品区分　！EXCEED ／プリンシパル
        private string _TestCmd;                     //テストモード
        private string _UserCode;                    //ユーザー指定
        private string _PassWord;                    //パスワード指定
        private bool _NoProtect;                     //保護なしチェック：非保護であるかどうか
        private string _SetUpFile;                   //up用情報：セットアップファイルパスを保持する
        private string _NewVersion;                  //最新バージョン
        /// <summary>
        /// Set to 888 for a failed connection or an expired no-protect check, and to 777 for a
        /// failed subscription check. CheckUpdateE sets 1, 111 or 222 for an update, a reinstall or
        /// a version-up, and reads an earlier 777 to decide whether the download is allowed.
        /// </summary>
        private int _retCode;                        //戻り値：判定結果
        private int _ProductCdESCON;                 //商品コード：ESCONのみ
        private uint _FeatureMapESCON;               //Featermap：：ESCONのみ

        public string AppCode
        {
            get {
                return _AppCode;
            }
            set {
                _AppCode = value;
            }
        }
        public string AppVer
        {
            get {
                return _AppVer;
            }
            set {
                _AppVer = value;
            }
        }
        public string DownloadFile
        {
            get {
                return _DownloadFile;
            }
            set {
                _DownloadFile = value;
            }
        }
        public string ProductKbn
        {
            get {
                return _ProductKbn;
            }
            set {
                _ProductKbn = value;
            }
        }
        public string TestCmd
        {
            get {
                return _TestCmd;
            }
            set {
                _TestCmd = value;
            }
        }
        public string UserCode
        {
            get {
                return _UserCode;
            }
            set {
                _UserCode = value;
            }
        }
        public string PassWord
        {
            get {
                return _PassWord;
            }
            set {
                _PassWord = value;
            }
        }
        public bool NoProtect
        {
            get {
                return _NoProtect;
            }
            set {
                _NoProtect = value;
            }
        }
        public string SetUpFile
        {
            get {
                return _SetUpFile;
            }
            set {
                _SetUpFile = value;
            }
        }
        public string NewVersion
        {
            get {
                return _NewVersion;
            }
            set {
                _NewVersion = value;
            }
        }
        public int RetCode
        {
            get {
                return _retCode;
            }
            set {
                _retCode = value;
            }
        }
        public int ProductCdESCON
        {
            get { return _ProductCdESCON; }
            set { _ProductCdESCON = value; }
        }
        public uint FeatureMapESCON
        {
            get { return _FeatureMapESCON; }
            set { _FeatureMapESCON = value; }
        }

        /// <summary>
        /// Runs the whole check for the current ProductKbn. It returns false when the connection
        /// check fails, setting RetCode 888 in no-protect mode. It returns true when the no-protect
        /// limit has passed or, for product 1, when support is off. Otherwise it returns the
        /// StartUpDate result for product 1, or false for products 0 and 2, whose outcome is
        /// carried in RetCode, SetUpFile and NewVersion.
        /// </summary>
        public Boolean UpdateCheck(string strCheckPath="")
        {
            bool bRet = false;
            frmUpCheck frmCheck = new frmUpCheck();
            if (_ProductKbn == "1")
            {
                frmCheck.Show();
            }
            // The third argument is true for products 0 and 2. ProductKbn must parse as an
            // integer, or this throws.
            if (frmCheck.CheckConnection(TestCmd, Int32.Parse(ProductKbn), _ProductKbn == "0" || _ProductKbn == "2") != AspUpChkNet2.Classes.Constants.ENDSTATE_CONNECT)
            {
                if (_ProductKbn == "1")
                {
                    frmCheck.Close();
                }
                if (NoProtect)
                {
                    RetCode = 888;
                }
                return (false);
            }

            // One instance serves both the support check and the update check, so the majordata
            // loaded by the first is seen by the second.
            AspUpChkNet upchange = new AspUpChkNet();
            bool isUpdateCheck = false;
            switch (_ProductKbn)
            {
                case ("0"):
                    upchange.CheckSupportServiceE(AppCode, this);
                    if (NoProtect && RetCode == 888)
                    {
                        return (true);
                    }
                    isUpdateCheck = upchange.CheckUpdateE(this);
                    break;
                case ("1"):
                    upchange.CheckSupportServiceP(AppCode, this, TestCmd);
                    if ((NoProtect && RetCode == 888) || !Globals.bSupport)
                    {
                        return (true);

                    }
                    isUpdateCheck = upchange.CheckUpdateP(this);
                    break;
                case ("2"):
                    upchange.CheckSupportServiceS(AppCode, this);
                    if (NoProtect && RetCode == 888)
                    {
                        return (true);
                    }
                    isUpdateCheck = upchange.CheckUpdateE(this);
                    break;
            }
            // Only product 1 starts the download from here.
            if (isUpdateCheck && _ProductKbn == "1")
            {
                bRet = upchange.StartUpDate(this);
            }
            else
            {
                bRet = false;
            }
          
            return (bRet);
        }

        // xmlのアップデート確認
        public XmlReader UpdateIzonXml(string xmlnm, DateTime xmlClientDT)
        {
            // Returns a reader for a newer server copy of the named XML. It returns null when
            // offline, when the server reports no update, or when the client copy is not older
            // than the server timestamp.
            XmlReader retReader = null;

            frmUpCheck frmCheck = new frmUpCheck();
            if (frmCheck.CheckConnection(TestCmd, Int32.Parse(ProductKbn), _ProductKbn == "0" || _ProductKbn == "2") != AspUpChkNet2.Classes.Constants.ENDSTATE_CONNECT)
            {
                return retReader;
            }

            string productName; //商品区分により異なる 

            InternetXmlDoc ixmlDoc = new InternetXmlDoc();
            InternetManger im = InternetManger.GetInstance();

            switch (_ProductKbn)
            {
                case "0":
                    productName = "EXCEED";
                    break;
                case "1":
                    productName = "PRIM";
                    break;
                case "2":
                    productName = "ESCON";
                    break;
                default:
                    productName = string.Empty; //通常較らないはず
                    break;
            }

            // Files are looked up in a folder named after the product, for example UrlIzonXml +
            // "PRIM/" + xmlnm for product 1. An unknown ProductKbn uses the base URL followed
            // directly by "/".
            string url = ApiSetting.GetInstance().UrlIzonXml + productName + "/";
            
            bool retIsVersionUp = false;
            string retStrHeader = "";
            DateTime updateFileDT = ixmlDoc.GetUpateDT(url + xmlnm, out retIsVersionUp, out retStrHeader);

            // 更新＋リモート先が存在する場合
            if (retIsVersionUp)
            {
                // Only a client timestamp strictly earlier than the server's triggers the fetch.
                if (System.DateTime.Compare(xmlClientDT, updateFileDT) < 0)
                {
                    retReader = ixmlDoc.GetReaderFromServer(url, xmlnm, im);
                }
            }

            return retReader;
        }

        /// <summary>
        /// Wrapper on a fresh AspUpChkNet. The download needs only SetUpFile from this object, not
        /// majordata, so no earlier generateClass call is required.
        /// </summary>
        public bool StartUpDateExceed()
        {
            AspUpChkNet upchange = new AspUpChkNet();
            return (upchange.StartUpDateExceed(this));
        }

        public bool StartUpDateESCON()
        {
            AspUpChkNet upchange = new AspUpChkNet();
            return (upchange.StartUpDateESCON(this));
        }

        /// <summary>
        /// マイページ
        /// </summary>
        public void myPage(string productKbn, string TestCmd)
        {

            // The TestCmd parameter hides the property of the same name, so the caller's value is
            // used for the connection check. When offline, nothing is opened.
            frmUpCheck frmCheck = new frmUpCheck();
            if (frmCheck.CheckConnection(TestCmd, Int32.Parse(productKbn), productKbn == "0" || productKbn == "2") != AspUpChkNet2.Classes.Constants.ENDSTATE_CONNECT)
            {
                return;
            }
            Classes.PostOpenBrowser op = new Classes.PostOpenBrowser();
            string url = "";
            url = ApiSetting.GetInstance().UrlEcCubeServer + Constants.SITE_MYPAGE_URL;
            op.MyPage(url, Int32.Parse(productKbn));
        }


        /// <summary>
        /// The connection check comes first, and being offline returns false; the license check
        /// then runs on a fresh instance. Unlike myPage, this method uses the TestCmd property.
        /// </summary>
        public bool checkLincese(string productKbn,string productCd,uint featuremap)
        {
            frmUpCheck frmCheck = new frmUpCheck();
            if (frmCheck.CheckConnection(TestCmd, Int32.Parse(productKbn), productKbn == "0" || productKbn == "2") != AspUpChkNet2.Classes.Constants.ENDSTATE_CONNECT)
            {
                return (false);
            }

            AspUpChkNet upchange = new AspUpChkNet();
            return (upchange.CheckLicense(productKbn, productCd, featuremap));
        }
    }
}
