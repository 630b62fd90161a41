/*
 * A preset of component criteria, grouped under a PresetComponentCriteriaGroup by PresetGroupId.
 * It shares the criteria fields of ComponentCriteriaLog: product, distribution and account ids,
 * relevance flag, location ids and serial number. It has no publication, creation or deletion
 * fields.
 */
namespace Zentato.Entities
{
    public class PresetComponentCriteria
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int DistributionId { get; set; }
        public int AccountId { get; set; }
        public bool IsHignRelevant { get; set; }
        public int CountryId { get; set; }
        public int StateId { get; set; }
        public int CityId { get; set; }
        public string SerialNumber { get; set; }
        public int PresetGroupId { get; set; }
        public virtual PresetComponentCriteriaGroup PresetComponentCriteriaGroup { get; set; }

    }
}
