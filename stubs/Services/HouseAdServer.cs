// Stand-in for the publisher's house-ad server that vg_interstitialingame asks ("adserver.example"): an HTTP
// listener on 127.0.0.1 (a free port), started only on request, answering the banner XML and a tiny PNG and
// recording loads, impressions and clicks. Serves at most MaxRequests requests.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class HouseAdServer : IDisposable
{
    public const string Host = "adserver.example";
    const int MaxRequests = 500;
    // A 1x1 PNG.
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC");
    readonly HttpListener listener = new HttpListener();
    int served;

    // The banner the next load answers ("zero" in Packed means no ad); ShowTimeout is in minutes.
    public string Packed = "yes", SpotId = "7", AdId = "42", Link = "https://store.example/ad", ShowTimeout = "30";
    public readonly List<string> Loads = new List<string>(), Impressions = new List<string>(), Clicks = new List<string>();
    public string Address { get; }

    HouseAdServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Address);
        listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "HouseAdServer" }.Start();
    }

    public static HouseAdServer Start() => new HouseAdServer();

    void Serve()
    {
        while (served++ < MaxRequests)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            var q = ctx.Request.QueryString;
            byte[] body;
            if (ctx.Request.Url.AbsolutePath.EndsWith(".png")) { body = Png; ctx.Response.ContentType = "image/png"; }
            else
            {
                var list = q["clicked"] == "1" ? Clicks : q["impressieok"] == "1" ? Impressions : Loads;
                lock (list) list.Add(ctx.Request.Url.Query.TrimStart('?'));
                Console.WriteLine("House ad server: " + (list == Clicks ? "click" : list == Impressions ? "impression" : "load") + " " + ctx.Request.Url.Query);
                body = Encoding.UTF8.GetBytes(list != Loads ? "<ok/>" : "<banner><packed>" + Packed + "</packed><image>http://" + Host + "/banner.png</image><spotid>"
                    + SpotId + "</spotid><adid>" + AdId + "</adid><link>" + Link + "</link><showtimeout>" + ShowTimeout + "</showtimeout></banner>");
                ctx.Response.ContentType = "text/xml";
            }
            try { ctx.Response.OutputStream.Write(body, 0, body.Length); ctx.Response.Close(); } catch (Exception) { }
        }
        listener.Close();
    }

    public void Dispose() { try { listener.Close(); } catch (Exception) { } }
}
