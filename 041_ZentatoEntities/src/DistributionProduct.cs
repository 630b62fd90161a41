/*
 * Abstract base of ContractProduct and LicenseProduct. It adds a distribution, both as an internal
 * ProductDistribution object and as a nullable eProductDistribution value.
 */
using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    public abstract class DistributionProduct : BaseProduct
    {
        internal virtual ProductDistribution InternalProductDistribution { get; set; }
        public eProductDistribution? ProductDistribution { get; set; }
    }
}
