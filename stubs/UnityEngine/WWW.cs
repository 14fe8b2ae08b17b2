// Stand-in for the Unity engine: a real HTTP GET through the http_proxy setting; a request that
// fails (an unreachable server, a refused request) gives empty text and an error.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly Task<string> request;
        private string failure;

        public WWW(string url)
        {
            request = Get(url);
        }

        async Task<string> Get(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { Proxy = proxy == null ? null : new WebProxy(proxy), UseProxy = proxy != null };
            using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
            {
                try
                {
                    return await client.GetStringAsync(url);
                }
                catch (Exception e)
                {
                    failure = e.Message;
                    return string.Empty;
                }
            }
        }

        public string text
        {
            get { return request.Result; }
        }

        public string error
        {
            get { request.Wait(); return failure; }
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
