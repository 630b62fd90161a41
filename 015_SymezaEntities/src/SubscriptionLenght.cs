/*
 * Data contract for one subscription length option: a count of units, the unit key, a grace
 * period, a price and whether it is charged.
 */
using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
	[DataContract]
    public class SubscriptionLenght
    {
        #region Constructors

		public SubscriptionLenght()
		{
		}

        #endregion Constructors

        #region Properties

		[DataMember]
		[DataBaseColumnMap("subscriptionID")]
		public int SubscriptionID { get; set; }

		/// <summary>
		/// Number of units named by UnitKey; property and column keep the spelling lenght, and the
		/// mapped name must match the column as written.
		/// </summary>
		[DataMember]
		[DataBaseColumnMap("lenght")]
        public int Lenght { get; set; }

		[DataMember]
		[DataBaseColumnMap("unitKey")]
        public string UnitKey { get; set; }

		[DataMember]
		[DataBaseColumnMap("gracePeriod")]
        public int GracePeriod { get; set; }

		[DataMember]
		[DataBaseColumnMap("price")]
		public decimal Price { get; set; }

        [DataMember]
        [DataBaseColumnMap("chargeable")]
        public bool Chargeable { get; set; }

        #endregion Properties
    }
}
