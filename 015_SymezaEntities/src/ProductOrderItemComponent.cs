/*
 * Component relation of an order item, identified by productID and productComponentID. It carries
 * a name, an ERP export flag, a group ID and a relation window from StartRelationDate to an
 * optional EndRelationDate. RelatedProduct has no column map and holds a Product object.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;

namespace Symeza.Entities
{
    [DataContract]
    public class ProductOrderItemComponent
    {
        #region Constructors

        public ProductOrderItemComponent() { }

        #endregion

        #region Properties

        [DataMember]
        [DataBaseColumnMap("productID")]
        public int ProductID { get; set; }

        [DataMember]
        [DataBaseColumnMap("productComponentID")]
        public int ProductComponentID { get; set; }

        /// <summary>
        /// ProductRMDescription reads from the name column, and ExportToRM reads from ExportToErp.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("name")]
        public string ProductRMDescription { get; set; }

        [DataMember]
        [DataBaseColumnMap("ExportToErp")]
        public bool ExportToRM { get; set; }

        [DataMember]
        [DataBaseColumnMap("startRelationDate")]
        public DateTime StartRelationDate { get; set; }

        /// <summary>
        /// Only the end date is nullable; the start date always holds a DateTime value.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("endRelationDate")]
        public DateTime? EndRelationDate { get; set; }

        [DataMember]
        public Product RelatedProduct { get; set; }

        [DataMember]
        [DataBaseColumnMap("groupID")]
        public string GroupID { get; set; }

        #endregion
    }
}
