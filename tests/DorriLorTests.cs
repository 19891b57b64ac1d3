using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>DorriLor's jobs, run as the program itself against the shop server stand-in (exit codes are cut to 8 bits on Linux).</summary>
    [Collection("shop")]
    public class DorriLorTests
    {
        private readonly ShopServerFixture shop;

        public DorriLorTests(ShopServerFixture shop)
        {
            this.shop = shop;
        }

        /// <summary>Runs bin/DorriLor.exe from a copy whose config points the test-mode URLs at this test's stand-in.</summary>
        private int RunDorriLor(string args)
        {
            string dir = Path.Combine(shop.DataDir, "dorrilor");
            if (!Directory.Exists(dir)) shop.CopyPrograms(dir, "DorriLor.exe", "DorriLor.exe.config");
            var psi = new ProcessStartInfo("mono", "DorriLor.exe " + args) { WorkingDirectory = dir, UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["XDG_DATA_HOME"] = dir; // no stored login file from a manual run: the login this test stored in the registry is read
            using (Process p = Process.Start(psi))
            {
                Assert.True(p.WaitForExit(60000), "DorriLor did not end");
                return p.ExitCode;
            }
        }

        private void LoginDemo()
        {
            int status;
            Assert.True(shop.Login("demo", "demo1234", 0, out status));
        }

        [Fact]
        public void BadArgumentCountExitsMinusOne()
        {
            Assert.Equal(255, RunDorriLor("EXCEED 100 1"));
        }

        [Fact]
        public void CheckLicenseAfterLoginIsRefused()
        {
            LoginDemo();
            Assert.Equal(120, RunDorriLor("EXCEED 100 1 CHECK_LICENSE SOGOTEST"));
        }

        [Fact]
        public void CheckLicenseUseWithValidTokenRunsTheCheck()
        {
            LoginDemo();
            Assert.Equal(120, RunDorriLor("EXCEED 100 1 CHECK_LICENSE_USE SOGOTEST"));
        }

        [Fact]
        public void OptSubscriptionFollowsThePaidState()
        {
            LoginDemo();
            Assert.Equal(120, RunDorriLor("PRIME 100 1 OPT_SUBSCRIPTION SOGOTEST"));
            shop.SetPaid("demo", true);
            try
            {
                Assert.Equal(110, RunDorriLor("PRIME 100 1 OPT_SUBSCRIPTION SOGOTEST"));
            }
            finally
            {
                shop.SetPaid("demo", false);
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            int status;
            Assert.False(shop.Login("demo", "wrong", 0, out status));
            Assert.NotEqual(0, status);
        }

        [Fact]
        public void RenamedLoginIdLogsInWithTheNewId()
        {
            int status;
            Assert.True(shop.Login("olddemo", "demo1234", 0, out status));
            Assert.Equal("demo", License.BelratiaLoginSession.GetInstance().LoginId);
        }

        [Fact]
        public void IdAndPasswordWithFormCharactersLogIn()
        {
            // '&', '=' and '%' stay in the field they belong to, also on the retry with the new id
            int status;
            Assert.True(shop.Login("old&sym", "p&w=1%2B", 0, out status));
            Assert.Equal("new=sym", License.BelratiaLoginSession.GetInstance().LoginId);
        }

        [Fact]
        public void RejectedTokenLogsInAgainWithTheStoredPassword()
        {
            LoginDemo();
            string stale = License.BelratiaLoginSession.GetInstance().SecurityToken;
            shop.Post("customer/software/checkToken.php", "loginId=demo&token=" + stale); // another check replaces the token
            Assert.True(License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("1", 0)));
            Assert.NotEqual(stale, License.BelratiaLoginSession.GetInstance().SecurityToken);
        }
    }
}
