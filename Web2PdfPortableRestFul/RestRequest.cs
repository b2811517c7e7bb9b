using System;
using System.Collections.Generic;

namespace Web2Pdf.Portable.RestFul
{
    public enum Method
    {
        GET,
        POST,
        PUT,
        DELETE
    }

    public enum ParameterType
    {
        GetOrPost,
        UrlSegment
    }

    public enum ContentType
    {
        Json,
        Text
    }

    /// <summary>
    /// A call to the service: its url, with {name} tokens to fill, its query and its JSON body.
    /// </summary>
    public class RestRequest
    {
        private readonly List<KeyValuePair<string, string>> _query = new List<KeyValuePair<string, string>>();
        private string _url;

        public RestRequest(string url, Method method)
        {
            _url = url;
            Method = method;
        }

        public Method Method { get; private set; }
        public object Body { get; private set; }

        /// <summary>
        /// With no ParameterType the value is the request's JSON body.
        /// </summary>
        public RestRequest AddParameter(string name, object value, ContentType contentType = ContentType.Json, ParameterType? type = null)
        {
            if (type == ParameterType.UrlSegment)
                _url = _url.Replace("{" + name + "}", Uri.EscapeDataString(value.ToString()));
            else if (type == ParameterType.GetOrPost)
                _query.Add(new KeyValuePair<string, string>(name, value.ToString()));
            else
                Body = value;
            return this;
        }

        public RestRequest AddParameter(string name, object value, ParameterType type)
        {
            return AddParameter(name, value, ContentType.Text, type);
        }

        /// <summary>
        /// The url with its segments filled and its query appended.
        /// </summary>
        public Uri Uri
        {
            get
            {
                var query = string.Join("&", _query.ConvertAll(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
                return new Uri(query.Length == 0 ? _url : _url + (_url.Contains("?") ? "&" : "?") + query);
            }
        }
    }
}
