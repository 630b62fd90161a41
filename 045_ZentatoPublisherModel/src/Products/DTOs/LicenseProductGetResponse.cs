/*
 * Mutable product record from a license lookup. It has the same fields as ProductGetResponse,
 * except that PublicationLinkedToLibrary is non-nullable here and defaults to false when unset,
 * and there is no ProductGroupId.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;


namespace Zentato.Publisher.Model.Products.DTOs
{
    public class LicenseProductGetResponse
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        public string Library { get; set; }

        public string ErpCode { get; set; }

        public string DeveloperCustomerId { get; set; }

        public bool PublicationLinkedToLibrary { get; set; }

        public string InstallationName { get; set; }
    }
}
