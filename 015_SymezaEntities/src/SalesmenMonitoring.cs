/*
 * A tree of monitoring items whose grand total sums only the leaves: SalesmenMonitoring holds the
 * top-level items, and each SalesmenMonitoringItem has a description, its own total and child
 * items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class SalesmenMonitoring
    {
        private int m_total;
        private List<SalesmenMonitoringItem> m_items = new List<SalesmenMonitoringItem>();

        [DataMember]
        public List<SalesmenMonitoringItem> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        /// <summary>
        /// Total has no DataMember, so it is not serialized. The first nonzero sum is kept, and a
        /// later change to Items does not alter it; a zero sum is recomputed on every read.
        /// </summary>
        public int Total
        {
            get
            {
                if (m_total == 0)
                    SetTotal(this.Items);

                return m_total;
            }
        }

        private void SetTotal(List<SalesmenMonitoringItem> collection)
        {
            foreach (var salesmenMonitoringItem in collection)
            {
                // A leaf adds its own Total, while a parent adds only its children. For example, A
                // (5, no children) and B (9, children 2 and 3) give 5 + 2 + 3 = 10, and B's 9 is
                // skipped.
                if (salesmenMonitoringItem.Items == null || salesmenMonitoringItem.Items.Count == 0)
                {
                    m_total += salesmenMonitoringItem.Total;
                }
                else
                {
                    SetTotal(salesmenMonitoringItem.Items);
                }
            }
        }
    }

    [DataContract]
    public class SalesmenMonitoringItem : IComparable
    {
        private List<SalesmenMonitoringItem> m_items = new List<SalesmenMonitoringItem>();

        [DataBaseColumnMap("description")]
        [DataMember]
        public string Description { get; set; }

        [DataBaseColumnMap("total")]
        [DataMember]
        public int Total { get; set; }

        [DataMember]
        public List<SalesmenMonitoringItem> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        public int CompareTo(object obj)
        {
            SalesmenMonitoringItem s = (SalesmenMonitoringItem) obj;

            // The arguments are reversed, so sorting orders by description descending, with "b"
            // before "a". A non-item argument throws InvalidCastException.
            return String.Compare(s.Description, this.Description);
        }
    }
}
