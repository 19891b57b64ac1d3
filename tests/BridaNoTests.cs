/*
 * Drives the launcher's WinForms screens in process under xUnit, and checks labels, grid rows,
 * button states, saved settings and files that child processes write. It reaches private fields,
 * handlers and methods by reflection. The constructor turns on test mode, points the settings at
 * the shop fixture and signs out. It then rewrites the fixture's menu and version files and builds
 * a fresh working folder holding res files, an INI of installed entries and a touch link. Dispose
 * puts the working directory, the licence list and the paid flag back, then deletes the folder.
 * Start signs in and opens the main frame, caching the apps form and grid that Click and Buttons
 * use. Answering records and closes modal dialogs while a handler runs, so handlers that show
 * dialogs return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using BridaNo;
using BridaNo.Classes;
using BridaNo.XmlClasses;
using C1.Win.C1FlexGrid;
using BelratiaEcCubeApi = License.BelratiaEcCubeApi;
using BelratiaLoginSession = License.BelratiaLoginSession;
using LicenseData = License.LicenseData;
using LicenseStore = License.LicenseStore;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BridaNo's jobs in process, through its own screens, against the shop stand-in's menu. Each test runs in its own
    /// working folder (the install path is "" under Mono) with res/ and a MenuLauncher.ini; the test answers the dialogs.
    /// </summary>
    [Collection("shop")]
    public class BridaNoTests : IDisposable
    {
        /// <summary>
        /// The launcher's assembly; its types that the tests do not reference directly (ApiSetting,
        /// Settings, Serializer) and its resources are looked up by name here.
        /// </summary>
        private static readonly Assembly BridaNoExe = typeof(frmMainFrame).Assembly;
        /// <summary>
        /// Matches private and public, static and instance members, so private handlers and the
        /// frame's static timer field are found.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Shared across the "shop" collection; xUnit runs tests of one collection one after
        /// another, which matters because the login sessions, XmlDataStore and LicenseStore are
        /// process-wide singletons.
        /// </summary>
        private readonly ShopServerFixture shop;
        /// <summary>
        /// Captured before the constructor changes the current directory; Dispose restores it and
        /// the update test copies WelvaVex.exe from it.
        /// </summary>
        private readonly string oldDir = Environment.CurrentDirectory;
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each test instance gets a new
        /// folder under the temp path.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "bridano-" + Guid.NewGuid().ToString("N"));
        private frmApps apps;
        /// <summary>
        /// apps and grid are set only by Start; Click without an explicit grid, and Buttons, need
        /// Start to have run first.
        /// </summary>
        private C1FlexGrid grid;

        /// <summary>
        /// xUnit builds a new instance for every test, so this setup and Dispose wrap each test.
        /// </summary>
        public BridaNoTests(ShopServerFixture shop)
        {
            this.shop = shop;
            // What "BridaNo.exe SOGOTEST" and its config set: test mode, the test site at this run's stand-in.
            BridaNoExe.GetType("BridaNo.ApiSetting").GetProperty("TEST_MODE").SetValue(null, true);
            // The settings object is read through the static Default property by reflection and
            // indexed by setting name; the assignment is in memory.
            var settings = (System.Configuration.SettingsBase)BridaNoExe.GetType("BridaNo.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["UrlCheck"] = shop.BaseUrl;
            // Clears any session an earlier test left, so every test begins signed out until it
            // signs in itself.
            BelratiaEcCubeApi.GetEcCubeApi().doLogout();
            // The menu's URLs name the stand-in's usual port; this run's stand-in listens elsewhere. Product 102's recent
            // files are read from a key of the tests' own.
            Rewrite(Path.Combine(shop.DataDir, "launcher", "app.xml"), "http://127.0.0.1:18080/", shop.BaseUrl);
            Rewrite(Path.Combine(shop.DataDir, "software", "exceed", "version.xml"), @"ExampleVendor\BOXCUL6\", @"ExampleVendor\BridaNoTests\");
            // The INI reader's native library is built into bin/ only; it is looked up beside the (shadow-copied) exe.
            string ini = Path.Combine(Path.GetDirectoryName(BridaNoExe.Location), "libkernel32ini.so");
            // Copied only when absent, because File.Copy without overwrite throws on an existing
            // file.
            if (!File.Exists(ini)) File.Copy(Path.Combine(ShopServerFixture.Root, "bin", "libkernel32ini.so"), ini);
            // Creates the per-test folder and its res subfolder in one call.
            Directory.CreateDirectory(Path.Combine(dir, "res"));
            // Only the top-level files of bin/res are copied; subfolders are not.
            foreach (string f in Directory.GetFiles(Path.Combine(ShopServerFixture.Root, "bin", "res")))
                File.Copy(f, Path.Combine(dir, "res", Path.GetFileName(f)));
            // Installed: 102 (Exceed, the "installed program" is touch, which leaves a trace), 201 in its older
            // FeatureMap 2 (Prime), 301 twice (ESCON, exe_no 0 and 1); the empty section is skipped.
            File.WriteAllText(Path.Combine(dir, "MenuLauncher.ini"), Ini("102_64", "touch", dir, "BridaNoTest", 0) + Ini("301_2_1", "b", "/usr/bin", "ES2", 2)
                + Ini("201_2", "c", "/usr/bin", "PM1", 1) + Ini("301_2", "d", "/usr/bin", "ES1", 2) + "[999_1]\n");
            // Gives the test folder an executable named touch, so AppPath plus ExeName of the 102
            // entry resolves to /usr/bin/touch.
            Sh("ln", "-s /usr/bin/touch " + Path.Combine(dir, "touch"));
            // Set last, after every file exists; the launcher's relative paths (res/,
            // MenuLauncher.ini, saved settings) then resolve inside the test folder.
            Environment.CurrentDirectory = dir;
        }

        /// <summary>
        /// Undoes the process-wide state the tests change, so the next test starts from the same
        /// point.
        /// </summary>
        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            // Replaces the licence list with a new empty one instead of clearing the list a test
            // handed in.
            LicenseStore.GetInstanse().lstLicense = new List<LicenseData>();
            // Tests that mark the account paid would otherwise leak that into the next test
            // through the shared fixture.
            shop.SetPaid("demo", false);
            // Recursive delete, which also removes symlinks, data files and saved settings made
            // inside the folder.
            Directory.Delete(dir, true);
        }

        private static string Ini(string section, string exe, string path, string appId, int kbn)
        {
            // The section name doubles as ProductName; lines end in \n only, and every key is
            // written even when the value is empty.
            return string.Format("[{0}]\nExeName={1}\nAppPath={2}\nProductName={0}\nAppId={3}\nProductKbn={4}\n", section, exe, path, appId, kbn);
        }

        private static void Sh(string cmd, string args)
        {
            // UseShellExecute false starts the program directly with the whole argument string;
            // waiting for exit makes sure the link or mode change exists before the next step.
            using (var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(cmd, args) { UseShellExecute = false })) p.WaitForExit();
        }

        private static void Rewrite(string file, string from, string to)
        {
            // Replace changes every occurrence; when from is absent, the file is written back
            // unchanged.
            File.WriteAllText(file, File.ReadAllText(file).Replace(from, to));
        }

        private static string Res(string name)
        {
            // A new ResourceManager per call; GetString uses the current UI culture and gives null
            // for an unknown name, which an Assert.Equal would then compare.
            return new ResourceManager("BridaNo.Properties.Resources", BridaNoExe).GetString(name);
        }

        // A member of the form's class or of a base class (frmTemplate).
        private static T Member<T>(object form, Func<Type, T> get) where T : MemberInfo
        {
            // Walks from the form's own type through its base types and returns the first non-null
            // match; the name must exist somewhere up the chain, because past System.Object the
            // type becomes null.
            for (Type t = form.GetType(); ; t = t.BaseType) if (get(t) != null) return get(t);
        }

        private static T Field<T>(object form, string name)
        {
            // The stored value is cast to T, so a wrong T throws InvalidCastException.
            return (T)Member(form, t => t.GetField(name, Any)).GetValue(form);
        }

        private static object Call(object form, string name, params object[] args)
        {
            // GetMethod by name alone, so the name must not be overloaded in the class where it is
            // found, or reflection throws AmbiguousMatchException.
            return Member(form, t => t.GetMethod(name, Any)).Invoke(form, args);
        }

        // A button, menu or link handler.
        private static void Press(object form, string handler, object sender = null)
        {
            // Finds the handler by name, as Call does, including private handlers declared in a
            // base form.
            MethodInfo m = Member(form, t => t.GetMethod(handler, Any));
            // The handler's second parameter decides the event args: EventArgs gets
            // EventArgs.Empty and any other type gets a LinkLabelLinkClickedEventArgs with no
            // link, so only those two kinds of handler can be pressed.
            m.Invoke(form, new[] { sender, m.GetParameters()[1].ParameterType == typeof(EventArgs) ? EventArgs.Empty : new LinkLabelLinkClickedEventArgs(null) });
        }

        // Runs a job whose modal dialogs are answered as a person would (default OK); returns "type:caption:contents"
        // of each. Dialogs that close themselves are left alone.
        private static List<string> Answering(Action job, Action<Form> answer = null)
        {
            // Grows in the order the dialogs appear; the callers assert on both order and count.
            var seen = new List<string>();
            // HashSet.Add returns false for a form already handled, so a dialog still closing on a
            // later tick is not recorded or answered twice.
            var done = new HashSet<Form>();
            // Loading and progress forms close on their own and are never recorded, which is why a
            // job that only shows these gives an empty list.
            var self = new[] { typeof(frmDspLoading), typeof(frmLoadingDialog), typeof(frmDownLoad), typeof(LicenseManager.frmActivateLoading) };
            // A WinForms timer ticks through the message loop; a modal ShowDialog inside the job
            // keeps pumping messages, so the tick runs while the dialog is up.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // The ToList snapshot is needed because answering closes forms and changes
                    // Application.OpenForms during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !self.Contains(f.GetType()) && done.Add(f)).ToList())
                    {
                        // Recorded before answering, so the text is read while the dialog is still
                        // filled in.
                        seen.Add(f.GetType().Name + ":" + f.Text + ":" + Contents(f));
                        // Setting DialogResult on a modal form closes it; a custom answer may
                        // instead click buttons or run nested dialogs.
                        if (answer != null) answer(f); else f.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                // Runs synchronously; when it returns the using disposes the timer, so no tick
                // fires afterwards.
                job();
            }
            return seen;
        }

        private static string Contents(Control c)
        {
            // Recurses through child controls: a ListView gives its rows (subitems joined by ",",
            // rows by ";"), a RadioButton gives its own text, and any other control gives only
            // what its children give, so label texts do not appear. Empty parts are dropped; a
            // panel holding radio buttons A and B gives "A|B".
            return string.Join("|", c.Controls.Cast<Control>().Select(x => x is ListView
                ? string.Join(";", ((ListView)x).Items.Cast<ListViewItem>().Select(i => string.Join(",", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))))
                : x is RadioButton ? x.Text : Contents(x)).Where(s => s != ""));
        }

        // Fills the login screen and presses ログイン; returns the two error labels.
        private static string[] PressLogin(frmLogin login, string id, string pwd, string esconId = null, string esconPwd = null)
        {
            Field<TextBox>(login, "c1txtLoginID").Text = id;
            Field<TextBox>(login, "c1txtPwd").Text = pwd;
            // The box is ticked only when separate second-session credentials are given, matching
            // whether the ESCON id and password boxes are filled.
            Field<CheckBox>(login, "chkSameESCON").Checked = esconId != null;
            Field<TextBox>(login, "c1TxtESCONLoginId").Text = esconId ?? "";
            Field<TextBox>(login, "c1TxtESCONPwd").Text = esconPwd ?? "";
            Press(login, "c1btnLogin_Click_1");
            // Element 0 is the main login error and element 1 the second-step error; both are read
            // after the handler has finished.
            return new[] { Field<Label>(login, "lblLoginErr").Text, Field<Label>(login, "lblLoginErrESCON").Text };
        }

        // Signs in (the ESCON session too unless told not to) and opens the launcher on its apps screen.
        private frmMainFrame Start(bool esconToo = true)
        {
            int status;
            // Kind 0 is the main session; Login reports through status, which is not checked.
            Assert.True(shop.Login("demo", "demo1234", 0, out status));
            // Kind 2 signs in the second session; Start(false) leaves it signed out so a test can
            // go through the launcher's own sign-in.
            if (esconToo) Assert.True(shop.Login("demo", "demo1234", 2, out status));
            // With a session already present, Show goes straight to the apps screen, as
            // Assert.True(apps.Visible) checks.
            var main = new frmMainFrame();
            main.Show();
            apps = Apps(main);
            grid = Field<C1FlexGrid>(apps, "fxgApps");
            Assert.True(apps.Visible);
            return main;
        }

        private static frmApps Apps(frmMainFrame main)
        {
            // Single throws unless the frame holds exactly one apps form.
            return main.Controls.OfType<frmApps>().Single();
        }

        // A left click on a grid cell, as the mouse gives it. The grid is painted first: the launcher fills its hidden
        // columns while drawing.
        private void Click(C1FlexGrid grid, int row, int col = 1)
        {
            // Refresh plus DoEvents forces the paint that fills the hidden columns the click
            // handler reads.
            grid.Refresh();
            Application.DoEvents();
            // Sums the heights of the rows above, then goes 2 pixels into the cell: for row 1 with
            // a 20-pixel row 0, y is 22.
            int y = Enumerable.Range(0, row).Sum(r => grid.Rows[r].Height) + 2;
            // Only columns that are visible and wider than zero count, matching what is drawn;
            // with the default col 1, x is row-header width plus 2.
            int x = Enumerable.Range(0, col).Where(c => grid.Cols[c].Visible && grid.Cols[c].Width > 0).Sum(c => grid.Cols[c].Width) + 2;
            var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            // The protected OnMouseDown is found on Control, and Invoke dispatches to the grid's
            // override, so the grid handles it as a real press.
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(grid, new object[] { e });
            typeof(Control).GetMethod("OnMouseClick", Any).Invoke(grid, new object[] { e });
        }

        // Enabled state of 開く, ライセンス認証, ライセンス解除, インストール, アンインストール.
        private string Buttons()
        {
            // One character per button, in the order listed; "10001", for example, means only open
            // and uninstall are enabled.
            return string.Concat(new[] { "c1BtnOpen", "c1BtnActivate", "c1BtnDeActivate", "c1BtnInstall", "c1BtnUnInstall" }.Select(b => Field<Button>(apps, b).Enabled ? "1" : "0"));
        }

        // The launcher's own (internal) store of its settings, menulaucher/data/NAME.obj.
        private static T Load<T>(string name)
        {
            // Builds Serializer.DeSerialize<T> at run time and reads the saved object by its base
            // name.
            return (T)BridaNoExe.GetType("BridaNo.Classes.Serializer").GetMethod("DeSerialize").MakeGenericMethod(typeof(T)).Invoke(null, new object[] { name });
        }

        private static bool Wait(Func<bool> done)
        {
            // Polls up to 50 times, 100 ms apart, so about five seconds, then returns a final
            // check so a late success still counts.
            for (int i = 0; i < 50 && !done(); i++) System.Threading.Thread.Sleep(100);
            return done();
        }

        private static void Licences(params LicenseData[] licences)
        {
            // Replaces the singleton's list with exactly these licences; Dispose sets it back to
            // empty.
            LicenseStore.GetInstanse().lstLicense = licences.ToList();
        }

        [Fact]
        public void StartWithoutTokenShowsLoginAndTheTwoStepLoginShowsTheApps()
        {
            // Without a token in the session, the frame opens on the login screen; using disposes
            // it at the end.
            using (var main = new frmMainFrame())
            {
                main.Show();
                frmLogin login = main.Controls.OfType<frmLogin>().Single();
                Assert.True(login.Visible);
                Assert.False(Apps(main).Visible);
                // Each press adds one missing piece, so the error moves from empty id, to empty
                // password, to wrong credentials.
                Assert.Equal(Res("RES_LOGIN_LOGINID_EMPTY_MSG"), PressLogin(login, "", "")[0]);
                Assert.Equal(Res("RES_LOGIN_PWD_EMPTY_MSG"), PressLogin(login, "demo", "")[0]);
                Assert.Equal(Res("RES_LOGIN_INF_INVALID_MSG"), PressLogin(login, "demo", "wrong")[0]);
                Assert.False(Apps(main).Visible);

                // The box for separate credentials is unticked, so the main account signs in both
                // sessions, as the two LoginId checks show.
                Assert.Equal(new[] { "", "" }, PressLogin(login, "demo", "demo1234"));
                Assert.True(Apps(main).Visible);
                Assert.False(login.Visible);
                Assert.Equal("demo", BelratiaLoginSession.GetInstance().LoginId);
                Assert.Equal("demo", BelratiaLoginSession.GetInstanceForESCON().LoginId);
                // Category 3 holds the second session's products once both sessions are in.
                Assert.Contains(XmlDataStore.GetInstanse().all_data.Apps.GetAppInfo(3).apps_detail, a => a.ProductName.Contains("エスコン"));
            }
        }

        [Fact]
        public void TheSecondLoginUsesTheEsconAccountAndACode8IdGoesIntoTheBoxThatWasUsed()
        {
            using (var main = new frmMainFrame())
            {
                main.Show();
                frmLogin login = main.Controls.OfType<frmLogin>().Single();
                // The main account signs in first; a wrong ESCON password then fails the second step only.
                Assert.Equal(new[] { "", Res("RES_LOGIN_INF_INVALID_MSG") }, PressLogin(login, "demo", "demo1234", "escon", "wrong"));
                Assert.False(Apps(main).Visible);
                // "renamed" answers code 8 even on the client's retry: the new id goes into the ESCON box only.
                string moved = Res("RES_LOGIN_PREID_ERR_MSG").Replace("{0}", "renamed");
                Assert.Equal(new[] { "", moved }, PressLogin(login, "demo", "demo1234", "oldrenamed", "renamed1234"));
                Assert.Equal("renamed", Field<TextBox>(login, "c1TxtESCONLoginId").Text);
                Assert.Equal("demo", Field<TextBox>(login, "c1txtLoginID").Text);
                // With no second-step id, the code-8 reply concerns the main account, so the new
                // id goes into the main id box instead.
                Assert.Equal(moved, PressLogin(login, "oldrenamed", "renamed1234")[0]);
                Assert.Equal("renamed", Field<TextBox>(login, "c1txtLoginID").Text);

                Assert.Equal(new[] { "", "" }, PressLogin(login, "demo", "demo1234", "escon", "escon1234"));
                Assert.True(Apps(main).Visible);
                Assert.Equal("escon", BelratiaLoginSession.GetInstanceForESCON().LoginId);
            }
        }

        [Fact]
        public void LoadDataMergesTheEsconSessionsItems()
        {
            int status;
            // Both sessions are signed in through the fixture directly, without any form.
            Assert.True(shop.Login("demo", "demo1234", 0, out status));
            Assert.True(shop.Login("demo", "demo1234", 2, out status));
            XmlDataStore store = XmlDataStore.GetInstanse();
            // Fills the store's all_data from both catalogues.
            store.loadData();
            MenuLauncher menu = store.all_data;
            // One info block per kind, 0 to 3, in that order.
            Assert.Equal(new[] { 0, 1, 2, 3 }, menu.Apps.Apps_Info.Select(i => i.ProductKbn).ToArray());
            // Time-limited products: the licence session's own (ProductKbn2 0/1), then the ESCON session's (2), each once.
            Assert.Equal(new[] { 0, 2 }, menu.Apps.GetAppInfo(2).apps_detail.Select(a => a.ProductKbn2).ToArray());
            Assert.Equal(2, menu.Subsk.subsk_Info.Count);
            Assert.Equal(3, menu.products.product_Info.Count);
            Assert.False(string.IsNullOrEmpty(menu.basic.MyPageUrl));
            // Signed out, both catalogues fail: the menu already loaded stays.
            BelratiaEcCubeApi.GetEcCubeApi().doLogout();
            // With both sessions gone, the load fails and leaves all_data as it was.
            store.loadData();
            // Assert.Same checks the very same object, not an equal copy.
            Assert.Same(menu, store.all_data);
        }

        [Fact]
        public void LoadDataFailsWhenTheMenuLacksARequiredSection()
        {
            int status;
            Assert.True(shop.Login("demo", "demo1234", 0, out status));
            // The fixture's shared menu file is edited, so the finally block must restore it for
            // the later tests.
            string file = Path.Combine(shop.DataDir, "launcher", "app.xml");
            string menu = File.ReadAllText(file);
            try
            {
                // No Products section: loadData reads products 0-2 and throws.
                int i = menu.IndexOf("<Products>");
                // Cuts from the opening tag through the end of the closing tag, so the whole
                // section, tags included, is removed.
                File.WriteAllText(file, menu.Substring(0, i) + menu.Substring(menu.IndexOf("</Products>") + "</Products>".Length));
                // ThrowsAny accepts any exception type the missing section causes.
                Assert.ThrowsAny<Exception>(() => XmlDataStore.GetInstanse().loadData());
            }
            finally
            {
                File.WriteAllText(file, menu);
            }
        }

        [Fact]
        public void InstalledListIsParsedAndRowButtonsFollowItTheLicencesAndTheSubscription()
        {
            using (var main = Start())
            {
                // The INI's sections, sorted by kind, code and FeatureMap (descending); the empty one is left out.
                List<InstallAppClass> list = apps.getInstallData();
                // Expected order after sorting: kind, then product code, then FeatureMap
                // descending; the two 301 entries come as exe_no 1 before 0, and the empty 999
                // section is absent.
                Assert.Equal(new[] { "102_64_0", "201_2_0", "301_2_1", "301_2_0" }, list.Select(a => a.ProductCd + "_" + a.FeatureMap + "_" + a.exe_no));
                // The kinds of all four entries, followed by the path, exe and AppId of the first
                // entry.
                Assert.Equal(new object[] { 0, 1, 2, 2, dir, "touch", "BridaNoTest" }, list.Select(a => (object)a.ProductKbn).Concat(new[] { list[0].AppPath, list[0].ExeName, list[0].AppId }));
                // Exceed: 101 not installed, 102 installed. Unpaid: no activation.
                Click(grid, 0);
                // Row 0 is a product not installed: only install is enabled.
                Assert.Equal("00010", Buttons());
                Click(grid, 1);
                Assert.Equal("10001", Buttons());
                shop.SetPaid("demo", true);
                // setButton recomputes the buttons for the current row without another click.
                Call(apps, "setButton");
                Assert.Equal("11001", Buttons());
                // One local licence of 102: activated, so release instead (LicenseKbn 0), and the name counts it.
                Licences(new LicenseData("box", "1", "1", "102", 64, "e1"));
                Call(apps, "setButton");
                // With a local licence, activation turns off and release turns on.
                Assert.Equal("10101", Buttons());
                // An expired subscription keeps 101 from being installed.
                AppsItem motare = XmlDataStore.GetInstanse().all_data.Apps.GetAppsItem(0, "101", "512");
                // The store is a shared singleton, so the flag is set back a few lines later.
                motare.SubscriptionExpiredFlg = 1;
                Click(grid, 0);
                // With the subscription expired, install is off and activation stays on.
                Assert.Equal("01000", Buttons());
                motare.SubscriptionExpiredFlg = 0;
                // ESCON needs no subscription: activation allowed unpaid.
                shop.SetPaid("demo", false);
                // Switches the grid to the second-session category; row 1 is then a different
                // product from before.
                Press(apps, "lnkEscon_LinkClicked");
                Click(grid, 1);
                Assert.Equal("01010", Buttons());
            }
        }

        [Fact]
        public void CategoryLinksFilterAndRefreshSetTheListAndAnInvalidTokenAsksToSignIn()
        {
            using (var main = Start(false))
            {
                // Start(false) shows the grid with two rows before any filter.
                Assert.Equal(2, grid.Rows.Count);
                Press(apps, "lnkPrim_LinkClicked");
                Assert.Equal(1, grid.Rows.Count);
                // The ESCON session is not signed in: the question, then License.frmLogin. A code-8 reply keeps
                // the dialog open with the new id in its id box; the next click signs in.
                string afterCode8 = null;
                List<string> code8 = null;
                List<string> seen = Answering(() => Press(apps, "lnkEscon_LinkClicked"), f =>
                {
                    if (f is License.frmLogin)
                    {
                        Field<TextBox>(f, "txtLoginId").Text = "oldrenamed";
                        Field<TextBox>(f, "txtPwd").Text = "renamed1234";
                        // A nested Answering records the code-8 message box; m != f keeps the
                        // inner timer from closing the login dialog itself.
                        code8 = Answering(() => Field<Button>(f, "btnLogin").PerformClick(), m => { if (m != f) m.DialogResult = DialogResult.OK; });
                        // DialogResult None means the login dialog stayed open after the code-8
                        // reply.
                        afterCode8 = f.DialogResult + ":" + Field<TextBox>(f, "txtLoginId").Text;
                        // The second click, with the new id now in the box, signs in and closes
                        // the dialog.
                        Field<Button>(f, "btnLogin").PerformClick();
                    }
                    else f.DialogResult = DialogResult.Yes;
                });
                // The joined list is the failure message, so a mismatch shows every dialog seen.
                Assert.True(seen.Count == 2 && seen[0].StartsWith("MessageBoxForm:エスコン製品の表示について") && seen[1].StartsWith("frmLogin:"), string.Join("\n", seen));
                Assert.Contains(code8, m => m.StartsWith("MessageBoxForm:" + LicenseManager.Properties.Resources.RES_LOGIN_PREID_ERR_TITLE));
                Assert.Equal("None:renamed", afterCode8);
                Assert.Equal("renamed", BelratiaLoginSession.GetInstanceForESCON().LoginId);
                Assert.Equal(2, grid.Rows.Count);
                // 認証済み製品を表示: only licensed products.
                Licences(new LicenseData("doboku", "1", "1", "302", 1, "e1"));
                Field<CheckBox>(apps, "chkActivateProduct").Checked = true;
                // Setting Checked does not raise Click, so the handler is pressed by hand after
                // the box is ticked.
                Press(apps, "chkActivateProduct_Click");
                Assert.Equal(1, grid.Rows.Count);
                // 最新の情報に更新 reads the local licences again: none.
                Press(apps, "lnkUpdate_LinkClicked");
                // Refreshing reloads the local licences, which ignores the list just set, so no
                // licensed rows remain.
                Assert.Equal(0, grid.Rows.Count);
                Field<CheckBox>(apps, "chkActivateProduct").Checked = false;
                Press(apps, "lnkRental_LinkClicked");
                // With the filter off, the rental link brings the two-row list back.
                Assert.Equal(2, grid.Rows.Count);
            }
        }

        [Fact]
        public void LinkColumnsOpenTheMenuUrlsThenTheVersionListUrls()
        {
            using (var main = Start())
            {
                // Selecting row 1 makes 102 the current product the URL getters read.
                Click(grid, 1);
                Assert.Equal(shop.BaseUrl + "support/102/history.html", Call(apps, "GetHenkoRirekiURL"));
                Assert.Equal(shop.BaseUrl + "support/102/faq.html", Call(apps, "GetFAQURL"));
                // No manual in the menu item: the version list's (major 6 = FeatureMap 64).
                XmlDataStore.GetInstanse().all_data.Apps.GetAppsItem(0, "102", "64").ManualURL = "";
                // The blanked manual URL makes the getter fall back to the version list, whose URL
                // was not rewritten, so it keeps the original port.
                Assert.Equal("http://127.0.0.1:18080/support/102/manual.html", Call(apps, "GetManualURL"));
            }
        }

        [Fact]
        public void OpenAndTheRecentFilesStartTheInstalledProgram()
        {
            string data = Path.Combine(dir, "data");
            Directory.CreateDirectory(data);
            // gone.f8 is listed in the registry but never created.
            string[] files = { Path.Combine(data, "a.f8"), Path.Combine(data, "gone.f8"), Path.Combine(data, "b.f8") };
            File.WriteAllText(files[0], "");
            File.WriteAllText(files[2], "");
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\ExampleVendor\BridaNoTests\Recent File List"))
            {
                // Values File1 to File3, in the same order as files.
                for (int i = 0; i < 3; i++) key.SetValue("File" + (i + 1), files[i]);
            }
            try
            {
                using (var main = Start())
                {
                    // The click lists the recent files that exist in the right-click menu.
                    Click(grid, 1);
                    var menu = Field<ContextMenuStrip>(apps, "CMDataList");
                    // Available hides entries whose files are missing, so only the two existing
                    // files show.
                    Assert.Equal(new[] { "a.f8", "b.f8" }, menu.Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Text));
                    // 開く runs AppPath\ExeName (touch) in AppPath with "SOGOTEST"; a recent file is passed after it.
                    Press(apps, "c1BtnOpen_Click");
                    // touch run in AppPath creates a file named by its first argument, which shows
                    // the program started in the test folder.
                    Assert.True(Wait(() => File.Exists(Path.Combine(dir, "SOGOTEST"))));
                    // The old timestamp lets the wait detect touch updating the file.
                    File.SetLastWriteTime(files[2], new DateTime(2000, 1, 1));
                    // The menu item is the sender; its file is passed as the argument after the
                    // first.
                    Press(apps, "TSData_Click", menu.Items[1]);
                    Assert.True(Wait(() => File.GetLastWriteTime(files[2]).Year != 2000));
                }
            }
            finally
            {
                // Removes the whole key tree created for this test, even when an assertion failed.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\ExampleVendor\BridaNoTests");
            }
        }

        [Fact]
        public void InstallSavesTheInstallerInTheChosenFolderAndUninstallRunsTheRegistryCommand()
        {
            string uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\BridaNoTest";
            string trace = Path.Combine(dir, "uninstalled");
            // A second link, touch.exe, used as the uninstall program.
            Sh("ln", "-s /usr/bin/touch " + Path.Combine(dir, "touch.exe"));
            using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(uninstall))
            {
                // A quoted program path followed by the trace file to create.
                key.SetValue("UninstallString", "\"" + Path.Combine(dir, "touch.exe") + "\" " + trace);
            }
            try
            {
                using (var main = Start())
                {
                    // ダウンロードフォルダの設定: saved, then used by the install.
                    frmDownLoadFolder folder = apps.DLFolder;
                    // Prepares the folder form before its box is filled and OK is pressed.
                    folder.SetFolder();
                    Field<TextBox>(folder, "txtDLfolderPass").Text = dir;
                    Press(folder, "c1BtnOK_Click");
                    // Reads back the saved folder setting from the working folder's data.
                    Assert.Equal(dir, Load<FolderInfo>("FolderInfo").DownLoadPath);
                    Click(grid, 0);
                    // Empty means the install showed no dialog that waited for an answer.
                    Assert.Empty(Answering(() => Press(apps, "c1BtnInstall_Click")));
                    // Without MONO_IOMAP the folder + "\" + name is one file name beside the folder.
                    Assert.Equal(File.ReadAllBytes(Path.Combine(shop.DataDir, "software", "setup", "SAMPLE_SETUP.exe")), File.ReadAllBytes(dir + @"\MOTARE9_SETUP.exe"));
                    // Deleted so the folder holds only what later steps make.
                    File.Delete(dir + @"\MOTARE9_SETUP.exe");
                    Click(grid, 1);
                    Press(apps, "c1BtnUnInstall_Click");
                    // The uninstall ran the command and touch created the trace file.
                    Assert.True(File.Exists(trace));
                    // An unquoted command runs as well.
                    using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(uninstall)) key.SetValue("UninstallString", Path.Combine(dir, "touch.exe") + " " + trace + "2");
                    // The row is clicked again so the handler reads the registry afresh.
                    Click(grid, 1);
                    Press(apps, "c1BtnUnInstall_Click");
                    Assert.True(File.Exists(trace + "2"));
                }
            }
            finally
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(uninstall);
            }
        }

        [Fact]
        public void ActivationRunsWelvaVexWithItsTenArgumentsAndTheSwitchDialogAnswersYesOrNo()
        {
            // WelvaVex.exe of this folder is a script that writes its arguments.
            File.WriteAllText(Path.Combine(dir, "WelvaVex.exe"), "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args.txt\"\n");
            // Executable bit set so the launcher can start the script directly.
            Sh("chmod", "+x " + Path.Combine(dir, "WelvaVex.exe"));
            using (var main = Start())
            {
                // The activation runs for the first row of the second-session category.
                Press(apps, "lnkEscon_LinkClicked");
                Click(grid, 0);
                Assert.Empty(Answering(() => Press(apps, "c1BtnActivate_Click")));
                // Pcd Fmap 1(activate) dongle ESCON(2) test-mode 1 rental floating 0
                Assert.Equal("301 2 1 0 2 1 1 0 0 0", File.ReadAllText(Path.Combine(dir, "args.txt")).Trim());
            }
            // The false argument selects the release wording of the question.
            using (var ask = new frmSwitchEikyuRental(false))
            {
                Assert.Equal("どちらの認証を解除しますか？", Field<Label>(ask, "lblQ").Text);
                // Each button carries a DialogResult, so a click closes the dialog with Yes or No.
                Assert.Equal(DialogResult.Yes, Field<Button>(ask, "c1BtnEikyu").DialogResult);
                Assert.Equal(DialogResult.No, Field<Button>(ask, "c1BtnYuki").DialogResult);
            }
        }

        [Fact]
        public void TimeLimitListShowsTheProductsTimeLimitedLicences()
        {
            // Three licences of 101/512, two with an expiry, plus one of 102 with an expiry that
            // must not be listed.
            Licences(new LicenseData("m", "1", "1", "101", 512, "e1", "2026/04/30"), new LicenseData("m", "2", "1", "101", 512, "e2"),
                new LicenseData("m", "3", "1", "101", 512, "e3", "2026/05/31"), new LicenseData("x", "4", "1", "102", 64, "e4", "2026/06/30"));
            using (var list = new frmTimeLimitList("もたれ式擁壁", "101", 512))
            {
                list.Show();
                var g = Field<C1FlexGrid>(list, "fxgLimitList");
                // Header plus the two timed licences of 101 gives three rows; the undated licence
                // and the other product are left out.
                Assert.Equal(new object[] { 3, "もたれ式擁壁", "2026/04/30", "2026/05/31" }, new[] { g.Rows.Count, g[1, 1], g[1, 2], g[2, 2] });
            }
        }

        [Fact]
        public void BulkActivateReportsEachTicketRefusedAndBulkReleaseListsNoLicence()
        {
            // Start first, so both sessions are signed in when the bulk forms load.
            using (var main = Start())
            using (var all = new frmAllActivate())
            {
                all.Show();
                var grid = Field<C1FlexGrid>(all, "fxgActivateList");
                // The menu's products except the time-limited category: header row + 5.
                Assert.Equal(6, grid.Rows.Count);
                // Column 1 is the tick box; rows 1 and 4 are chosen.
                grid[1, 1] = true;
                grid[4, 1] = true;
                List<string> seen = Answering(() => Press(all, "c1BtnActivate_Click"));
                // One result dialog lists every chosen product with its outcome.
                Assert.Single(seen);
                Assert.StartsWith("frmActivateResult:まとめて認証の結果:", seen[0]);
                Assert.Contains("もたれ式擁壁の設計 Ver.9,失敗", seen[0]);
                Assert.Contains("エスコン 土木積算,対象なし", seen[0]);
            }
            using (var release = new frmAllDeActivate())
            {
                release.Show();
                // Only the header row: there are no licences to release.
                Assert.Equal(1, Field<C1FlexGrid>(release, "fxgActivateList").Rows.Count);
                Assert.Equal(new[] { "MessageBoxForm:まとめて解除:" }, Answering(() => Press(release, "c1BtnDeActivate_Click")));
            }
        }

        [Fact]
        public void BulkReleaseStopsWhenTheExceedTokenFailsEvenIfTheEsconOnePasses()
        {
            int status;
            // Only the kind-2 session is signed in; the main session stays signed out.
            Assert.True(shop.Login("demo", "demo1234", 2, out status));
            using (var release = new frmAllDeActivate())
            {
                release.Show();
                var grid = Field<C1FlexGrid>(release, "fxgActivateList");
                // Grows the grid to header plus two rows, filled by hand below.
                grid.Rows.Count = 3;
                // Columns 1-11: ticked, ProductKbn (Exceed 0, ESCON 2), name, ECCUBEID, name, code, map, date, serial, firm, CmAct.
                for (int r = 1; r < 3; r++)
                    for (int c = 1; c < 12; c++) grid[r, c] = c == 1 ? (object)true : c == 2 ? (object)(r == 1 ? 0 : 2) : c == 6 ? "101" : c == 7 ? "512" : "1";
                // Only the ESCON session is signed in: the expired-login message, no release.
                Assert.Equal(new[] { "MessageBoxForm:まとめて解除:" }, Answering(() => Press(release, "c1BtnDeActivate_Click")));
            }
        }

        [Fact]
        public void MyPageAsksWhichAccountWhenTwoAreSignedInAndLogoutSignsBothOut()
        {
            int status;
            // A different account on the second session, so two accounts are signed in once
            // Start(false) signs in the main one.
            Assert.True(shop.Login("escon", "escon1234", 2, out status));
            using (var main = Start(false))
            {
                // The ESCON account is chosen; the page posting its token is written, and opening it needs a desktop
                // handler, which Mono lacks here: the code's catch then shows セッション切れ.
                List<string> seen = Answering(() => Press(apps, "c1BtnMypage_Click"), f =>
                {
                    if (!(f is frmSelectAcount)) f.DialogResult = DialogResult.OK;
                    else
                    {
                        // The second-session choice, confirmed with OK.
                        Field<RadioButton>(f, "rdEs").Checked = true;
                        Field<Button>(f, "c1BtnOK").PerformClick();
                    }
                });
                // The selection dialog's radio texts name both accounts.
                Assert.True(seen[0].Contains("Demo Company(demo)") && seen[0].Contains("ESCON Company(escon)"), seen[0]);
                Assert.StartsWith("MessageBoxForm:セッション切れ", seen[1]);
                // On Unix the backslash is not a separator, so the page is one file named
                // "\mypage.html" inside posts.
                string page = File.ReadAllText(Path.Combine(dir, "posts", @"\mypage.html"));
                Assert.Contains("{type: 'hidden', name: 'page', value: 'escon'}", page);
                // The page carries the chosen session's token.
                Assert.Contains(BelratiaLoginSession.GetInstanceForESCON().SecurityToken, page);

                Press(apps, "TSMenuItemLogout_Click");
                // After logout the login screen shows, the apps screen hides, and both sessions'
                // ids are empty.
                Assert.Equal(new object[] { true, false, "", "" }, new object[] { main.Controls.OfType<frmLogin>().Single().Visible, apps.Visible,
                    BelratiaLoginSession.GetInstance().LoginId, BelratiaLoginSession.GetInstanceForESCON().LoginId });
            }
        }

        [Fact]
        public void LicenseSettingKeepsTheAdvertSettingsAndTheAdvertLinkSavesItsChoice()
        {
            // Saves a setting with a known ad date and ad-open flag before the frame reads it.
            BridaNoExe.GetType("BridaNo.Classes.Serializer").GetMethod("serialize").Invoke(null, new object[] { new LicenseSetting(new DateTime(2024, 4, 1), true), false });
            using (var main = Start())
            {
                frmLicenseSetting setting = apps.LSetting;
                setting.SetSetting();
                Field<CheckBox>(setting, "chkNetworkMode").Checked = true;
                // Read before OK, to compare the ad date with what OK writes.
                LicenseSetting before = Load<LicenseSetting>("LicenseSetting");
                Press(setting, "c1BtnOK_Click");
                LicenseSetting saved = Load<LicenseSetting>("LicenseSetting");
                // Network mode gives LicenseKbn 1, while the ad date and flag are kept.
                Assert.Equal(new object[] { 1, before.AdUpdateDT, true }, new object[] { saved.LicenseKbn, saved.AdUpdateDT, saved.AdOpenStatus });
                // Without the WebView2 runtime the panel is hidden; the link still flips and saves the choice.
                Application.DoEvents();
                Assert.True(Field<SplitContainer>(apps, "spContainer").Panel1Collapsed);
                Press(apps, "lnkOpenAd_LinkClicked");
                Assert.Equal("広告を表示する", Field<LinkLabel>(apps, "lnkOpenAd").Text);
                // Each press flips the saved flag; two presses bring it back to true.
                Assert.False(Load<LicenseSetting>("LicenseSetting").AdOpenStatus);
                Press(apps, "lnkOpenAd_LinkClicked");
                Assert.True(Load<LicenseSetting>("LicenseSetting").AdOpenStatus);
                // The ad link leaves the licence kind that OK saved as it was.
                Assert.Equal(1, Load<LicenseSetting>("LicenseSetting").LicenseKbn);
            }
        }

        [Fact]
        public void TheUpdateTimerStartsOnceAndItsCheckShowsTheNewerLauncherVersion()
        {
            // The stand-in's launcher entry (appcode 999, major 0) names latestver 0.1.0.
            XmlDataStore store = XmlDataStore.GetInstanse();
            store.loadVerInfodataPM();
            string ver;
            bool up, major, remaster;
            // An older version reports an update and fills ver with the newer one; it is neither
            // major nor remaster.
            Assert.True(store.checkMenuLaucherUpdate("0.0.0", out ver, out up, out major, out remaster));
            Assert.Equal(new object[] { "0.1.0", true, false, false }, new object[] { ver, up, major, remaster });
            // The same version reports no update.
            Assert.False(store.checkMenuLaucherUpdate("0.1.0", out ver, out up, out major, out remaster));
            using (var main = new frmMainFrame())
            {
                // Static, so one timer is shared by every frame.
                FieldInfo timer = typeof(frmMainFrame).GetField("timer", Any);
                object first = timer.GetValue(null);
                Call(main, "loadForm");
                // Loading again keeps the same timer object instead of starting another.
                Assert.Same(first, timer.GetValue(null));
                // WelvaVex.exe carries no version (0.0.0): the tick's check fills the balloon.
                File.Copy(Path.Combine(oldDir, "WelvaVex.exe"), Path.Combine(dir, "WelvaVex.exe"));
                // Runs the check the timer tick would run.
                Call(main, "checkUpate");
                var icon = Field<NotifyIcon>(main, "notifyIcon1");
                Assert.Equal("メニューランチャーの更新", icon.BalloonTipTitle);
                Assert.StartsWith("0.1.0メニューランチャーの新しいバージョンがあります。", icon.BalloonTipText);
            }
        }
    }
}
