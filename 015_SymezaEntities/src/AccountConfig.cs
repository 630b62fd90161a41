/*
 * AccountConfig holds one account's billing settings, mapped from database columns, and the owning
 * Account is filled from columns that carry an Account prefix. NewExpirationDate works out a due
 * date from NextExpirationDate and ExpirationDay against today's date. ParseToString and
 * ParseToArray convert between int arrays and comma-separated text. AccountConfigLogByField holds
 * one row of per-field change history.
 */
using Symeza.Entities.Enums;
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

namespace Symeza.Entities
{
	[DataContract]
	public class AccountConfig
	{
		public AccountConfig()
		{
		}

		[DataBaseColumnMapPrefix("Account"), DataMember, DataBaseColumnMap]
		public Account Account { get; set; }
		[DataBaseColumnMap("AccountConfigID"), DataMember]
		public int AccountConfigID { get; set; }
		[DataBaseColumnMap("PaymentType"), DataMember]
		public ePaymentTypeGroup PaymentType { get; set; }
		[DataBaseColumnMap("CreditCardID"), DataMember]
		public Guid CreditCardID { get; set; }
		[DataMember]
		public List<AccountEmailConfig> AccountEmailsConfig { get; set; }
		[DataBaseColumnMap("AutoRenewalExcludedProductIds"), DataMember]
		public string AutoRenewalExcludedProductIds { get; set; }
		[DataBaseColumnMap("ExpirationDay"), DataMember]
		public int ExpirationDay { get; set; }
		[DataBaseColumnMap("Culture"), DataMember]
		public string Culture { get; set; }
		[DataBaseColumnMap("NextExpirationDate"), DataMember]
		public DateTime NextExpirationDate { get; set; }
		public DateTime NewExpirationDate
		{
			get
			{
				DateTime newExpirationDate = this.NextExpirationDate;

				// MinValue means no date is stored, so the code falls back to ExpirationDay in the
				// current month; an ExpirationDay that month lacks, such as 31 in a 30-day month,
				// throws ArgumentOutOfRangeException.
				if (this.NextExpirationDate == DateTime.MinValue)
				{
					newExpirationDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, ExpirationDay);
				}

				// If today is the 10th and ExpirationDay is 5 with no stored date, the fallback is
				// the 5th, which is before today, so the result becomes the 5th of next month. The
				// later-month test reads the stored date, not the fallback.
				if ((this.NextExpirationDate.Month > DateTime.Today.Month &&
					this.NextExpirationDate.Year == DateTime.Today.Year) ||
					newExpirationDate < DateTime.Today)
				{
					newExpirationDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, ExpirationDay).AddMonths(1);
				}
				return newExpirationDate;
			}
		}
		[DataMember]
		public List<AccountConfigLogByField> AccountConfigLogsByField
		{ get; set; }
		public string ParseToString(int[] source)
		{
			// A null or empty array returns null, not an empty string.
			if (source == null || source.Count() < 1)
				return null;

			String target = "";

			foreach (Int32 val in source)
			{
				target += val + ",";
			}
			// This drops the trailing comma: {1,2,3} builds "1,2,3," and returns "1,2,3".
			return target.Substring(0, target.Length - 1);
		}
		public int[] ParseToArray(string source)
		{
			if (string.IsNullOrEmpty(source))
				return null;
			else
			{
				List<int> target = new List<int>();
				// int.Parse throws FormatException on any non-numeric piece, including the empty
				// piece in "1,,2".
				foreach (string i in source.Split(','))
					target.Add(int.Parse(i));

				return target.ToArray();
			}
		}
	}

	/// <summary>
	/// UserName has no column map, unlike the other three members.
	/// </summary>
	[DataContract]
	public class AccountConfigLogByField
	{
		[DataBaseColumnMap("FieldName"), DataMember]
		public string FieldName { get; set; }

		[DataMember, DataBaseColumnMap("HistoryDate")]
		public DateTime LastChange { get; set; }

		[DataBaseColumnMap("UserChangeID"), DataMember]
		public int UserID { get; set; }
		[DataMember]
		public string UserName { get; set; }
	}
}
