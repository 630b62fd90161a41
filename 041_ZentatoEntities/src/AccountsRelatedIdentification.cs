namespace Zentato.Entities
{
    /// <summary>
    /// Pairs an identification with a related one (RelatedIdentificationConfiguration); Id is the
    /// key by convention.
    /// </summary>
    public class AccountsRelatedIdentification
    {
        public int Id { get; set; }
        public string Identification { get; set; }
        public string RelatedIdentification { get; set; }
    }
}
