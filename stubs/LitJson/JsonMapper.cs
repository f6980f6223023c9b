// Stand-in for LitJson's JsonMapper (only ToObject<T>(string) and ToJson(object)), handing on to System.Text.Json.
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        // Public fields and properties, names as declared, case-sensitive, unknown members ignored.
        // Members absent from the JSON keep what the constructor gave them.
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = false,
            PropertyNamingPolicy = null,
        };

        public static T ToObject<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return default(T);
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), options);
        }
    }
}
