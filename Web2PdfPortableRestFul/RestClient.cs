using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Web2Pdf.Portable.RestFul
{
    /// <summary>
    /// Sends requests to the service; a failed status throws, so the callers' catch blocks report it.
    /// </summary>
    public class RestClient
    {
        /// <summary>
        /// When set, every request goes to this scheme, host and port, with its own path and query.
        /// </summary>
        private const string ServiceSetting = "WEB2PDF_SERVICE";

        private static readonly HttpClient Http = new HttpClient();
        private readonly IJsonResolver _resolver;

        public RestClient(IJsonResolver resolver)
        {
            _resolver = resolver;
        }

        public async Task<T> Execute<T>(RestRequest request)
        {
            return _resolver.Deserialize<T>(await Send(request).ConfigureAwait(false));
        }

        public Task Execute(RestRequest request)
        {
            return Send(request);
        }

        private async Task<string> Send(RestRequest request)
        {
            var uri = request.Uri;
            var service = Environment.GetEnvironmentVariable(ServiceSetting);
            if (!string.IsNullOrEmpty(service))
            {
                var target = new Uri(service);
                uri = new UriBuilder(uri) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri;
            }
            using (var message = new HttpRequestMessage(new HttpMethod(request.Method.ToString()), uri))
            {
                if (request.Body != null)
                    message.Content = new StringContent(_resolver.Serialize(request.Body), Encoding.UTF8, "application/json");
                using (var response = await Http.SendAsync(message).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
        }
    }
}
