using Newtonsoft.Json;

namespace Web2Pdf.Portable.RestFul
{
    public interface IJsonResolver
    {
        string Serialize(object value);
        T Deserialize<T>(string json);
    }

    /// <summary>
    /// JSON through Newtonsoft.Json, which writes and reads public fields too, such as Identity.Id.
    /// </summary>
    public class JsonResolver : IJsonResolver
    {
        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
