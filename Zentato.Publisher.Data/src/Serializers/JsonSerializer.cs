using Newtonsoft.Json;
using Zentato.Publisher.Data.Abstractions.Serializers;

namespace Zentato.Publisher.Data.Serializers
{
    internal sealed class JsonSerializer : IJsonSerializer
    {
        public T Deserialize<T>(string item) => JsonConvert.DeserializeObject<T>(item);

        public string Serialize(object item) => JsonConvert.SerializeObject(item);
    }
}
