/*
 * Mutable product record with settable fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zentato.Publisher.Model.Products.DTOs
{
    public class ProductGetResponse
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        public string Library { get; set; }

        public string ErpCode { get; set; }

        public string DeveloperCustomerId { get; set; }

        /// <summary>
        /// Nullable, so null keeps an unset link flag apart from false.
        /// </summary>
        public bool? PublicationLinkedToLibrary { get; set; }

        public string InstallationName { get; set; }
        
        /// <summary>
        /// Non-nullable; it stays 0 when not supplied.
        /// </summary>
        public int ProductGroupId { get; set; }
    }
}
