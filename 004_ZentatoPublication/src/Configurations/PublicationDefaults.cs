/*
 * Holds fixed service addresses used as defaults by the publication code.
 */
namespace Zentato.Publication.Configurations
{
    public class PublicationDefaults
    {
        /// <summary>
        /// Both constants carry the same address.
        /// </summary>
        public const string ZentatoApiServiceUri = "https://api.vendor.example";

        public const string UpdateFunctionUri = "https://api.vendor.example";
    }
}
