namespace Zentato.Entities.Identity
{
    /// <summary>
    /// Account of the identity services; the accounts service fills its name
    /// (AccountsRepository.FillAccountsNames).
    /// </summary>
    public class Account
    {
        public int AccountID { get; set; }
        public string Name { get; set; }
    }
}
