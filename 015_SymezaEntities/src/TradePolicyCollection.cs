/*
 * List of trade policies with two filters split on the current local time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Symeza.Entities
{
    public class TradePolicyCollection : List<TradePolicy>
    {
        public TradePolicyCollection()
        {
        }

        /// <summary>
        /// Returns policies already started, with a non-null rule collection whose HasApproved is
        /// true; EndDate is not checked, so an ended policy still qualifies.
        /// </summary>
        public List<TradePolicy> GetCurrent()
        {
            var result = from tradePolicy in this
                         where (DateTime.Now > tradePolicy.StartDate) && (tradePolicy.CommercialRules != null) && tradePolicy.CommercialRules.HasApproved
                         select tradePolicy;
            return result.ToList();
        }

        /// <summary>
        /// Returns policies starting after now, with no rule check; a policy whose start equals now
        /// falls in neither list.
        /// </summary>
        public List<TradePolicy> GetNext()
        {
            var result = from tradePolicy in this
                         where (tradePolicy.StartDate > DateTime.Now)
                         select tradePolicy;
            return result.ToList();
        }
    }
}
