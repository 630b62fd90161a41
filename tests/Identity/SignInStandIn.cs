using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Reflection;
using System.Text;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zentato.AuthorizationClient;

namespace Tests.Identity
{
    /// <summary>
    /// Users and tokens of the sign-in stand-in (stubs/Servers/SignIn.cs), at the addresses of
    /// tests/App.config.
    /// </summary>
    internal static class SignInStandIn
    {
        static readonly string Server = ConfigurationManager.AppSettings["standInServer"];

        /// <summary>A user of its own (accounts 3 and 5, 3 the default) and a token for it.</summary>
        public static string NewUserToken(out string userName, out int userId, int lifetimeSeconds = 3600)
        {
            userName = Guid.NewGuid().ToString("N") + "@example.com";
            userId = new Random().Next(1000, int.MaxValue);
            var client = new HttpClient();
            var user = new { UserId = userId, UserName = userName, Password = "pw", Name = "Ana", AccountIds = new[] { 3, 5 }, DefaultAccountId = 3, Internal = true, TokenLifetimeSeconds = lifetimeSeconds };
            client.PostAsync(Server + "/Users", new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["grant_type"] = "password", ["username"] = userName, ["password"] = "pw" });
            var answer = client.PostAsync(Server + "/" + ConfigurationManager.AppSettings["tenant"] + "/oauth2/token", form).Result;
            return (string)JObject.Parse(answer.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result)["access_token"];
        }

        /// <summary>
        /// What an earlier interactive sign-in leaves in the context's token cache: the context's
        /// own ADAL context takes the token in (as a JWT bearer assertion) and keeps it in its
        /// cache file, where every context with the same cache path, client and authority finds it.
        /// </summary>
        public static void SignedInBefore(AuthorizationContext context, string token)
        {
            var adal = (AuthenticationContext)typeof(AuthorizationContext)
                .GetField("_authenticationContext", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context);
            adal.AcquireTokenAsync(context.AuthorizationContextOptions.ApplicationResourceId, context.ClientID,
                new UserAssertion(token, "urn:ietf:params:oauth:grant-type:jwt-bearer")).Wait();
        }
    }
}
