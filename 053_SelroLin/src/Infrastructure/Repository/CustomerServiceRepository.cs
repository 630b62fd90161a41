/*
 * Queries an HTTP endpoint that returns XML, in two steps: an account id is mapped to a customer
 * id, and that customer id is then used to read the billing address's country, state and city ids.
 * Each call creates its own HttpClient, blocks on the request and returns null when the response
 * is not a success.
 */
namespace SelroLin.Infrastructure.Repository
{
    using System;
    using System.Linq;
    using System.Net.Http;
    using System.Xml.Linq;

    public class CustomerServiceRepository
    {
        /// <summary>
        /// {0} is the base URL and {1} the id; the account id is inserted unquoted as a number,
        /// while the customer id is quoted as a string.
        /// </summary>
        private static readonly string _customerIdQuery = "{0}/Accounts?$filter=AccountID eq {1} and CustomerType eq 'Customer'&$select=CustomerID";
        private static readonly string _addressDataQuery = "{0}/Addresses?$filter=CustomerID eq '{1}' and AddressType eq 'Billing'&$select=CountryID,StateID,CityID";
        private static readonly string _productByERPProductIDQuery = "{0}?$filter=ERPProduct/ProductID eq {1}";

        #region public methods

        public static string GetCustomerID(string urlBase, int accountID)
        {
            var client = new HttpClient();

            var customerIDQuery = string.Format(_customerIdQuery, urlBase, accountID);

            // Blocks on the request through .Result, and any exception from it propagates to the
            // caller.
            var response = client.GetAsync(customerIDQuery).Result;

            if (response == null || !response.IsSuccessStatusCode)
            {
                return null;
            }

            var customerID = string.Empty;

            var result = response.Content.ReadAsStringAsync();
            response.Dispose();

            var xml = XElement.Parse(result.Result);

            // Elements are matched by local name only, so XML namespaces are ignored and the first
            // CustomerID in document order wins.
            if (xml.Descendants().FirstOrDefault(d => d.Name.LocalName == "CustomerID") != null)
            {
                customerID = xml.Descendants().FirstOrDefault(d => d.Name.LocalName == "CustomerID").Value;
            }

            // A missing, empty or "0" customer id is treated as not found.
            if (string.IsNullOrEmpty(customerID) || customerID.Equals("0"))
            {
                return null;
            }

            // Pads to six digits: "123" becomes "000123", and longer ids are left unchanged.
            customerID = customerID.PadLeft(6, '0');

            return customerID;
        }

        /// <summary>
        /// Returns the array {country, state, city}, or null on a failed response.
        /// </summary>
        public static Int32[] GetAddressData(string urlBase, string customerID)
        {
            var client = new HttpClient();

            var addressDataQuery = string.Format(_addressDataQuery, urlBase, customerID);

            var response = client.GetAsync(addressDataQuery).Result;

            if (response == null || !response.IsSuccessStatusCode)
            {
                return null;
            }

            var result = response.Content.ReadAsStringAsync().Result;
            response.Dispose();

            var xml = XElement.Parse(result);

            // An element that is missing or fails TryParse leaves 0: with CountryID "55", no
            // StateID and CityID "abc", the result is {55, 0, 0}.
            var countryID = 0;
            var stateID = 0;
            var cityID = 0;

            if (xml.Descendants().FirstOrDefault(d => d.Name.LocalName == "CountryID") != null)
            {
                Int32.TryParse(xml.Descendants().FirstOrDefault(d => d.Name.LocalName == "CountryID").Value, out countryID);
            }

            if (xml.Descendants().FirstOrDefault(d => d.Name.LocalName == "StateID") != null)
            {
                Int32.TryParse(xml.Descendants().FirstOrDefault(d => d.Name.LocalName == "StateID").Value, out stateID);
            }

            if (xml.Descendants().FirstOrDefault(d => d.Name.LocalName == "CityID") != null)
            {
                Int32.TryParse(xml.Descendants().FirstOrDefault(d => d.Name.LocalName == "CityID").Value, out cityID);
            }

            return new Int32[] { countryID, stateID, cityID };
        }

        #endregion

    }
}
