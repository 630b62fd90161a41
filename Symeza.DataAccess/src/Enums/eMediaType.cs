namespace Symeza.DataAccess.Enums
{
    /// <summary>
    /// Media type that a WebApiRequester asks the service for (its Accept header). The parts spell
    /// JSON three ways; all three, and the update service's eUpdate, mean application/json.
    /// </summary>
    public enum eMediaType
    {
        Json,
        JSon = Json,
        JsonType = Json,
        eUpdate = Json,
        Xml,
        urlEncoded
    }
}
