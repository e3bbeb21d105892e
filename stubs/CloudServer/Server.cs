// Stand-in for the company cloud API that SolnoLor posts to (the real service can't be had here).
// It answers from a JSON data file (see cloud-data.json), filters by the posted fields, refuses a
// wrong access token and keeps what is uploaded. Sign-in is not rebuilt: the token is a start
// parameter of both programs.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    /// <summary>
    /// HttpListener on http://127.0.0.1:PORT/. A POST is answered by its endpoint name (the last
    /// path segment), so enterpriseUrl=http://127.0.0.1:PORT ({enterpriseUrl}/api/analyze/X) and
    /// cloudUrl=http://127.0.0.1:PORT/ ({cloudUrl}analyze/X) both reach it. A GET under /update/
    /// returns the update package: the files of the data file's "updateFolder", zipped.
    /// The data file is read again on every request, so it may be edited while the server runs.
    /// </summary>
    public class Server
    {
        private static readonly string[] Uploads = { "saveLocalStatusCode", "saveHolderAttendMeetingInfo", "saveBillData", "saveAttendMeetingIfo" };

        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFile;

        /// <summary>
        /// What was uploaded, in order: endpoint name and the posted form fields.
        /// </summary>
        public List<KeyValuePair<string, NameValueCollection>> Received { get; } = new List<KeyValuePair<string, NameValueCollection>>();

        public Server(int port, string dataFile)
        {
            this.dataFile = Path.GetFullPath(dataFile);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            Console.WriteLine(request.HttpMethod + " " + path);
            JObject data = JObject.Parse(File.ReadAllText(dataFile));
            byte[] body;
            string type = "application/json; charset=utf-8";
            if (request.HttpMethod == "GET" && path.StartsWith("/update/"))
            {
                body = UpdatePackage((string)data["updateFolder"]);
                type = "application/zip";
            }
            else
            {
                string form;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form = reader.ReadToEnd();
                }
                JObject answer = Reply(path.Substring(path.LastIndexOf('/') + 1), HttpUtility.ParseQueryString(form, Encoding.UTF8), data);
                body = answer == null ? null : Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            }
            if (body == null)
            {
                response.StatusCode = 404;
                return;
            }
            response.ContentType = type;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        /// <summary>
        /// The answer to one endpoint, or null for an unknown one.
        /// </summary>
        private JObject Reply(string name, NameValueCollection form, JObject data)
        {
            JToken[] companies = data["companies"].ToArray();
            string token = form["accessToken"];
            JToken owner = token == null ? null : companies.FirstOrDefault(c => (string)c["accessToken"] == token);
            string companyCode = form["companyCode"] ?? (string)owner?["companyCode"];
            // The token is checked wherever the client sends one; the loading screen's meeting
            // request comes without one.
            bool tokenSent = name != "getCompanyABShareInfo" && name != "getLastVersion" && (name != "getStockholderMeetingInfo" || token != null);
            if (tokenSent && (owner == null || companyCode != (string)owner["companyCode"]))
            {
                return Failure("E01", "accessToken invalid");
            }
            JToken company = companies.FirstOrDefault(c => (string)c["companyCode"] == companyCode);
            JToken[] meetings = company == null ? new JToken[0] : company["meetings"].Where(m => form["meetingId"] == null || (string)m["meetingId"] == form["meetingId"]).ToArray();
            if (name == "getLastVersion")
            {
                Version current = ParseVersion(form["version"]);
                JToken newest = data["versions"].Where(v => ParseVersion((string)v["version"]) > current).OrderByDescending(v => ParseVersion((string)v["version"])).FirstOrDefault();
                return Success(newest == null ? new JArray() : new JArray(newest));
            }
            if (Uploads.Contains(name))
            {
                try
                {
                    JToken.Parse(form["data"] ?? "");
                }
                catch (JsonReaderException)
                {
                    return Failure("E02", "data is not JSON");
                }
                Console.WriteLine("  data=" + form["data"]);
                lock (Received)
                {
                    Received.Add(new KeyValuePair<string, NameValueCollection>(name, form));
                }
                return Success(null);
            }
            if (company == null)
            {
                return Failure("E03", "company not found");
            }
            switch (name)
            {
                case "getCompanyABShareInfo":
                    return Success(company["abShareInfo"]);
                case "getStockholderMeetingInfo":
                    // The meetings without their nested lists.
                    return Success(new JArray(meetings.Select(m => new JObject(((JObject)m).Properties().Where(p => p.Value.Type != JTokenType.Array)))));
                case "getBillInfo":
                    return MeetingList(meetings, "motions");
                case "getExclusiveBillInfo":
                    return MeetingList(meetings, "exclusiveBills");
                case "getAttendMeetingInfo":
                    return MeetingList(meetings, "directors");
                case "getLawyerAttendMeetingInfo":
                    return MeetingList(meetings, "lawyers");
            }
            return null;
        }

        private static JObject MeetingList(JToken[] meetings, string list)
        {
            return meetings.Length == 1 ? Success(meetings[0][list] ?? new JArray()) : Failure("E04", "meeting not found");
        }

        private static JObject Success(JToken result)
        {
            return new JObject { ["success"] = true, ["errorCode"] = "", ["errorMsg"] = "", ["result"] = result };
        }

        private static JObject Failure(string code, string message)
        {
            return new JObject { ["success"] = false, ["errorCode"] = code, ["errorMsg"] = message };
        }

        private static Version ParseVersion(string text)
        {
            Version version;
            return Version.TryParse(text, out version) ? version : new Version(0, 0);
        }

        /// <summary>
        /// The files of the update folder (beside the data file) as a zip; null when it is missing.
        /// </summary>
        private byte[] UpdatePackage(string folder)
        {
            string dir = Path.Combine(Path.GetDirectoryName(dataFile), folder ?? "update");
            if (!Directory.Exists(dir))
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (string file in Directory.GetFiles(dir))
                    {
                        using (Stream entry = zip.CreateEntry(Path.GetFileName(file)).Open())
                        {
                            byte[] bytes = File.ReadAllBytes(file);
                            entry.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                return stream.ToArray();
            }
        }
    }
}
