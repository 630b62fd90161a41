using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.Network.Abstractions.Http.Interfaces;
using Zentato.Publisher.Security.Configurations;
using Zentato.Publisher.Security.Extensions;
using Zentato.Publisher.Security.Providers;
using Xunit;

namespace Tests.Identity
{
    /// <summary>046: the token of a program's -tk, its claims and its expiry.</summary>
    public class PublisherSecurityTests
    {
        const string Claims = "http://promobid.zentato.com/identity/security/claims/";

        static IAuthProvider SignedInWith(string token)
        {
            IdentityProvider.ResetControl();
            SecurityInternalDefaults.InitializeSecurityProperties((int)ApplicationType.Publisher, "client", token);
            return new ServiceCollection().ResolveSecurityDependencies().BuildServiceProvider().GetRequiredService<IAuthProvider>();
        }

        static string Unsigned(params Claim[] claims)
        {
            return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: claims, expires: DateTime.UtcNow.AddHours(1)));
        }

        [Fact]
        public void AuthProviderGivesTheTokenAndIdentityProviderItsClaims()
        {
            var token = SignInStandIn.NewUserToken(out _, out var userId);
            var auth = SignedInWith(token);
            Assert.Equal(("Bearer", token), (auth.Scheme, auth.Parameter));
            Assert.Equal((userId.ToString(), "Ana", 3, true), (IdentityProvider.GetUserId(), IdentityProvider.GetUserName(), IdentityProvider.GetAccountId(), IdentityProvider.IsInternalUser()));
        }

        [Fact]
        public void ClaimsThatAreMissingOrDoNotParseGiveTheDefaults()
        {
            SignedInWith(Unsigned(new Claim(Claims + "defaultaccountid", "x"), new Claim(Claims + "promobinternaluser", "yes")));
            Assert.Equal((null, null, 0, false), (IdentityProvider.GetUserId(), IdentityProvider.GetUserName(), IdentityProvider.GetAccountId(), IdentityProvider.IsInternalUser()));
            SignedInWith("not a token");
            Assert.Equal((null, 0), (IdentityProvider.GetUserName(), IdentityProvider.GetAccountId()));
        }

        [Fact]
        public void AnExpiredTokenIsKeptWhileTheSessionTokenIsValid()
        {
            var expired = SignInStandIn.NewUserToken(out _, out _, lifetimeSeconds: -60);
            var auth = SignedInWith(expired);
            IdentityProvider.GetIdentityControl().IdentityStatus.AccessToken = Unsigned();
            Assert.Equal(expired, auth.Parameter);
            Assert.Equal(expired, SecurityInternalDefaults.Jwt);
        }

        [Fact]
        public async Task BothTokensExpiredLeadToTheSignInWhichHasNoWindowHere()
        {
            var expired = SignInStandIn.NewUserToken(out _, out _, lifetimeSeconds: -60);
            var auth = SignedInWith(expired);
            IdentityProvider.GetIdentityControl().IdentityStatus.AccessToken = expired;

            Assert.Null(auth.Parameter);
            Assert.Null(SecurityInternalDefaults.Jwt);
            var control = IdentityProvider.GetIdentityControl();
            for (var i = 0; i < 100 && control.IdentityStatus.LoginCode == null; i++)
                await Task.Delay(200);
            Assert.False(control.IdentityStatus.LoggedIn);
            Assert.Equal("AuthorizationError", control.IdentityStatus.LoginCode);
        }
    }
}
