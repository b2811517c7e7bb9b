using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Web2Pdf.PdfService;

namespace Web2Pdf.Tests
{
    /// <summary>
    /// The app on the phone stand-in, each run in a process of its own as the start command starts it, with a
    /// home of its own and the PDF service stand-in on loopback.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        public static readonly string[] NewAccount = { "type 1 Ann Smith", "type 2 ann@example.org", "tick 3", "tap 4" };

        public readonly string Home = Directory.CreateTempSubdirectory("web2pdf").FullName;
        public readonly string Service;
        private readonly Server _server;

        public Phone(bool serviceUp = true)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Service = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = new Server(Service, Path.Combine(Home, "service.json"));
            if (serviceUp) _server.Start();
        }

        /// <summary>
        /// Starts the app, does what the commands say, one after another, and returns what the phone showed.
        /// </summary>
        public string Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Web2Pdf.Device.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.Environment["HOME"] = Home;
            start.Environment["WEB2PDF_SERVICE"] = Service;
            start.Environment.Remove("XDG_DATA_HOME");
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                foreach (var command in commands) process.StandardInput.WriteLine(command);
                process.StandardInput.Close();
                if (!process.WaitForExit(120000)) process.Kill();
                return output.Result;
            }
        }

        /// <summary>
        /// What the service holds.
        /// </summary>
        public JObject Data
        {
            get { return JObject.Parse(File.ReadAllText(Path.Combine(Home, "service.json"))); }
        }

        public string AccountId
        {
            get { return ((JProperty)Data["Accounts"].First).Name; }
        }

        /// <summary>
        /// The path of a file in the app's isolated storage.
        /// </summary>
        public string Stored(string name)
        {
            return Directory.GetFiles(Home, name, SearchOption.AllDirectories).Single();
        }

        /// <summary>
        /// A call to the service, as another client would make it.
        /// </summary>
        public string Call(HttpMethod method, string path, object body = null)
        {
            using (var http = new HttpClient())
            using (var request = new HttpRequestMessage(method, Service + "/api/web2pdf/" + path))
            {
                if (body != null) request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                return http.Send(request).EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
            }
        }

        public void StopService()
        {
            _server.Stop();
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(Home, true);
        }
    }
}
