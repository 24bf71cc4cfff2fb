// Stand-in for UnityEngine's WWW download: a GET that runs in the background while a coroutine waits.
// This machine has no network: a host is reached only when it is on this machine or when the setting
// WWW.Hosts (or the environment variable WWW_HOSTS, "host=http://127.0.0.1:port;...") points it here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public static readonly Dictionary<string, string> Hosts = (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "")
            .Split(';', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;

        public string url { get; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !task.IsCompleted;

        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
        }

        async Task Fetch(string address)
        {
            try
            {
                var uri = new Uri(address);
                if (Hosts.TryGetValue(uri.Host, out var local)) uri = new Uri(new Uri(local), uri.PathAndQuery);
                else if (!uri.IsLoopback) throw new HttpRequestException("no network: " + uri.Host);
                bytes = await client.GetByteArrayAsync(uri);
            }
            catch (Exception e) { error = e.Message; }
        }

        // The image's size is read from its PNG header; the pixels themselves are not kept.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
                texture.Resize(bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19], bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23]);
        }
    }
}
