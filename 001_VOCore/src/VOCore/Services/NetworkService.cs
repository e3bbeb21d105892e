/*
 * Declares HTTP GET and POST calls, each in async and blocking form, posting either form fields or
 * a generic JSON-serialised object, plus helpers that turn form data into a query string or write
 * it into a stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
namespace VOCore.Services
{
    public interface NetworkService
    {
        Task<string> HttpGetAsync(string url, Encoding encoding = null);
        string HttpGet(string url, Encoding encoding = null);
        /// <summary>
        /// Every POST overload defaults timeOut to 10000, while the GET overloads take no timeout
        /// parameter.
        /// </summary>
        Task<string> HttpPostAsync(string url, Dictionary<string, string> formData = null, Encoding encoding = null, int timeOut = 10000);
        string HttpPost(string url, Dictionary<string, string> formData = null, Encoding encoding = null, int timeOut = 10000);
        Task<string> HttpPostJsonAsync<T>(string url, T formData, Encoding encoding = null, int timeOut = 10000);
        string HttpPostJson<T>(string url, T formData, Encoding encoding = null, int timeOut = 10000);
        string GetQueryString(Dictionary<string, string> formData);
        void FillFormDataStream(Dictionary<string, string> formData, Stream stream);
        void FillFormDataStreamJson<T>(T formData, Stream stream);
    }
}
