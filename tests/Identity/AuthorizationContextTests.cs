using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zentato.AuthorizationClient;
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.AuthorizationClient.Events;
using Xunit;

namespace Tests.Identity
{
    public class AuthorizationContextTests
    {
        [Fact]
        public async Task ReadsClaimsAndAcquiresAndReleasesAccessesWithTheSignedInToken()
        {
            var token = SignInStandIn.NewUserToken(out var userName, out _);
            var settings = ConfigurationManager.AppSettings;
            var options = new AuthorizationContextOptions(settings["authProvider"], settings["tenant"], settings["accountsService"],
                "user:password", settings["accessesService"], settings["identityProvider"], Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var context = new AuthorizationContext(options, "client-" + Guid.NewGuid().ToString("N"), ApplicationType.Publisher, Tuple.Create("mainLibrary", "PUB"));
            var events = new List<AuthorizationEventArgs>();
            context.AuthorizationContextRunningEvent += (sender, e) => events.Add(e);
            context.AuthorizationContextClosingEvent += (sender, e) => events.Add(e);
            SignInStandIn.SignedInBefore(context, token);

            var claims = await context.GetUserInfo(false);
            Assert.Equal(new[] { "3", "5" }, claims.Where(c => c.Type.EndsWith("/claims/accountid")).Select(c => c.Value));
            Assert.Equal("True", claims.Single(c => c.Type.EndsWith("/claims/promobinternaluser")).Value);

            await context.AcquireMainAccess();
            Assert.Equal(("Consume", true), (events.Last().AuthorizationAction, events.Last().Success));
            Assert.Equal((userName, "Ana"), (context.UserEmail, context.UserName));
            Assert.NotNull(context.AccessToken);

            Assert.True((await context.AcquireAccess("PLUGIN")).Authorized);
            Assert.False((await context.ReleaseAccess("PLUGIN")).Authorized);

            await context.ReleaseMainAccess(true);
            Assert.Equal(("Release", true), (events.Last().AuthorizationAction, events.Last().Success));
            Assert.Null(context.AccessToken);
            var signedOut = await Assert.ThrowsAsync<Exception>(() => context.GetUserInfo(false));
            Assert.Equal(Information.AuthenticationError.Message, signedOut.Message);
        }

        [Fact]
        public async Task ATokenThatExpiresWithinMinutesLeadsToTheSignInWindowThatIsNotThereAndTheSessionCloses()
        {
            var token = SignInStandIn.NewUserToken(out _, out _, lifetimeSeconds: 60);
            var settings = ConfigurationManager.AppSettings;
            var options = new AuthorizationContextOptions(settings["authProvider"], settings["tenant"], settings["accountsService"],
                "user:password", settings["accessesService"], settings["identityProvider"], Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var context = new AuthorizationContext(options, "client-" + Guid.NewGuid().ToString("N"), ApplicationType.Publisher);
            var closed = new List<AuthorizationEventArgs>();
            context.AuthorizationContextRunningEvent += (sender, e) => throw new InvalidOperationException("no session may run");
            context.AuthorizationContextClosingEvent += (sender, e) => closed.Add(e);
            SignInStandIn.SignedInBefore(context, token);

            await context.AcquireMainAccess();
            Assert.Equal(("Consume", false, "AuthorizationError"), (closed.Single().AuthorizationAction, closed.Single().Success, closed.Single().MessageCode));
        }
    }
}
