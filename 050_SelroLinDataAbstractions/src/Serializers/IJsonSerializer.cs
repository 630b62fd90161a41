/*
 * Declares JSON text conversion in both directions, where Deserialize's caller picks the result
 * type.
 */
namespace SelroLin.Data.Abstractions.Serializers
{
    public interface IJsonSerializer
    {
        T Deserialize<T>(string item);

        string Serialize(object item);
    }
}
