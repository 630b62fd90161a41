namespace Zentato.Entities
{
    /// <summary>
    /// Group that preset component criteria belong to through PresetGroupId.
    /// </summary>
    public class PresetComponentCriteriaGroup
    {
        public int Id { get; set; }
    }
}
