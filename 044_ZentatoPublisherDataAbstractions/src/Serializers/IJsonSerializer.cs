namespace Zentato.Publisher.Data.Abstractions.Serializers
{
    /// <summary>
    /// <para>Interface used to encapsulate the methods used for JSON serialization.</para>
    /// </summary>
    public interface IJsonSerializer
    {
        /// <summary>
        /// Deserializes the specified item.
        /// </summary>
        /// <typeparam name="T">Generic type.</typeparam>
        /// <param name="item">Item to be deserialized.</param>
        T Deserialize<T>(string item);

        /// <summary>
        /// Serializes the specified object.
        /// </summary>
        /// <param name="item">Object to be serialized.</param>
        string Serialize(object item);
    }
}
