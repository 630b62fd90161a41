using System.Configuration;
using System.Linq;
using Newtonsoft.Json.Linq;
using SelroLin.ControlsLibrary.Infrastructure.Repository;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using Xunit;

namespace Tests.Services
{
    public class MailServiceTests
    {
        [Fact]
        public void PostMailReachesTheMailsServiceOfTheSettings()
        {
            var repository = new MailServiceRepository(new WebApiRequester(eMediaType.Json));
            var mails = ConfigurationManager.AppSettings["mailsService"] + "/Mails";
            int Count() { try { return repository.GetMany<JObject>(mails).Count(); } catch { return 0; } }

            var before = Count();
            repository.PostMail(new Mail());
            Assert.Equal(before + 1, Count());
        }
    }
}
