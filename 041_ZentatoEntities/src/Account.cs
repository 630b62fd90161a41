/*
 * Holds an account record and the data attached to it. AccountAddress and AccountContact extend
 * the shared Address and Contact shapes with an AccountId and an Account reference. AccountConfig
 * carries payment, expiration and culture settings, with its email settings as a collection.
 * AccountConfigHistory copies those settings together with HistoryDate and UserChangeId. The
 * classes hold no logic, and nothing here keeps an integer key in step with its matching
 * reference.
 */
using Zentato.Entities.Enums;
using System;
using System.Collections.Generic;

namespace Zentato.Entities
{
    public class Account
    {
        public int AccountID { get; set; }
        /// <summary>
        /// Nullable, so an account can exist with no CustomerId; IsCustomer is a separate flag that
        /// nothing here derives from this value.
        /// </summary>
        public int? CustomerId { get; set; }
        public string Identification { get; set; }
        public string Nif { get; set; }
        public string AccountType { get; set; }
        public string TradingName { get; set; }
        public string Name { get; set; }
        public string StateInscription { get; set; }
        public string Fax { get; set; }
        public string Phone { get; set; }
        public string CellPhone { get; set; }
        public string PhoneCommercial { get; set; }
        public string ClassificationId { get; set; }
        public string ContactOriginId { get; set; }
        public string ContactOriginComplement { get; set; }
        public string Observation { get; set; }
        public string Site { get; set; }
        public string VipId { get; set; }
        public bool Overdue { get; set; }
        public bool Active { get; set; }
        public bool RequiresInvoice { get; set; }
        public DateTime? LastModificationDate { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ShippingContactName { get; set; }
        public string ShippingContactEmail { get; set; }
        public string BillingContactName { get; set; }
        public string BillingContactEmail { get; set; }
        public int? BranchId { get; set; }
        public bool IsCustomer { get; set; }
        /// <summary>
        /// Nullable enum: null means no category is set, which is distinct from every member of
        /// AccountCategory.
        /// </summary>
        public AccountCategory? Category { get; set; }
        public int? ResponsibleExecutiveId { get; set; }
    }

    public class AccountAddress : Address
    {
        public int AccountId { get; set; }
        public virtual Account Account { get; set; }
    }

    public class AccountConfig
    {
        public int AccountConfigId { get; set; }
        public int AccountId { get; set; }
        public string PaymentType { get; set; }
        public Guid? CreditCardId { get; set; }
        /// <summary>
        /// A single string rather than a list, so the code that reads and writes it decides how
        /// several product ids are separated.
        /// </summary>
        public string AutoRenewalExcludedProductIds { get; set; }
        public int ExpirationDay { get; set; }
        public DateTime? NextExpirationDate { get; set; }
        public string Culture { get; set; }

        /// <summary>
        /// Not initialised here, so it stays null until something assigns it.
        /// </summary>
        public virtual ICollection<AccountEmailConfig> EmailConfig { get; set; }
    }

    public class AccountConfigHistory
    {
        public int AccountConfigHistoryID { get; set; }
        /// <summary>
        /// Key of the AccountConfig this row copies; ExpirationDay here is nullable, while
        /// AccountConfig.ExpirationDay is not.
        /// </summary>
        public int AccoutConfigId { get; set; }
        public int AccountId { get; set; }
        public string PaymentType { get; set; }
        public Guid? CreditCardId { get; set; }
        public DateTime HistoryDate { get; set; }
        public int UserChangeId { get; set; }
        public int? ExpirationDay { get; set; }
        public string Culture { get; set; }
    }

    public class AccountContact : Contact
    {
        public int AccountId { get; set; }  
        public virtual Account Account { get; set; }
    }
}
