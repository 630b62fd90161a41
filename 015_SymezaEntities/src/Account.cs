/*
 * Account is a DataContract entity whose properties carry column-map attributes, so a data-access
 * layer can fill it from query columns and DataContractSerializer can send it. The address,
 * interaction, contact and customer-product lists have no column map, so they stay null until code
 * assigns them. FullName is the one computed member: it looks up the principal address's country
 * culture to decide whether to append TradingName to Name. Every other member is a plain stored
 * value.
 */
using Symeza.Entities.Enums;
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
	[DataContract]
	public class Account
	{
		private string _portalCulture;

		public Account()
		{

		}

		[DataBaseColumnMap("AccountID"), DataMember]
		public int AccountID { get; set; }
		[DataBaseColumnMap("CustomerID"), DataMember]
		public int CustomerID { get; set; }
		[DataBaseColumnMap("Identification"), DataMember]
		public string Identification { get; set; }
		[DataBaseColumnMap("AccountType"), DataMember]
		public string AccountType { get; set; }
		[DataBaseColumnMap("TradingName"), DataMember]
		public string TradingName { get; set; }
		/// <summary>
		/// Name carries two column names, Name and AccountName, so a result set using either
		/// spelling can map onto this one property.
		/// </summary>
		[DataBaseColumnMap("Name"), DataBaseColumnMap("AccountName"), DataMember]
		public string Name { get; set; }
		[DataBaseColumnMap("StateInscription"), DataMember]
		public string StateInscription { get; set; }
		[DataBaseColumnMap("MunicipalInscription"), DataMember]
		public string MunicipalInscription { get; set; }
		[DataMember]
		public List<Address> Address { get; set; }
		[DataBaseColumnMap("phone"), DataMember]
		public string Phone { get; set; }
		[DataBaseColumnMap("cellPhone"), DataMember]
		public string Cellphone { get; set; }
		[DataBaseColumnMap("fax"), DataMember]
		public string PhoneFax { get; set; }
		[DataBaseColumnMap("phoneCommercial"), DataMember]
		public string CommercialPhone { get; set; }
		[DataBaseColumnMap("ContactName"), DataMember]
		public string ContactName { get; set; }
		[DataBaseColumnMap("ContactEmail"), DataMember]
		public string ContactEmail { get; set; }
		[DataBaseColumnMap("ContactOriginComplement"), DataMember]
		public string ContactOriginComplement { get; set; }
		[DataBaseColumnMap("Site"), DataMember]
		public string Site { get; set; }
		[DataBaseColumnMap("Observation"), DataMember]
		public string Observation { get; set; }
		/// <summary>
		/// The backing field starts as eCustomerType.Customer, so a new Account reports Customer
		/// until the setter or the mapper assigns another value.
		/// </summary>
		private eCustomerType m_customerType = eCustomerType.Customer;
		[DataBaseColumnMap("CustomerType"), DataMember]
		public eCustomerType CustomerType { 
			get {
				return m_customerType;
			}
			set {
				m_customerType = value;
			}
		}
		[DataBaseColumnMap("Overdue"), DataMember]
		public bool Overdue { get; set; }
		[DataBaseColumnMap("Active"), DataMember]
		public bool Active { get; set; }
		[DataBaseColumnMap, DataMember]
		public Classification Classification { get; set; }
		[DataBaseColumnMap("RequiresInvoice"), DataMember]
		public bool RequiresInvoice { get; set; }
		[DataMember]
		public List<Interaction> Interactions { get; set; }
		[DataMember]
		public List<Contact> Contacts { get; set; }
		[DataMember]
		public List<CustomerProduct> CustomerProducts { get; set; }
		[DataBaseColumnMap("shippingContactName"), DataMember]
		public string ShippingContactName { get; set; }
		[DataBaseColumnMap("shippingContactEmail"), DataMember]
		public string ShippingContactEmail { get; set; }
		[DataBaseColumnMap("billingContactName"), DataMember]
		public string BillingContactName { get; set; }
		[DataBaseColumnMap("billingContactEmail"), DataMember]
		public string BillingContactEmail { get; set; }
		[DataBaseColumnMap("BranchID"), DataMember]
		public int BranchID { get; set; }
		/// <summary>
		/// The getter returns Name, a space, then TradingName when the principal address's country
		/// culture is en-US, and otherwise Name alone; for example, Name "A" and TradingName "B"
		/// give "A B" for en-US and "A" elsewhere.
		/// </summary>
		[DataMember]
		public string FullName
		{
			get
			{
				if (this.Address != null)
				{
					// SingleOrDefault throws InvalidOperationException if more than one address
					// has type Principal, so the list must hold at most one; with none it yields
					// null and the code falls through to Name.
					Address address = this.Address.Where(a => a.AddressType == eAddressType.Principal).SingleOrDefault();

					if (address != null)
					{
						// address.Country is read without a null check, so a principal address
						// with no Country throws NullReferenceException here.
						if (address.Country.PortalCulture == "en-US")
							return this.Name + " " + this.TradingName;
					}
				}
				// The getter also ends here when Address is null or holds no principal address.
				return Name;
			}
			set
			{
				this._portalCulture = value;
			}
		}

        [DataBaseColumnMap("nif"), DataMember]
        public string Nif { get; set; }

        [DataBaseColumnMap("fiscalSituationDate"), DataMember]
        public DateTime? FiscalSituationDate { get; set; }

        [DataBaseColumnMap("deactivationTypeId"), DataMember]
        public eAccountDeactivationType DeactivationType { get; set; }

        [DataBaseColumnMap("lastChangedByUser"), DataMember]
        public int LastChangedByUser { get; set; }

        [DataBaseColumnMap("lastChangedActiveByUser"), DataMember]
        public int lastChangedActiveByUser { get; set; }
	}
}
