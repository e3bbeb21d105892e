/*
 * Sends GET, form POST and JSON POST requests and returns the body as text. Requests go through
 * HttpGetAsync or Post, each with a fresh HttpClient, and responses go through Read. The
 * synchronous forms block on the matching async task, and the two posts differ only in the body
 * they build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace VOCore.Services
{
    /// <summary>
    /// NetworkService over HttpClient. Bodies are decoded with the given encoding (UTF-8 when
    /// null); timeOut is in milliseconds. A failed request throws (AggregateException from the
    /// synchronous forms).
    /// </summary>
    public class HTTPRequestService : NetworkService
    {
        public async Task<string> HttpGetAsync(string url, Encoding encoding = null)
        {
            // No timeout is set here, so HttpClient's default of 100 seconds applies to GET
            // requests.
            using (HttpClient client = new HttpClient())
            {
                // Read is awaited inside the using block, so the client lives until the body has
                // been read.
                return await Read(await client.GetAsync(url), encoding);
            }
        }

        public string HttpGet(string url, Encoding encoding = null)
        {
            return HttpGetAsync(url, encoding).Result;
        }

        public Task<string> HttpPostAsync(string url, Dictionary<string, string> formData = null, Encoding encoding = null, int timeOut = 10000)
        {
            // The same encoding, UTF-8 by default, sets the request charset and decodes the reply.
            return Post(url, new StringContent(GetQueryString(formData), encoding ?? Encoding.UTF8, "application/x-www-form-urlencoded"), encoding, timeOut);
        }

        public string HttpPost(string url, Dictionary<string, string> formData = null, Encoding encoding = null, int timeOut = 10000)
        {
            return HttpPostAsync(url, formData, encoding, timeOut).Result;
        }

        public Task<string> HttpPostJsonAsync<T>(string url, T formData, Encoding encoding = null, int timeOut = 10000)
        {
            return Post(url, new StringContent(JsonConvert.SerializeObject(formData), encoding ?? Encoding.UTF8, "application/json"), encoding, timeOut);
        }

        public string HttpPostJson<T>(string url, T formData, Encoding encoding = null, int timeOut = 10000)
        {
            return HttpPostJsonAsync(url, formData, encoding, timeOut).Result;
        }

        /// <summary>
        /// key=value pairs joined with '&amp;', both URL-encoded; "" for no fields.
        /// </summary>
        public string GetQueryString(Dictionary<string, string> formData)
        {
            if (formData == null)
            {
                return "";
            }
            // For a = "x y" and b = null this gives "a=x%20y&b=", because a null value becomes
            // empty.
            return string.Join("&", formData.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? "")));
        }

        public void FillFormDataStream(Dictionary<string, string> formData, Stream stream)
        {
            // Always UTF-8; the stream is left open and unflushed for the caller.
            byte[] data = Encoding.UTF8.GetBytes(GetQueryString(formData));
            stream.Write(data, 0, data.Length);
        }

        public void FillFormDataStreamJson<T>(T formData, Stream stream)
        {
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(formData));
            stream.Write(data, 0, data.Length);
        }

        private static async Task<string> Post(string url, HttpContent content, Encoding encoding, int timeOut)
        {
            using (HttpClient client = new HttpClient())
            {
                // The timeout is set on each client before sending: 10000 gives ten seconds, after
                // which HttpClient cancels the request and throws.
                client.Timeout = TimeSpan.FromMilliseconds(timeOut);
                return await Read(await client.PostAsync(url, content), encoding);
            }
        }

        private static async Task<string> Read(HttpResponseMessage response, Encoding encoding)
        {
            // The status code is not checked and any charset in the response headers is ignored;
            // the raw bytes are decoded with the caller's encoding.
            byte[] body = await response.Content.ReadAsByteArrayAsync();
            return (encoding ?? Encoding.UTF8).GetString(body);
        }
    }
}
