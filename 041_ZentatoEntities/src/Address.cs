namespace Zentato.Entities
{
    /// <summary>
    /// Address fields shared by the account and prospect addresses (AccountAddress,
    /// ProspectAddress). The ids of city, state and country are optional.
    /// </summary>
    public class Address
    {
        public int AddressId { get; set; }
        public string AddressType { get; set; }
        public string PostalCode { get; set; }
        public string Street { get; set; }
        public string Number { get; set; }
        public string Complement { get; set; }
        public string District { get; set; }
        public string CityName { get; set; }
        public int? CityId { get; set; }
        public int? StateId { get; set; }
        public int? CountryId { get; set; }
    }
}
