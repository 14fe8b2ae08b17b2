// Stand-in for the Unity engine: a real HTTP GET through the http_proxy setting; an unreachable
// server gives empty text, as in Unity.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly Task<string> request;

        public WWW(string url)
        {
            request = Get(url);
        }

        static async Task<string> Get(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { Proxy = proxy == null ? null : new WebProxy(proxy), UseProxy = proxy != null };
            using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
            {
                try
                {
                    return await client.GetStringAsync(url);
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        public string text
        {
            get { return request.Result; }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }

        public void Dispose()
        {
        }
    }
}
