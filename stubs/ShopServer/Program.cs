// Stand-in for the product's web shop (sign-in, licence and subscription API, content/download site), which cannot be had here.
// Serves files from a data folder, signs in against data/accounts.txt, refuses every licence and ticket, answers subscriptions unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace ShopServer
{
    class Program
    {
        static string _dataDir;
        static string _tokenFile;
        static readonly object _lock = new object();
        static readonly Dictionary<string, string> _tokens = new Dictionary<string, string>(); // token -> loginId (kept in tokens.txt)
        static readonly HashSet<string> _paid = new HashSet<string>();                      // loginIds set paid by a test (memory only)

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono ShopServer.exe <port> <dataFolder>");
                return 2;
            }
            _dataDir = Path.GetFullPath(args[1]);
            _tokenFile = Path.Combine(_dataDir, "tokens.txt");
            if (File.Exists(_tokenFile))
            {
                foreach (string line in File.ReadAllLines(_tokenFile))
                {
                    string[] f = line.Split('\t');
                    if (f.Length == 2) _tokens[f[0]] = f[1];
                }
            }

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("ShopServer listening on http://127.0.0.1:" + args[0] + "/ data " + _dataDir);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(o => Handle((HttpListenerContext)o), ctx);
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            HttpListenerResponse res = ctx.Response;
            string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
            string note = "";
            try
            {
                res.Headers.Set("Date", DateTime.UtcNow.ToString("r"));
                if (req.HttpMethod == "POST" && path.EndsWith(".php"))
                {
                    Dictionary<string, string> form = ReadForm(req);
                    string name = Path.GetFileNameWithoutExtension(path);
                    if (path.EndsWith("/launcher/app.php"))
                        note = LauncherXml(res, form);
                    else
                        note = Api(res, name, form);
                }
                else if (req.HttpMethod == "POST" && path == "/stub/setPaid")
                {
                    Dictionary<string, string> form = ReadForm(req);
                    string id = Get(form, "loginId");
                    lock (_lock)
                    {
                        if (Get(form, "paid") == "1") _paid.Add(id); else _paid.Remove(id);
                    }
                    note = id + " paid=" + Get(form, "paid");
                    Reply(res, 200, "text/plain", Encoding.UTF8.GetBytes("OK"));
                }
                else
                {
                    StaticFile(req, res, path);
                }
            }
            catch (Exception ex)
            {
                note = "error " + ex.Message;
                try { Reply(res, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message)); } catch { }
            }
            Console.WriteLine(string.Format("{0:HH:mm:ss} {1} {2} -> {3} {4}", DateTime.Now, req.HttpMethod, req.Url.PathAndQuery, res.StatusCode, note));
        }

        // HEAD/GET (and POST, e.g. the installer download with token=) of a file under the data folder; the query string is ignored.
        static void StaticFile(HttpListenerRequest req, HttpListenerResponse res, string path)
        {
            string file = Path.GetFullPath(Path.Combine(_dataDir, path.TrimStart('/')));
            if (!file.StartsWith(_dataDir + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                Reply(res, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
                return;
            }
            res.Headers.Set("Last-Modified", File.GetLastWriteTimeUtc(file).ToString("r"));
            byte[] body = File.ReadAllBytes(file);
            if (req.HttpMethod == "HEAD")
            {
                res.StatusCode = 200;
                res.ContentType = ContentType(file);
                res.ContentLength64 = body.Length;
                res.Close();
                return;
            }
            Reply(res, 200, ContentType(file), body);
        }

        static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".html": case ".htm": return "text/html";
                case ".xml": return "text/xml";
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".bmp": return "image/bmp";
                default: return "application/octet-stream";
            }
        }

        // launcher/app.php: the menu XML for a valid token; otherwise 403, which the client's request turns into a null reader.
        static string LauncherXml(HttpListenerResponse res, Dictionary<string, string> form)
        {
            string token = Get(form, "token");
            bool ok;
            lock (_lock) ok = _tokens.ContainsKey(token);
            if (!ok)
            {
                Reply(res, 403, "text/plain", Encoding.UTF8.GetBytes("invalid token"));
                return "invalid token";
            }
            Reply(res, 200, "text/xml", File.ReadAllBytes(Path.Combine(_dataDir, "launcher", "app.xml")));
            return "menu";
        }

        static string Api(HttpListenerResponse res, string name, Dictionary<string, string> form)
        {
            string id = Get(form, "loginId");
            string token = Get(form, "token");
            var r = new Dictionary<string, object>();
            string note;
            switch (name)
            {
                case "doLogin":
                    note = Login(r, id, Get(form, "pwd"));
                    break;
                case "doLogout":
                    lock (_lock) { if (_tokens.Remove(token)) SaveTokens(); }
                    r["status"] = 0; r["message"] = "";
                    note = id;
                    break;
                case "checkToken":
                    note = Guard(r, id, token, true);
                    break;
                case "getTicketId":
                    // No ticket: two "0:" entries (callers read [0] and [1]); status 0 so the client keeps the new token.
                    note = Guard(r, id, token, true);
                    r["ticketId"] = new[] { "0:", "0:" };
                    r["itemIdentification"] = new[] { "0:", "0:" };
                    r["LicenseTicketId"] = "";
                    r["EccubeId"] = new[] { "0:", "0:" };
                    break;
                case "getRentalTicket":
                    // No rental ticket: non-zero status with one empty entry per array ([0] is read without a check).
                    note = Guard(r, id, token, true);
                    r["status"] = 1; r["message"] = "no rental ticket";
                    foreach (string k in new[] { "ticketId", "itemIdentification", "ExpiredDate", "RentalKbn", "EccubeId" })
                        r[k] = new[] { "" };
                    break;
                case "sendActivateInfo":
                    note = Guard(r, id, token, true);
                    Console.WriteLine("sendActivateInfo " + string.Join("&", form.Select(kv => kv.Key + "=" + kv.Value)));
                    break;
                case "checkLicense":
                    note = Guard(r, id, token, true);
                    r["License"] = 0; r["NotUse"] = 0;
                    break;
                case "checkSubScription":
                case "checkOptSubscription":
                    // The client keeps checkSubScription's token in memory only, so that one is not rotated.
                    note = Guard(r, id, token, name == "checkOptSubscription");
                    bool paid;
                    lock (_lock) paid = _paid.Contains(id);
                    if ((int)r["status"] == 0 && !paid)
                    {
                        r["status"] = 1; r["message"] = "no subscription";
                    }
                    note += paid ? " paid" : " unpaid";
                    break;
                default:
                    Reply(res, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
                    return "unknown api";
            }
            Reply(res, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(r)));
            return name + " status=" + r["status"] + " " + note;
        }

        // Checks id/password against accounts.txt (loginId|password|CompanyNm|loginNm|former ids).
        static string Login(Dictionary<string, object> r, string id, string pwd)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(_dataDir, "accounts.txt"), Encoding.UTF8))
            {
                if (line.Trim() == "" || line.StartsWith("#")) continue;
                string[] f = line.Split('|');
                if (f.Length > 4 && f[4].Split(',').Select(s => s.Trim()).Contains(id) && id != "")
                {
                    r["status"] = 8; r["message"] = f[0]; r["newloginId"] = f[0];
                    return id + " renamed to " + f[0];
                }
                if (f[0] != id) continue;
                if (f.Length < 2 || f[1] != pwd) break;
                string token = Guid.NewGuid().ToString("N");
                lock (_lock) { _tokens[token] = id; SaveTokens(); }
                r["status"] = 0; r["message"] = ""; r["token"] = token;
                r["CompanyNm"] = f.Length > 2 ? f[2] : ""; r["loginNm"] = f.Length > 3 ? f[3] : "";
                return id;
            }
            r["status"] = 1; r["message"] = "login id or password is wrong";
            return id + " refused";
        }

        // A token-guarded call: status 0 with a token (a fresh one replacing the old when rotate) for a token known for that id.
        static string Guard(Dictionary<string, object> r, string id, string token, bool rotate)
        {
            lock (_lock)
            {
                string owner;
                if (!_tokens.TryGetValue(token, out owner) || (id != "" && owner != id))
                {
                    r["status"] = 1; r["message"] = "invalid token"; r["token"] = "";
                    return id + " invalid token";
                }
                if (rotate)
                {
                    _tokens.Remove(token);
                    token = Guid.NewGuid().ToString("N");
                    _tokens[token] = owner;
                    SaveTokens();
                }
                r["status"] = 0; r["message"] = ""; r["token"] = token;
                return id;
            }
        }

        static void SaveTokens()
        {
            File.WriteAllLines(_tokenFile, _tokens.Select(kv => kv.Key + "\t" + kv.Value).ToArray());
        }

        // Form body as the client sends it: values are mostly not URL-encoded ('+' comes as %2B, host names are encoded),
        // so %XX escapes and '+' are decoded and every other character is kept as it is.
        static Dictionary<string, string> ReadForm(HttpListenerRequest req)
        {
            string body;
            using (StreamReader sr = new StreamReader(req.InputStream, Encoding.UTF8)) body = sr.ReadToEnd();
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) form[Decode(pair.Substring(0, eq))] = Decode(pair.Substring(eq + 1));
            }
            return form;
        }

        static string Decode(string s)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
                {
                    bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else if (s[i] == '+') bytes.Add((byte)' ');
                else bytes.AddRange(Encoding.UTF8.GetBytes(s[i].ToString()));
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        static string Get(Dictionary<string, string> form, string key)
        {
            string v;
            return form.TryGetValue(key, out v) ? v : "";
        }

        static void Reply(HttpListenerResponse res, int status, string contentType, byte[] body)
        {
            res.StatusCode = status;
            res.ContentType = contentType;
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
            res.Close();
        }
    }
}
