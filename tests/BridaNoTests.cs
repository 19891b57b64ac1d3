using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using BridaNo;
using BridaNo.Classes;
using BridaNo.XmlClasses;
using BelratiaEcCubeApi = License.BelratiaEcCubeApi;
using BelratiaLoginSession = License.BelratiaLoginSession;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BridaNo's start and login jobs in process, through its own screens and XmlDataStore, against the shop stand-in's
    /// menu (launcher/app.php answers the same menu for the licence session, kind 0, and the ESCON session, kind 2).
    /// </summary>
    [Collection("shop")]
    public class BridaNoTests
    {
        private static readonly Assembly BridaNoExe = typeof(frmMainFrame).Assembly;
        private readonly ShopServerFixture shop;

        public BridaNoTests(ShopServerFixture shop)
        {
            this.shop = shop;
            // What "BridaNo.exe SOGOTEST" and its config set: test mode, the test site at this run's stand-in.
            BridaNoExe.GetType("BridaNo.ApiSetting").GetProperty("TEST_MODE").SetValue(null, true);
            var settings = (System.Configuration.SettingsBase)BridaNoExe.GetType("BridaNo.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["UrlCheck"] = shop.BaseUrl;
            BelratiaEcCubeApi.GetEcCubeApi().doLogout();
        }

        private static string Res(string name)
        {
            return new ResourceManager("BridaNo.Properties.Resources", BridaNoExe).GetString(name);
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>Fills the login screen and presses ログイン; returns the two error labels.</summary>
        private static string[] PressLogin(frmLogin login, string id, string pwd, string esconId = null, string esconPwd = null)
        {
            Field<TextBox>(login, "c1txtLoginID").Text = id;
            Field<TextBox>(login, "c1txtPwd").Text = pwd;
            Field<CheckBox>(login, "chkSameESCON").Checked = esconId != null;
            Field<TextBox>(login, "c1TxtESCONLoginId").Text = esconId ?? "";
            Field<TextBox>(login, "c1TxtESCONPwd").Text = esconPwd ?? "";
            typeof(frmLogin).GetMethod("c1btnLogin_Click_1", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(login, new object[] { null, EventArgs.Empty });
            return new[] { Field<Label>(login, "lblLoginErr").Text, Field<Label>(login, "lblLoginErrESCON").Text };
        }

        [Fact]
        public void StartWithoutTokenShowsLoginAndTheTwoStepLoginShowsTheApps()
        {
            using (var main = new frmMainFrame())
            {
                main.Show();
                frmLogin login = main.Controls.OfType<frmLogin>().Single();
                frmApps apps = main.Controls.OfType<frmApps>().Single();
                Assert.True(login.Visible);
                Assert.False(apps.Visible);

                Assert.Equal(Res("RES_LOGIN_LOGINID_EMPTY_MSG"), PressLogin(login, "", "")[0]);
                Assert.Equal(Res("RES_LOGIN_PWD_EMPTY_MSG"), PressLogin(login, "demo", "")[0]);
                Assert.Equal(Res("RES_LOGIN_INF_INVALID_MSG"), PressLogin(login, "demo", "wrong")[0]);
                Assert.False(apps.Visible);

                Assert.Equal(new[] { "", "" }, PressLogin(login, "demo", "demo1234"));
                Assert.True(apps.Visible);
                Assert.False(login.Visible);
                Assert.Equal("demo", BelratiaLoginSession.GetInstance().LoginId);
                Assert.Equal("demo", BelratiaLoginSession.GetInstanceForESCON().LoginId);
                Assert.Contains(XmlDataStore.GetInstanse().all_data.Apps.GetAppInfo(3).apps_detail, a => a.ProductName.Contains("エスコン"));
            }
        }

        [Fact]
        public void TheSecondLoginUsesTheEsconAccountWhenTicked()
        {
            using (var main = new frmMainFrame())
            {
                main.Show();
                frmLogin login = main.Controls.OfType<frmLogin>().Single();
                // The main account signs in first; a wrong ESCON password then fails the second step only.
                string[] errors = PressLogin(login, "demo", "demo1234", "demo", "wrong");
                Assert.Equal(new[] { "", Res("RES_LOGIN_INF_INVALID_MSG") }, errors);
                Assert.Equal("demo", BelratiaLoginSession.GetInstance().LoginId);
                Assert.False(main.Controls.OfType<frmApps>().Single().Visible);

                Assert.Equal(new[] { "", "" }, PressLogin(login, "demo", "demo1234", "demo", "demo1234"));
                Assert.True(main.Controls.OfType<frmApps>().Single().Visible);
            }
        }

        [Fact]
        public void StartWithStoredTokenGoesStraightToTheApps()
        {
            int status;
            Assert.True(shop.Login("demo", "demo1234", 0, out status));
            using (var main = new frmMainFrame())
            {
                main.Show();
                Assert.True(main.Controls.OfType<frmApps>().Single().Visible);
                Assert.False(main.Controls.OfType<frmLogin>().Single().Visible);
            }
        }

        [Fact]
        public void LoadDataMergesTheEsconSessionsItems()
        {
            int status;
            Assert.True(shop.Login("demo", "demo1234", 0, out status));
            Assert.True(shop.Login("demo", "demo1234", 2, out status));
            XmlDataStore store = XmlDataStore.GetInstanse();
            store.loadData();
            MenuLauncher menu = store.all_data;
            Assert.Equal(new[] { 0, 1, 2, 3 }, menu.Apps.Apps_Info.Select(i => i.ProductKbn).ToArray());
            // Time-limited products: the licence session's own (ProductKbn2 0/1), then the ESCON session's (2), each once.
            Assert.Equal(new[] { 0, 2 }, menu.Apps.GetAppInfo(2).apps_detail.Select(a => a.ProductKbn2).ToArray());
            Assert.Equal(2, menu.Subsk.subsk_Info.Count);
            Assert.Equal(3, menu.products.product_Info.Count);
            Assert.False(string.IsNullOrEmpty(menu.basic.MyPageUrl));
        }

        [Fact]
        public void LoadDataFailsWhenTheMenuLacksARequiredSection()
        {
            int status;
            Assert.True(shop.Login("demo", "demo1234", 0, out status));
            string file = Path.Combine(shop.DataDir, "launcher", "app.xml");
            string menu = File.ReadAllText(file);
            try
            {
                // No Products section: loadData reads products 0-2 and throws.
                int i = menu.IndexOf("<Products>");
                File.WriteAllText(file, menu.Substring(0, i) + menu.Substring(menu.IndexOf("</Products>") + "</Products>".Length));
                Assert.ThrowsAny<Exception>(() => XmlDataStore.GetInstanse().loadData());
            }
            finally
            {
                File.WriteAllText(file, menu);
            }
        }
    }
}
