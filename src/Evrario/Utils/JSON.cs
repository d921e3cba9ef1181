using Newtonsoft.Json;

namespace Evrario.Utils
{
    /// <summary>
    /// JSON text to and from objects, through Newtonsoft.Json.
    /// </summary>
    public class JSON
    {
        public static string JsonEncode(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T JsonDecode<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
