using Newtonsoft.Json;
using SelroLin.Data.Abstractions.Serializers;

namespace SelroLin.Data.Serializers
{
    /// <summary>
    /// JSON of the services' bodies, through Json.NET.
    /// </summary>
    internal sealed class JsonSerializer : IJsonSerializer
    {
        public T Deserialize<T>(string item) => JsonConvert.DeserializeObject<T>(item);

        public string Serialize(object item) => JsonConvert.SerializeObject(item);
    }
}
