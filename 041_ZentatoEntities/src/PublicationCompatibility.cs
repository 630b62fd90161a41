/*
 * Names a compatible component by a nullable id and type id plus a version string; either id may
 * be absent.
 */
namespace Zentato.Entities
{
    public class PublicationCompatibility
    {
        public int? CompatibleComponentId { get; set; }
        public int? CompatibleComponentTypeId { get; set; }
        public string CompatibilityVersion { get; set; }
    }
}
