/*
 * A small local replacement of the studio's cross-promotion web server, not the real server.
 * It answers the requests of src/Crosspromo from the files in data/: the XML lists (items of
 * the asked platform, other than the asking bundle), the icons, and the report receiver, whose
 * reports it prints. The text {server} in the data becomes this server's own address.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace CrosspromoServer
{
    public static class Server
    {
        public static HttpListener Start(int port, string dataDir, Action<string> output)
        {
            string self = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(self);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c;
                    try { c = listener.GetContext(); } catch { return; }
                    try { Serve(c, self, dataDir, output); } catch { c.Response.StatusCode = 500; }
                    try { c.Response.Close(); } catch { }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListenerContext c, string self, string dir, Action<string> output)
        {
            var q = c.Request.Url.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2))
                .Select(p => (K: WebUtility.UrlDecode(p[0]), V: WebUtility.UrlDecode(p.Length > 1 ? p[1] : "")))
                .ToList();
            string Get(string k) => q.FirstOrDefault(p => p.K == k).V;
            string path = c.Request.Url.AbsolutePath, type = "text/xml";
            byte[] body = null;
            string file = path switch
            {
                "/CrossPromotionXMLOut.php" => "crosslinks.xml",
                "/BannerXMLOut.php" => "banner.xml",
                "/PushCampaignXMLOut.php" => "pushcampaigns.xml",
                _ => null
            };
            if (file != null)
            {
                var root = XElement.Parse(File.ReadAllText(Path.Combine(dir, file)).Replace("{server}", self));
                var items = root.Elements().Where(e => (string)e.Element("Platform") == Get("platform")
                    && (string)e.Element("BundleName") != Get("bundlename"));
                if (file == "banner.xml") items = items.Take(1);
                string xml = new XElement(root.Name, items.ToList()).ToString(SaveOptions.DisableFormatting);
                body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml);
            }
            else if (path.StartsWith("/icons/") && path.EndsWith(".png"))
            {
                string png = Path.Combine(dir, "icons", Path.GetFileName(path));
                if (File.Exists(png)) { body = File.ReadAllBytes(png); type = "image/png"; }
            }
            else if (path == "/ReportReceiver.php")
            {
                output("report " + Get("ReportType") + string.Concat(q.Where(p => p.K != "ReportType").Select(p => " " + p.K + "=" + p.V)));
                body = Encoding.UTF8.GetBytes("OK");
                type = "text/plain";
            }
            if (body == null) { c.Response.StatusCode = 404; return; }
            c.Response.ContentType = type;
            c.Response.ContentLength64 = body.Length;
            c.Response.OutputStream.Write(body, 0, body.Length);
        }

        static void Main(string[] args)
        {
            string p = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("CROSSPROMO_PORT");
            int port = string.IsNullOrEmpty(p) ? 8765 : int.Parse(p);
            Action<string> output = s => { Console.WriteLine(s); Console.Out.Flush(); };
            Start(port, Path.Combine(AppContext.BaseDirectory, "data"), output);
            output("crosspromo server listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
