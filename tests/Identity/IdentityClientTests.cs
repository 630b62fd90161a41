using System;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Zentato.AuthorizationClient;
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.IdentityClient;
using Zentato.Security.Configurations;
using Zentato.Security.Providers;
using Xunit;

namespace Tests.Identity
{
    /// <summary>043 and 008, which signs in through it.</summary>
    public class IdentityClientTests
    {
        static AuthorizationContext ContextLike(IConnectionConfig connection, string clientId, string cachePath)
        {
            return new AuthorizationContext(new AuthorizationContextOptions(connection.AuthProvider, connection.Tenant, connection.AccountsServiceAddress,
                connection.AccountsServiceCredentials, connection.AccessesServiceAddress, connection.IdentityProviderAddress, cachePath), clientId, ApplicationType.Publisher);
        }

        [Fact]
        public async Task SignsInWithTheTokenReadsTheClaimsIsRefusedPluginsAndSignsOut()
        {
            var token = SignInStandIn.NewUserToken(out var userName, out var userId);
            var connection = new ProductionConnectionConfig();
            var product = new ProductConfig(ApplicationType.Publisher, "client-" + Guid.NewGuid().ToString("N"), "PUB", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), "pt-BR");
            SignInStandIn.SignedInBefore(ContextLike(connection, product.ClientID, product.CacheFilePath), token);
            var control = new ZentatoIdentityControl();
            control.Initialize(connection, product);
            var loggedOut = false;
            control.OnUserLoggedOut += (sender, e) => loggedOut = true;

            await control.SignIn();
            var status = control.IdentityStatus;
            Assert.True(status.LoggedIn);
            Assert.Equal(new[] { 3, 5 }, status.AccountIDs);
            Assert.Equal((3, true, userId.ToString(), "Ana", userName), (status.DefaultAccountID, status.IsInternalUser, status.UserID, status.CurrentUser, status.CurrentUserEmail));
            Assert.NotNull(status.AccessToken);

            Assert.Null(await control.PluginsManager.RequestAllPlugins("3", status.AccessToken));

            await control.SignOut(true);
            Assert.True(loggedOut);
            Assert.Null(control.IdentityStatus.AccessToken);
            Assert.Null(control.IdentityStatus.AccountIDs);
        }

        [Fact]
        public async Task SecurityGivesTheBearerHeaderAndTheSignedInUsersClaims()
        {
            var token = SignInStandIn.NewUserToken(out _, out _);
            var clientId = "client-" + Guid.NewGuid().ToString("N");
            IdentityProvider.ResetControl();
            SecurityInternalDefaults.InitializeSecurityProperties((int)ApplicationType.Publisher, clientId, token);
            Assert.Equal(new AuthenticationHeaderValue("Bearer", token), AuthHeaderProvider.GetAuthHeader());
            Assert.Equal((0, false), (IdentityProvider.GetUserDefaultAccountId(), IdentityProvider.IsInternalUser()));

            SignInStandIn.SignedInBefore(ContextLike(new ProductionConnectionConfig(), clientId, null), token);
            await IdentityProvider.GetIdentityControl().SignIn();
            Assert.Equal(new[] { 3, 5 }, IdentityProvider.GetUserAccountIds());
            Assert.Equal((3, true), (IdentityProvider.GetUserDefaultAccountId(), IdentityProvider.IsInternalUser()));

            await IdentityProvider.GetIdentityControl().SignOut(true);
            Directory.Delete(@".\temp-" + clientId);
            IdentityProvider.ResetControl();
            Assert.Null(SecurityInternalDefaults.Jwt);
        }
    }
}
