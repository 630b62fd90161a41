namespace Zentato.Entities
{
    /// <summary>
    /// A mail that SelroLin hands to the mails service (MailServiceRepository.PostMail); no caller
    /// sets a field of it.
    /// </summary>
    public class Mail
    {
    }
}
