using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using AspUpChkNet2;
using Xunit;

namespace Tests
{
    /// <summary>
    /// RunVerCheck2's jobs through its own code and AspUpChkNet2, against the shop stand-in's version and dependency XMLs
    /// (the products are taken as installed at 3.1.3.0). EXCEED/ESCON checks open no dialog; the download dialog closes itself.
    /// </summary>
    [Collection("shop")]
    public class RunVerCheckTests
    {
        private readonly ShopServerFixture shop;

        public RunVerCheckTests(ShopServerFixture shop)
        {
            // TEST_SERVER gets only the host and port of the fixture URL, while the other three
            // settings are full URLs under it.
            this.shop = shop;
            // AspUpChkNet2's test-mode settings, read when its first update check makes api.ApiSetting
            AspUpChkNet2.Properties.Settings s = AspUpChkNet2.Properties.Settings.Default;
            s["UrlCheck"] = shop.UrlCheck;
            s["UrlEcCubeServer"] = shop.UrlEcCubeServer;
            s["TEST_SERVER"] = new Uri(shop.BaseUrl).Authority;
            s["UrlIzoXml"] = shop.BaseUrl + "ConChk/";
        }

        private static CUpdateCheck Check(string appCode, string appVer, string kbn = "0", bool noProtect = false)
        {
            // TestCmd is set on every check; ProductKbn defaults to "0", and NoProtect is set only
            // by the 888 test.
            CUpdateCheck c = new CUpdateCheck { AppCode = appCode, AppVer = appVer, ProductKbn = kbn, TestCmd = "SOGOTEST", NoProtect = noProtect };
            c.UpdateCheck("");
            return c;
        }

        private void LogIn(bool paid)
        {
            int status;
            Assert.True(shop.Login("demo", "demo1234", 0, out status));
            // Login and paid state are separate steps: the login gives the library a session, and
            // SetPaid changes what the shop reports for demo.
            shop.SetPaid("demo", paid);
        }

        [Fact]
        public void NoArgumentsExits999()
        {
            // The program is started through mono with its quoted path and no arguments at all.
            using (Process p = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(ShopServerFixture.Root, "bin", "RunVerCheck2.exe") + "\"") { UseShellExecute = false }))
            {
                Assert.True(p.WaitForExit(60000));
                // Exit codes on Unix-like systems keep only the low byte, so 999 is seen as 999 &
                // 0xFF = 231.
                Assert.Equal(999 & 0xFF, p.ExitCode);
            }
        }

        [Fact]
        public void DependencyXmlIsRefreshedWhenTheServerCopyIsNewer()
        {
            // Without MONO_IOMAP the program's installPath + "\" + name is the file "izon\<name>" beside the folder "izon".
            string dir = Path.Combine(Path.GetTempPath(), "rvc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "izon"));
            string local = Path.Combine(dir, "izon\\UpdateCheck_8211.xml");
            File.WriteAllText(local, "<?xml version=\"1.0\" encoding=\"utf-8\"?><UpdateCheckListXml parentAppcode=\"50\" parentProductCd=\"8211\" parentFeatureMap=\"32\" parentProductNm=\"old\" />");
            // The year-2000 timestamp makes any server copy count as newer.
            File.SetLastWriteTime(local, new DateTime(2000, 1, 1));
            try
            {
                Type program = typeof(RunVerCheck2.Classes.UpCheckStore).Assembly.GetType("RunVerCheck2.Program");
                // The arguments are the folder, the file name, "0" and the test command; the
                // method is private and static, hence the reflection.
                program.GetMethod("updIzonXML", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Path.Combine(dir, "izon"), "UpdateCheck_8211.xml", "0", "SOGOTEST" });
                // The local file had no ListItem elements, so three of them show that the server
                // copy replaced it.
                Assert.Equal(3, Regex.Matches(File.ReadAllText(local), "<ListItem ").Count);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void UnpaidSupportMarksEachListedProduct777()
        {
            LogIn(false);
            CUpdateCheck parent = Check("50", "3.1.3.0");
            Assert.Equal(777, parent.RetCode);
            Assert.Equal("3.1.4.0", parent.NewVersion);
            // no update for this one: it is not listed (NewVersion "")
            CUpdateCheck child = Check("58", "3.1.3.0");
            Assert.Equal(777, child.RetCode);
            Assert.Equal("", child.NewVersion);
        }

        [Fact]
        public void LowerThanGuaranteedVersionAsksForReinstallOrNewVersion()
        {
            LogIn(true);
            CUpdateCheck reinstall = Check("51", "3.1.3.0");
            Assert.Equal(111, reinstall.RetCode);
            Assert.Equal("3.1.3.5", reinstall.NewVersion);
            CUpdateCheck newVersion = Check("62", "3.1.3.0");
            Assert.Equal(222, newVersion.RetCode);
            Assert.Equal("3.2.0.0", newVersion.NewVersion);
        }

        [Fact]
        public void NoProtectPastUseDateGives888()
        {
            // With NoProtect, app 50 gets 888 and app 51 does not, so the result follows each
            // app's server data, not NoProtect alone.
            Assert.Equal(888, Check("50", "3.1.3.0", noProtect: true).RetCode);
            Assert.NotEqual(888, Check("51", "3.1.3.0", noProtect: true).RetCode);
        }

        [Fact]
        public void PaidNewerLatestVersionIsListedAndDownloaded()
        {
            LogIn(true);
            CUpdateCheck c = Check("50", "3.1.3.0");
            // Paid and behind the latest version gives 1, with SetUpFile as a path on the shop
            // server.
            Assert.Equal(1, c.RetCode);
            Assert.Equal("/software/exceed/sample_setup_3140.zip", c.SetUpFile);
            try
            {
                Assert.True(c.StartUpDateExceed());
                // The download must match the server's file byte for byte; the finally block
                // removes it whatever the outcome.
                Assert.Equal(File.ReadAllBytes(Path.Combine(shop.DataDir, "software", "exceed", "sample_setup_3140.zip")), File.ReadAllBytes(c.DownloadFile));
            }
            finally
            {
                File.Delete(c.DownloadFile);
            }
        }

        [Fact]
        public void OkOnThePaidUpdateListDownloadsTheUpdateThoughTheParentCannotBeEnded()
        {
            // Run as the program from a copy pointed at this test's stand-in; the parent lookup (WMI) throws under Mono,
            // as it does on Windows when the parent has already exited. Return answers the list (OK) and the closing message.
            LogIn(true);
            string dir = Path.Combine(shop.DataDir, "rvc-install");
            shop.CopyPrograms(dir, "RunVerCheck2.exe", "RunVerCheck2.exe.config");
            Directory.CreateDirectory(Path.Combine(dir, "izon"));
            Directory.CreateDirectory(Path.Combine(dir, "sample"));
            File.Copy(Path.Combine(ShopServerFixture.Root, "bin", "sample", "SampleProduct.exe"), Path.Combine(dir, "sample", "SampleProduct.exe"));
            // The ini maps section 8211_32 to the sample program with app id 50 and kind 0, the
            // same values as the dependency XML's parent attributes.
            File.WriteAllText(Path.Combine(dir, "MenuLauncher.ini"), "[8211_32]\nExeName=SampleProduct.exe\nAppPath=./sample\nProductName=A\nAppId=50\nProductKbn=0\n");
            File.WriteAllText(Path.Combine(dir, "izon", "UpdateCheck_8211.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><UpdateCheckListXml parentAppcode=\"50\" parentProductCd=\"8211\" parentFeatureMap=\"32\" parentProductNm=\"A\" />");
            var psi = new ProcessStartInfo("mono", "RunVerCheck2.exe ./izon/UpdateCheck_8211.xml SOGOTEST") { WorkingDirectory = dir, UseShellExecute = false };
            // MONO_IOMAP lets the program's backslash paths resolve; XDG_DATA_HOME and TMPDIR keep
            // its profile data and temporary files inside the test folder.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["XDG_DATA_HOME"] = dir;
            psi.EnvironmentVariables["TMPDIR"] = dir;
            try
            {
                using (Process p = Process.Start(psi))
                {
                    // Every 2 seconds, up to 60 times (about two minutes), a Return key press
                    // answers whatever dialog has focus; the loop ends as soon as the process
                    // exits.
                    for (int i = 0; i < 60 && !p.WaitForExit(2000); i++) Process.Start("xdotool", "key Return").WaitForExit();
                    Assert.True(p.HasExited, "RunVerCheck2 did not end");
                    Assert.Equal(0, p.ExitCode);
                }
                // The setup archive in the install folder shows that the download went through
                // after OK.
                Assert.True(File.Exists(Path.Combine(dir, "sample_setup_3140.zip")));
            }
            finally
            {
                shop.SetPaid("demo", false);
            }
        }

        [Fact]
        public void FourPartVersionsCompareInOrder()
        {
            LogIn(true);
            // server latest 3.1.2.5 is older than 3.1.3.0, guaranteed 3.1.3.5 is older than 3.1.4.0
            Assert.Equal(0, Check("58", "3.1.3.0").RetCode);
            Assert.Equal(1, Check("58", "3.1.2.4").RetCode);
            Assert.Equal(0, Check("51", "3.1.4.0").RetCode);
        }

        [Fact]
        public void SupportCheckFollowsTheOptionKind()
        {
            // EXCEED option 1: the option subscription decides; ESCON option 1: never supported
            LogIn(false);
            Assert.Equal(777, Check("64", "3.1.3.0").RetCode);
            shop.SetPaid("demo", true);
            Assert.Equal(1, Check("64", "3.1.3.0").RetCode);
            // The kind-2 check passes its own product code and feature map, and still gets 777
            // even though demo is now paid.
            CUpdateCheck escon = new CUpdateCheck { AppCode = "70", AppVer = "3.1.3.0", ProductKbn = "2", TestCmd = "SOGOTEST", ProductCdESCON = 9001, FeatureMapESCON = 8 };
            escon.UpdateCheck("");
            Assert.Equal(777, escon.RetCode);
        }
    }
}
