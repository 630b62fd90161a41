/*
 * Sends a Mail entity to a mail web service by posting it to a URL built from an app setting,
 * through the Post inherited from ResourcesRepository and the requester given to the constructor.
 */
using Symeza.DataAccess.Interfaces;
using Symeza.DataAccess.RepositoryBase;
using System.Configuration;


namespace SelroLin.ControlsLibrary.Infrastructure.Repository
{
    using Zentato.Entities;
    using Symeza.DataAccess.Services;


    public class MailServiceRepository : ResourcesRepository
    {

        /// <summary>
        /// Read once per instance; the built-in default applies only when the "mailsService" key is
        /// absent.
        /// </summary>
        private string _mailUrl = ConfigurationManager.AppSettings["mailsService"] ?? "https://api.vendor.example/MailsService";

        public MailServiceRepository(WebApiRequester requester) : base(requester) { }

        public void PostMail(Mail value)
        {
            // Any exception from building the URL or posting is caught and discarded, so callers
            // see no failure.
            try
            {
                // The "/Mails" resource path is appended to the configured base.
                string url = $"{_mailUrl}/Mails";

                Post(url, value);
            }
            catch
            {

            }
        }

    }
}
