/*
 * Runs the program's main form end to end in a separate mono process built by this class, against
 * the shop fixture, and checks the exit code and the lines the process prints. The harness source
 * is compiled once per test run into a temporary folder that holds copies of the program and its
 * libraries. Every run then gets a fresh home folder, with saved login tokens when asked for and a
 * licence list passed through an environment variable. Each test sets the paid state it needs
 * before running, since the server is shared. The last test instead calls TicketInfomation
 * directly in this process.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using License;
using Xunit;

namespace Tests
{
    /// <summary>
    /// WelvaVex jobs run through frmMainFrame's own flow in a child mono process against the shop stand-in.
    /// The child is a small harness built here: it runs Application.Run(new frmMainFrame()) as Program.Main does,
    /// closes every dialog the flow opens (printing "DIALOG kind title"), and prints the EccubeId the flow chose.
    /// </summary>
    [Collection("shop")]
    public class WelvaVexTests
    {
        /// <summary>
        /// The timer closes every form but the main one each 300 ms, so no dialog can block the
        /// run. An empty WV_LICENSES leaves the store's list as loaded, and uint.Parse needs a
        /// numeric feature map in each entry.
        /// </summary>
        const string Harness = @"
using System; using System.Linq; using System.Collections.Generic; using System.Windows.Forms; using License;
static class Harness
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (WizardSetting.GetInstance() != null) Console.WriteLine(""ECCUBE "" + WizardSetting.GetInstance().EccubeId); };
        var timer = new Timer { Interval = 300 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.OfType<Form>().ToList())
                if (!(f is WelvaVex.frmMainFrame)) { Console.WriteLine(""DIALOG "" + f.GetType().Name + "" "" + f.Text); f.Close(); }
        };
        timer.Start();
        var main = new WelvaVex.frmMainFrame();
        // licences on the machine: ProductCd|FeatureMap|EccubeId|ExpiredDate;...
        string spec = Environment.GetEnvironmentVariable(""WV_LICENSES"");
        if (!string.IsNullOrEmpty(spec))
            LicenseStore.GetInstanse().lstLicense = spec.Split(';').Select(l => l.Split('|'))
                .Select(f => new LicenseData("""", ""1-1"", WizardSetting.GetInstance().CmActId, f[0], uint.Parse(f[1]), f[2], f[3])).ToList();
        Application.Run(main);
    }
}";
        /// <summary>
        /// Lines the harness prints for the two message boxes: DIALOG, the form type, then the
        /// title.
        /// </summary>
        const string Subscription = "DIALOG MessageBoxForm サブスクリプション確認";
        const string ServerError = "DIALOG MessageBoxForm サーバーエラー";

        /// <summary>
        /// gate and the static dir make the harness build happen once per run, although xUnit
        /// creates this class again for every test.
        /// </summary>
        static readonly object gate = new object();
        static string dir;
        readonly ShopServerFixture shop;

        public WelvaVexTests(ShopServerFixture shop)
        {
            this.shop = shop;
            lock (gate)
                if (dir == null) dir = BuildHarness(shop);
        }

        // A copy of WelvaVex.exe and its libraries beside the harness, whose config points at this fixture's server.
        static string BuildHarness(ShopServerFixture shop)
        {
            string d = Path.Combine(Path.GetTempPath(), "welvavex-" + Guid.NewGuid().ToString("N"));
            // Removes the folder when the domain unloads or the process exits; IO and access
            // errors during the delete are ignored.
            EventHandler clean = (s, e) => { try { Directory.Delete(d, true); } catch (IOException) { } catch (UnauthorizedAccessException) { } };
            AppDomain.CurrentDomain.DomainUnload += clean;
            AppDomain.CurrentDomain.ProcessExit += clean;
            shop.CopyPrograms(d, "WelvaVex.exe", "Harness.exe.config");
            // Compiled against the copied program and whichever of LicenseManager.exe or .dll is
            // present. Harness.exe is written into the same folder, so the Harness.exe.config
            // written by CopyPrograms applies to it.
            var p = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll",
                Path.Combine(d, "WelvaVex.exe"), Path.Combine(d, File.Exists(Path.Combine(d, "LicenseManager.exe")) ? "LicenseManager.exe" : "LicenseManager.dll") }, Path.Combine(d, "Harness.exe")) { GenerateExecutable = true };
            CompilerResults r = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(p, Harness);
            // On failure, the compiler output becomes the assert message.
            Assert.False(r.Errors.HasErrors, string.Join("\n", r.Output.Cast<string>()));
            return d;
        }

        // A token for demo, as the login dialog would have stored it.
        string Token()
        {
            using (var wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                string json = wc.UploadString(shop.UrlEcCubeServer + "doLogin.php", "loginId=demo&pwd=demo1234&loginkbn=0");
                // The token is pulled from the doLogin JSON with a regex; when nothing matches,
                // Groups[1].Value is an empty string.
                return Regex.Match(json, "\"token\":\"(\\w+)\"").Groups[1].Value;
            }
        }

        // Runs one job (WelvaVex's own arguments) with a fresh user profile, logged in or not; returns exit code and output.
        Tuple<int, string> Run(string args, bool loggedIn = true, string licences = "")
        {
            string home = Path.Combine(dir, "home-" + Guid.NewGuid().ToString("N"));
            // The profile folder is created at the path the program builds under XDG_DATA_HOME, so
            // the saved session below is found.
            string prop = Path.Combine(home, ".local", "share", "株式会社_サンプル商会", "アクティベーションウィザード", "prop");
            Directory.CreateDirectory(prop);
            if (loggedIn)   // LS session id1/id2, ESCON session id5/id6
                File.WriteAllText(Path.Combine(prop, "PropDataInfo.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><ArrayOfKeyAndValueOfStringString>"
                    + string.Format("<KeyAndValueOfStringString><Key>id1</Key><Value>demo</Value></KeyAndValueOfStringString><KeyAndValueOfStringString><Key>id2</Key><Value>{0}</Value></KeyAndValueOfStringString>", Token())
                    + string.Format("<KeyAndValueOfStringString><Key>id5</Key><Value>demo</Value></KeyAndValueOfStringString><KeyAndValueOfStringString><Key>id6</Key><Value>{0}</Value></KeyAndValueOfStringString>", Token())
                    + "</ArrayOfKeyAndValueOfStringString>");
            var psi = new ProcessStartInfo("mono", "Harness.exe " + args)
            { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
            psi.EnvironmentVariables["HOME"] = home;
            psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
            // The UTF-8 locale and UTF-8 decoding keep the Japanese dialog titles intact for the
            // Contains checks.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["LANG"] = "C.UTF-8";
            psi.EnvironmentVariables["WV_LICENSES"] = licences;
            using (Process p = Process.Start(psi))
            {
                // Output is read asynchronously before waiting, so a full pipe cannot stall the
                // child; a run longer than 60 s is killed and fails with TimeoutException.
                var output = p.StandardOutput.ReadToEndAsync();
                if (!p.WaitForExit(60000)) { p.Kill(); throw new TimeoutException(args); }
                return Tuple.Create(p.ExitCode, output.Result);
            }
        }

        [Fact]
        public void WrongArgumentCountExits9()
        {
            // Five arguments make the program exit with 9 before it opens any dialog.
            var r = Run("P001 1 1 0 0");
            Assert.Equal(9, r.Item1);
            Assert.DoesNotContain("DIALOG", r.Item2);
        }

        [Fact]
        public void DirectActivationWithoutTokenAsksForLogin()
        {
            var r = Run("P001 1 1 0 0 1", loggedIn: false);
            Assert.Contains("DIALOG frmLogin", r.Item2);
            Assert.Equal(0, r.Item1);   // the dialog closed without a login counts as Cancel
        }

        [Theory]
        [InlineData(false, 0, Subscription)]
        [InlineData(true, 8, ServerError)]   // paid: the ticket order behind it is refused
        public void DirectActivationChecksTheSubscription(bool paid, int exit, string dialog)
        {
            // Unpaid shows the subscription message and exits 0; paid passes that check, the
            // refused ticket order shows the server error, and the exit is 8.
            shop.SetPaid("demo", paid);
            var r = Run("P001 1 1 0 0 1");
            Assert.Contains(dialog, r.Item2);
            Assert.Equal(exit, r.Item1);
        }

        [Fact]
        public void DirectReleaseWithNoLicenceOfTheProductEnds()
        {
            var r = Run("P001 1 3 0 0 1");
            Assert.DoesNotContain("DIALOG", r.Item2);
            Assert.Equal(0, r.Item1);
        }

        [Fact]
        public void SoftKind2SkipsTheSubscriptionAndItsOrderIsRefused()
        {
            shop.SetPaid("demo", false);
            // With 2 as the fifth argument the subscription message never appears, even unpaid,
            // and the refused order still gives exit 8.
            var r = Run("P001 1 1 0 2 1");
            Assert.DoesNotContain(Subscription, r.Item2);
            Assert.Contains(ServerError, r.Item2);
            Assert.Equal(8, r.Item1);
        }

        // BridaNo's frmLoadingDialog form: ProductCd FeatureCd ActivateKbn Dongle Productkbn TEST_MODE 1 rental FltingMode 0
        [Theory]
        [InlineData(1, 0, false, 0, Subscription)]
        [InlineData(1, 1, false, 0, Subscription)]
        [InlineData(1, 0, true, 8, ServerError)]
        [InlineData(1, 1, true, 8, ServerError)]
        [InlineData(3, 0, false, 0, null)]   // release: no licence of this product on the machine
        [InlineData(3, 1, false, 0, null)]
        public void LauncherActivateAndRelease(int kbn, int rental, bool paid, int exit, string dialog)
        {
            shop.SetPaid("demo", paid);
            // The format places kbn third and rental eighth in the ten-argument form.
            var r = Run(string.Format("P001 1 {0} 0 0 1 1 {1} 0 0", kbn, rental));
            if (dialog == null) Assert.DoesNotContain("DIALOG", r.Item2); else Assert.Contains(dialog, r.Item2);
            Assert.Equal(exit, r.Item1);
        }

        [Fact]
        public void ActivationFirstReleasesTheLowerPurchasedLicence()
        {
            shop.SetPaid("demo", true);
            // Product P001 has purchased features 1 and 8 and rental feature 2. Activating feature
            // 4, the flow chooses P1, the purchased licence below 4, as the one to release first.
            var r = Run("P001 4 1 0 0 1 1 0 0 0", licences: "P001|1|P1|;P001|2|R2|2030/12/31;P001|8|P8|");
            Assert.Contains("ECCUBE P1\n", r.Item2);   // its release order is refused by the stand-in
            Assert.Equal(8, r.Item1);
        }

        [Theory]
        [InlineData(0, "P4")]   // purchased: no ExpiredDate
        [InlineData(1, "R4")]   // rental: with an ExpiredDate
        public void ReleaseSplitsPurchasedAndRentalByExpiredDate(int rental, string eccubeId)
        {
            // Both licences have feature 4; the rental argument decides which one the release
            // picks: P4 with an empty ExpiredDate, or R4 with a date.
            var r = Run("P001 4 3 0 0 1 1 " + rental + " 0 0", licences: "P001|4|R4|2030/12/31;P001|4|P4|");
            // The trailing newline makes the match exact, so a longer id starting with the same
            // letters cannot pass.
            Assert.Contains("ECCUBE " + eccubeId + "\n", r.Item2);
            Assert.Equal(0, r.Item1);
        }

        [Fact]
        public void TicketIsNotValidatedWhenTheGatewayRefuses()
        {
            // The same ticket result goes to both TicketInfomation constructors, and setWibuInfo
            // must throw ServerErrException of type ServerResultError1 from each.
            var ticket = new BelratiaApiResult.ticketIdResult("1:T1", "1:ITEM", "1:E1");
            foreach (var t in new[] { new TicketInfomation(null, ticket), new TicketInfomation(null, ticket, 0, 5) })
            {
                var ex = Assert.Throws<ServerErrException>(() => t.setWibuInfo());
                Assert.Equal(License.WibuLcGatewayApi.JsonReturnType.ServerResultError1, ex.ErrType);
            }
        }
    }
}
