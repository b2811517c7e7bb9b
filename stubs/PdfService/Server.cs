// Stand-in for the PDF service: a small HTTP server on loopback that answers the app's calls with the DTOs
// of Web2Pdf.Portable.DOTs as JSON, and keeps its accounts and files in one JSON file. It renders no PDF:
// a file is listed as waiting the first time, and as converted from then on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Web2Pdf.Portable.DOTs;

namespace Web2Pdf.PdfService
{
    public class Server
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dataFile;
        private readonly Data _data;

        public Server(string address, string dataFile)
        {
            _listener.Prefixes.Add(address.TrimEnd('/') + "/");
            _dataFile = dataFile;
            _data = File.Exists(dataFile) ? JsonConvert.DeserializeObject<Data>(File.ReadAllText(dataFile)) : new Data();
        }

        /// <summary>
        /// Address from the first argument or WEB2PDF_SERVICE; data file from the second, or under HOME.
        /// </summary>
        public static void Main(string[] args)
        {
            var address = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("WEB2PDF_SERVICE") ?? "http://127.0.0.1:5080";
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".web2pdf", "service.json");
            new Server(address, dataFile).Start();
            Console.WriteLine("PDF service stand-in on " + address + ", data in " + dataFile);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private async Task Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var request = context.Request;
                string body;
                using (var reader = new StreamReader(request.InputStream)) body = reader.ReadToEnd();
                string answer;
                lock (_data) answer = Answer(request.HttpMethod, request.Url.AbsolutePath, request.QueryString["id"] ?? request.QueryString["file"], body);
                context.Response.StatusCode = answer == null ? 404 : 200;
                var bytes = Encoding.UTF8.GetBytes(answer ?? "");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The JSON answer to a call, or null for 404.
        /// </summary>
        private string Answer(string method, string path, string query, string body)
        {
            var parts = path.Split('/').SkipWhile(p => p != "web2pdf").Skip(1).ToArray();
            var call = method + " " + string.Join("/", parts.Take(2));
            Guid account;
            Guid.TryParse(parts.Length > 2 ? parts[2] : query, out account);
            object result = null;
            switch (call)
            {
                case "GET Accounts/Load":
                    result = _data.Accounts.ContainsKey(account) ? _data.Accounts[account] : null;
                    break;
                case "POST Accounts/New":
                    var created = JsonConvert.DeserializeObject<AccountDto>(body);
                    created.Id = Guid.NewGuid();
                    _data.Accounts[created.Id] = created;
                    _data.Files[created.Id] = new List<FileDto>();
                    result = new Identity { Id = created.Id };
                    break;
                case "POST Accounts/UpdateLicense":
                case "PUT Accounts/UpdateLicense":
                    var sent = JsonConvert.DeserializeObject<AccountDto>(body);
                    if (!_data.Accounts.ContainsKey(sent.Id))
                        return JsonConvert.SerializeObject(new License());
                    _data.Accounts[sent.Id] = sent;
                    result = new License { Id = sent.Id, ActiveFrom = sent.ActiveFrom, ActiveTo = sent.ActiveTo };
                    break;
                case "GET Files/GetAll":
                    var files = _data.Files.ContainsKey(account) ? _data.Files[account] : new List<FileDto>();
                    var listed = JsonConvert.SerializeObject(files);
                    foreach (var waiting in files.Where(f => !f.ConvertedDate.HasValue)) waiting.ConvertedDate = DateTime.Now;
                    Save();
                    return listed;
                case "POST Files/Save":
                    if (!_data.Files.ContainsKey(account)) return null;
                    var file = JsonConvert.DeserializeObject<FileDto>(body);
                    file.Id = Guid.NewGuid();
                    file.ConvertedDate = null;
                    _data.Files[account].Add(file);
                    result = new Identity { Id = file.Id };
                    break;
                case "DELETE Files/Delete":
                    Guid id;
                    if (!_data.Files.ContainsKey(account) || !Guid.TryParse(query, out id) || _data.Files[account].RemoveAll(f => f.Id == id) == 0)
                        return null;
                    result = new Identity { Id = id };
                    break;
            }
            if (result == null) return null;
            Save();
            return JsonConvert.SerializeObject(result);
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_dataFile)));
            File.WriteAllText(_dataFile, JsonConvert.SerializeObject(_data, Formatting.Indented));
        }

        private class Data
        {
            public Dictionary<Guid, AccountDto> Accounts = new Dictionary<Guid, AccountDto>();
            public Dictionary<Guid, List<FileDto>> Files = new Dictionary<Guid, List<FileDto>>();
        }
    }
}
