namespace Zentato.Publisher.Data.Abstractions.Defaults
{
    /// <summary>
    /// <para>Defaults definitions.</para>
    /// </summary>
    public sealed class ZentatoPublisherInternalDefaults
    {
        /// <summary>
        /// <para>Contains the definitions of the base URL used for calling the API on Calendar controller.</para>
        /// </summary>
        public const string CalendarFunctionServiceUri = "https://api.publisher-service.example";

        /// <summary>
        /// <para>Contains the definitions of the base URL used for calling the Zentato's API endpoints.</para>
        /// </summary>
        public const string ZentatoApiServiceUri = "https://api.publisher-service.example";

        /// <summary>
        /// <para>Contains the definitions of the base URL used for calling the API on Publications controller.</para>
        /// </summary>
        public const string PublicationsApiServiceUri = "https://api.publisher-service.example";

        /// <summary>
        /// <para>Contains the definitions of the base URL used for calling the API on Updates controller.</para>
        /// </summary>
        public const string UpdateFunctionServiceUri = "https://api.publisher-service.example";
    }
}
