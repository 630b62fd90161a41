/*
 * Sales organization data objects: a Branch, a PortalStore with nested Country and Currency
 * objects, a SalesGroup linked to one Branch, and a Salesman linked to a User and a list of
 * SalesGroups. Nested objects carry a prefix tag and an unnamed DataBaseColumnMap instead of a
 * column name. The types hold only data, and no member validates or links the objects.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class Branch
    {
        [DataMember]
        [DataBaseColumnMap("BranchID")]
        public int BranchID { get; set; }

        [DataBaseColumnMap("Name")]
        [DataMember]
        public string Name { get; set; }
    }

    public class PortalStore
    {
        [DataBaseColumnMap("PortalStoreID")]
        [DataMember]
        public int PortalStoreID { get; set; }

        [DataBaseColumnMap("Name")]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        [DataBaseColumnMap("DefaultUICulture")]
        public string DefaultUICulture { get; set; }

        [DataBaseColumnMapPrefix("Country")]
        [DataBaseColumnMap]
        [DataMember]
        public Country Country { get; set; }

        [DataBaseColumnMapPrefix("Currency")]
        [DataMember]
        [DataBaseColumnMap]
        public Currency Currency { get; set; }

        /// <summary>
        /// ConversionFactor is a decimal, so a stored factor keeps exact decimal digits rather than
        /// a binary floating-point approximation.
        /// </summary>
        [DataBaseColumnMap("ConversionFactor")]
        [DataMember]
        public decimal ConversionFactor { get; set; }

        [DataBaseColumnMap("ConversionCurrencyId")]
        [DataMember]
        public int ConversionCurrencyId { get; set; }

        [DataBaseColumnMap("IntegratorPartnershipId")]
        [DataMember]
        public int  IntegratorPartnershipId { get; set; }
    }

    [DataContract]
    public class SalesGroup
    {
        [DataMember]
        [DataBaseColumnMap("SalesGroupID")]
        public int SalesGroupID { get; set; }

        /// <summary>
        /// Name carries two column tags, "SalesGroupName" and "Name"; Salesman.Name does the same
        /// with "Name" and "SalesmanName".
        /// </summary>
        [DataBaseColumnMap("SalesGroupName")]
        [DataBaseColumnMap("Name")]
        [DataMember]
        public string Name { get; set; }

        [DataBaseColumnMapPrefix("Branch")]
        [DataBaseColumnMap]
        [DataMember]
        public Branch Branch { get; set; }

        [DataMember]
        [DataBaseColumnMap("IsResale")]
        public bool IsResale { get; set; }
    }

    [DataContract]
    public class Salesman
    {

        [DataBaseColumnMap("SalesmanID")]
        [DataMember]
        public int SalesmanID { get; set; }

        [DataMember]
        [DataBaseColumnMap("Name")]
        [DataBaseColumnMap("SalesmanName")]
        public string Name { get; set; }

        [DataBaseColumnMapPrefix("user")]
        [DataMember]
        [DataBaseColumnMap]
        public User User { get; set; }


        [DataMember]
        [DataBaseColumnMap("Active")]
        public bool Active { get; set; }


        /// <summary>
        /// SalesmanIDRM is a string, kept apart from the integer SalesmanID.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("SalesmanIDRM")]
        public string  SalesmanIDRM { get; set; }

        /// <summary>
        /// SalesGroups has no column tag and no initializer, so it is null until a caller fills it.
        /// </summary>
        [DataMember]
        public List<SalesGroup> SalesGroups { get; set; }
    }
}
