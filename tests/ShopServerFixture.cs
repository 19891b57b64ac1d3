using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>One shop server stand-in for the whole test run: the library's API objects are process-wide singletons.</summary>
    [Xunit.CollectionDefinition("shop")]
    public class ShopCollection : Xunit.ICollectionFixture<ShopServerFixture> { }

    /// <summary>
    /// Starts the shop server stand-in (bin/ShopServer.exe) on a free loopback port with a copy of its data folder,
    /// and sets up the library's settings, InternetManger and shop API against it, in test mode, as the programs do.
    /// </summary>
    public sealed class ShopServerFixture : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string DataDir;
        public readonly string BaseUrl;
        private readonly Process process;

        public ShopServerFixture()
        {
            DataDir = Path.Combine(Path.GetTempPath(), "shopdata-" + Guid.NewGuid().ToString("N"));
            CopyDir(Path.Combine(Root, "stubs", "ShopServer", "data"), DataDir);
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "bin", "ShopServer.exe") + "\" " + port + " \"" + DataDir + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; } catch (SocketException) { Thread.Sleep(100); }
            }
            License.WizardSetting setting = License.WizardSetting.GenerateInstance("0", "0", "0", "", "1", "", "1", false, false, false, false);
            Internet.InternetManger.GenerateInstance(new Internet.InternetSetting(UrlCheck, 3000, "", "", setting.RegPath, "", ""));
            License.BelratiaEcCubeApi.GenerateEcCubeApi(UrlEcCubeServer);
        }

        public string UrlCheck { get { return BaseUrl + "ConChk/Connection.html"; } }
        public string UrlEcCubeServer { get { return BaseUrl + "customer/software/"; } }

        /// <summary>Signs in through the library as the login dialogs do (session kind 0, or 2 for ESCON).</summary>
        public bool Login(string id, string pwd, int productKbn, out int status)
        {
            string message;
            return License.BelratiaEcCubeApi.GetEcCubeApi().doLogin(new License.BelratiaApiRequest.dologinParam(id, pwd, "0", productKbn, ""), out status, out message);
        }

        /// <summary>Copies bin's programs and libraries into dir, with program's config (saved as configName) pointed at this stand-in.</summary>
        public void CopyPrograms(string dir, string program, string configName)
        {
            string bin = Path.Combine(Root, "bin");
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(bin))
                if (Regex.IsMatch(f, @"\.(exe|dll|so)$")) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            File.WriteAllText(Path.Combine(dir, configName),
                File.ReadAllText(Path.Combine(bin, program + ".config")).Replace("127.0.0.1:18080", new Uri(BaseUrl).Authority));
        }

        /// <summary>The test's own call that sets a subscription paid (or unpaid).</summary>
        public void SetPaid(string loginId, bool paid)
        {
            Post("stub/setPaid", "loginId=" + loginId + "&paid=" + (paid ? "1" : "0"));
        }

        public string Post(string path, string form)
        {
            using (var wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return wc.UploadString(BaseUrl + path, form);
            }
        }

        public void Dispose()
        {
            try { process.Kill(); } catch (InvalidOperationException) { }
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }

        private static string FindRoot()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "run.sh"))) d = Path.GetDirectoryName(d);
            return d;
        }

        private static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }
}
