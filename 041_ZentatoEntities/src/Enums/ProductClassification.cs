namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Product classifications, keyed by their ProductClassificationId; the values come from the ProductClassifications table.
    /// </summary>
    public enum ProductClassification
    {
    }
}
