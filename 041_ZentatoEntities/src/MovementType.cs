/*
 * Names a fixed set of movement type codes as string constants and maps each code to the companies
 * it may be used with. An instance wraps one code: the constructor copies it into Type and picks a
 * readable TypeName. IsAvailableOnCompany looks the code up in MovementTypeCompanies and reports
 * whether the company is in that code's list.
 */
using Zentato.Entities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentato.Entities
{
    public class MovementType
    {

        /// <summary>
        /// NF Venda
        /// </summary>
        public const string OrderSale = "2.1.01";
        /// <summary>
        /// NF Negociação
        /// </summary>
        public const string Negotiation = "2.1.02";
        /// <summary>
        /// NF Doação
        /// </summary>
        public const string Donation = "2.1.03";
        /// <summary>
        /// NF S/ Faturamento
        /// </summary>
        public const string NoBilling = "2.1.09";
        /// <summary>
        /// NF Pré Nota
        /// </summary>
        public const string PreBilling = "2.1.13";
        /// <summary>
        /// NF Pré Nota Renovação
        /// </summary>
        public const string RenewalPreBilling = "2.1.15";


        /// <summary> 
        /// MovementType And Company
        /// </summary>
        public static readonly Dictionary<string, List<eCompany>> MovementTypeCompanies = new Dictionary<string, List<eCompany>>
        {
			{ OrderSale, new List<eCompany> { eCompany.SYRAVIA } },
            { Negotiation, new List<eCompany> { eCompany.SymezaSoftwares, eCompany.Faro } },
			{ Donation, new List<eCompany> { eCompany.SymezaSoftwares } },
            { NoBilling, new List<eCompany> { eCompany.SymezaSoftwares, eCompany.SYRAVIA } },
            { PreBilling, new List<eCompany> { eCompany.SymezaSoftwares } },
			{ RenewalPreBilling,  new List<eCompany> { eCompany.SymezaSoftwares } }
		};

        public string Type { get; set; }
        /// <summary>
        /// Filled only by the constructor's switch, and left null when the code matches none of the
        /// constants.
        /// </summary>
        public string TypeName { get; set; }

        public MovementType(string code)
        {

            Type = code;
            // An exact, case-sensitive string match against the six constants; any other code,
            // including null, leaves TypeName null. Example: new MovementType(Negotiation) gives
            // TypeName "Negotiation" and keeps the code in Type.
            switch (code)
            {
                case OrderSale:
                    TypeName = "OrderSale";
                    break;
                case Negotiation:
                    TypeName = "Negotiation";
                    break;
                case Donation:
                    TypeName = "Donation";
                    break;
                case NoBilling:
                    TypeName = "NoBilling";
                    break;
                case PreBilling:
                    TypeName = "PreBilling";
                    break;
                case RenewalPreBilling:
                    TypeName = "RenewalPreBilling";
                    break;
            }
        }

        public static bool IsAvailableOnCompany(string type, eCompany company)
        {
            var available = false;

            try
            {
                // The indexer throws for null and for a code missing from the dictionary, and the
                // empty catch turns either case into false. Example: NoBilling lists two
                // companies, so the call returns true for either of them and false for any other
                // company.
                available = MovementTypeCompanies[type].Contains(company);
            }
            catch
            {

            }

            return available;
        }
    }
}
