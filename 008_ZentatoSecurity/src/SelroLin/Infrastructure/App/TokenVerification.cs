/*
 * Parses a JWT string without checking its signature and reports whether its exp claim, read as
 * Unix seconds, is at or before the current UTC time.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace SelroLin.Infrastructure.App
{
    internal class TokenVerification
    {
        public static bool IsTokenExpired(string token)
        {
            try
            {
                var tokenHandler = new JwtSecurityTokenHandler();
                var jwtToken = tokenHandler.ReadToken(token) as JwtSecurityToken;

                // Get the expiration time from the claims
                var expirationClaim = jwtToken.Claims.First(c => c.Type == "exp");

                var expirationTime = long.Parse(expirationClaim.Value);

                // An exp equal to the current second counts as expired: exp 100 at time 100 gives
                // true.
                return expirationTime > DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? false : true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
