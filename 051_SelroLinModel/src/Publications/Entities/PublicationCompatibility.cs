/*
 * Entity for one compatibility record of a publication. All three values are nullable, are set
 * only by the constructor and cannot be changed from outside the class.
 */
namespace SelroLin.Model.Publications.Entities
{
    public class PublicationCompatibility
    {
        public int? CompatibleComponentId { get; private set; }
        public int? CompatibleComponentTypeId { get; private set; }
        public string CompatibilityVersion { get; private set; }
        public PublicationCompatibility(int? compatibleComponentId, int? compatibleComponentTypeId, string compatibilityVersion)
        {
            CompatibleComponentId = compatibleComponentId;
            CompatibleComponentTypeId = compatibleComponentTypeId;
            CompatibilityVersion = compatibilityVersion;
        }
    }
}
