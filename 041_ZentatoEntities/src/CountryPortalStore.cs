/*
 * Join record pairing ContryId with PortalStoreId, both plain integers.
 */
namespace Zentato.Entities
{
    public class CountryPortalStore
    {
        public int ContryId { get; set; }
        public int PortalStoreId { get; set; }
    }
}
