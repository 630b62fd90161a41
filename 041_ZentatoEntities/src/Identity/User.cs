namespace Zentato.Entities.Identity
{
    /// <summary>
    /// User of the identity services.
    /// </summary>
    public class User
    {
        public int UserId { get; set; }
    }
}
