/*
 * Holds the fields of an AccountEmailConfig row, found by AccountEmailConfigId, stamped with
 * HistoryDate and UserChangeId; it uses plain keys with no navigation properties.
 */
using Zentato.Entities.Enums;
using System;

namespace Zentato.Entities
{
    public class AccountEmailConfigHistory
    {
        public int AccountEmailConfigHistoryId { get; set; }
        public int AccountEmailConfigId { get; set; }
        public int EmailTypeId { get; set; }
        public bool EmailEnable { get; set; }
        public string Email { get; set; }
        public DateTime HistoryDate { get; set; }
        public int UserChangeId { get; set; }
    }
}
