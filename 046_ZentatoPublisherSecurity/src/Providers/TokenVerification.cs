/*
 * Decides whether a JWT has expired by comparing its exp claim, in Unix seconds, with the current
 * UTC time. A token whose exp equals the current second counts as expired.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace Zentato.Publisher.Security.Providers
{
    internal sealed class TokenVerification
    {
        public static bool IsTokenExpired(string token)
        {
            try
            {
                var tokenHandler = new JwtSecurityTokenHandler();
                var decodedToken = tokenHandler.ReadToken(token) as JwtSecurityToken;
                // A null or malformed token, or one without a numeric exp claim, throws here and
                // is reported as not expired.
                var issuedAtTimestamp = long.Parse(decodedToken.Claims.First(c => c.Type == "exp").Value);

                if (issuedAtTimestamp <= DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
