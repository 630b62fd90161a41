namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Distribution kinds, keyed by their ProductDistributionId; the values come from the ProductDistributions table.
    /// </summary>
    public enum eProductDistribution
    {
    }
}
