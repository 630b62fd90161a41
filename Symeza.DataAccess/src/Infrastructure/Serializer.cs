using Newtonsoft.Json;

namespace Symeza.DataAccess.Infrastructure
{
    /// <summary>
    /// JSON text of the bodies that the repositories send.
    /// </summary>
    public static class Serializer
    {
        public static string Serialize(object data, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(data, settings);
        }
    }

    /// <summary>
    /// Reads a JSON answer as T; an empty answer gives null. With T = object an array comes back as
    /// a JArray and an object as a JObject.
    /// </summary>
    public static class Serializer<T>
    {
        public static T Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
