/*
 * Reports whether a JWT has expired by comparing its exp claim, in Unix seconds, with the current
 * UTC time.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace SelroLin.Security.Providers;

internal sealed class TokenVerification
{
    public static bool IsTokenExpired(string token)
    {
        try
        {
            var securityToken = new JwtSecurityTokenHandler().ReadToken(token) as JwtSecurityToken;
            var expiryClaim = securityToken?.Claims.First(c => c.Type == "exp")?.Value;

            // An exp equal to the current second counts as expired.
            if (long.Parse(expiryClaim!) > DateTimeOffset.UtcNow.ToUnixTimeSeconds())
            {
                return false;
            }
        }
        catch (Exception)
        {
            // Any exception, such as from an unreadable token or a missing exp claim, is treated
            // as not expired.
            return false;
        }

        return true;
    }
}
