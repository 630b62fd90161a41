// Stand-in for the sign-in service (the identity provider that issues the users' tokens) and the
// accesses service's claims: no interactive sign-in, a token endpoint that answers the OAuth 2
// token requests of a user kept in <data>/[prefix/]Users.json, and GET …/Claims that reads the
// claims back from a token it issued.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Servers;

public static class SignIn
{
    const string Claims = "http://promobid.zentato.com/identity/security/claims/";
    static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);

    /// <summary>
    /// POST [prefix/]{tenant}/oauth2/token with grant_type password (username, password of a user
    /// of [prefix/]Users.json: {"UserId":7,"UserName":"ana","Password":"…","Name":"Ana",
    /// "AccountIds":[3,5],"DefaultAccountId":3,"Internal":true,"TokenLifetimeSeconds":3600}) or
    /// urn:ietf:params:oauth:grant-type:jwt-bearer (assertion: a token of this server) gives a
    /// signed JWT with the user's claims, and an id_token; GET …/Claims with that token as Bearer
    /// gives its claims as [{"Type":…,"Value":…}].
    /// </summary>
    public static void MapSignIn(this WebApplication app, string dataFolder)
    {
        app.MapPost("/{**path:regex(oauth2/token$)}", async (HttpContext context, string path) =>
        {
            var form = await context.Request.ReadFormAsync();
            var prefix = string.Join('/', path.Split('/').SkipLast(3));
            var users = Path.Combine(dataFolder, prefix, "Users.json");
            var user = (File.Exists(users) ? JsonNode.Parse(File.ReadAllText(users)) as JsonArray : null)?
                .OfType<JsonObject>().FirstOrDefault(u => (string)form["grant_type"] switch
                {
                    "password" => (string)u["UserName"] == form["username"] && (string)u["Password"] == form["password"],
                    "urn:ietf:params:oauth:grant-type:jwt-bearer" => Read(Assertion(form["assertion"]))?["sub"]?.ToString() == u["UserId"]?.ToString(),
                    _ => false
                });
            if (user == null)
                return Results.Json(new { error = "invalid_grant", error_description = "Unknown user, password or assertion." }, statusCode: 400);

            var lifetime = (long?)user["TokenLifetimeSeconds"] ?? 3600;
            var expires = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + lifetime;
            var claims = new JsonObject
            {
                ["sub"] = user["UserId"]?.ToString(),
                ["aud"] = (string)form["resource"],
                ["exp"] = expires,
                [Claims + "userid"] = user["UserId"]?.ToString(),
                [Claims + "username"] = (string)user["Name"],
                [Claims + "accountid"] = new JsonArray((user["AccountIds"] as JsonArray ?? []).Select(a => (JsonNode)a.ToString()).ToArray()),
                [Claims + "defaultaccountid"] = user["DefaultAccountId"]?.ToString(),
                [Claims + "promobinternaluser"] = ((bool?)user["Internal"] ?? false).ToString()
            };
            var identity = new JsonObject
            {
                ["aud"] = (string)form["client_id"],
                ["iss"] = $"{context.Request.Scheme}://{context.Request.Host}/{path[..^"oauth2/token".Length]}",
                ["sub"] = user["UserId"]?.ToString(),
                ["oid"] = user["UserId"]?.ToString(),
                ["upn"] = (string)user["UserName"],
                ["given_name"] = (string)user["Name"],
                ["exp"] = expires
            };
            return Results.Json(new
            {
                token_type = "Bearer",
                access_token = Sign(claims),
                expires_in = lifetime.ToString(),
                expires_on = expires.ToString(),
                resource = (string)form["resource"],
                id_token = Encode(new JsonObject { ["alg"] = "none", ["typ"] = "JWT" }) + "." + Encode(identity) + "."
            });
        });

        app.MapGet("/{**path:regex(Claims$)}", (HttpContext context) =>
        {
            var header = context.Request.Headers.Authorization.ToString();
            var token = header.StartsWith("Bearer ") ? Read(header["Bearer ".Length..]) : null;
            if (token == null)
                return Results.Unauthorized();
            return Results.Json(token.SelectMany(c => c.Value is JsonArray a ? a.Select(v => (c.Key, v)) : [(c.Key, c.Value)])
                .Select(c => new { Type = c.Key, Value = c.Item2 is JsonValue v && v.TryGetValue(out string s) ? s : c.Item2?.ToJsonString() }));
        });
    }

    /// <summary>An assertion comes as the token itself or, from ADAL, as the base64 of its text.</summary>
    static string Assertion(string assertion)
    {
        try
        {
            return assertion.Contains('.') ? assertion : Encoding.UTF8.GetString(Convert.FromBase64String(assertion));
        }
        catch (FormatException)
        {
            return null;
        }
    }

    static string Encode(JsonNode node) => Base64Url(Encoding.UTF8.GetBytes(node.ToJsonString()));

    static string Base64Url(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    static string Sign(JsonObject claims)
    {
        var unsigned = Encode(new JsonObject { ["alg"] = "HS256", ["typ"] = "JWT" }) + "." + Encode(claims);
        return unsigned + "." + Mac(unsigned);
    }

    static string Mac(string unsigned) => Base64Url(HMACSHA256.HashData(Key, Encoding.UTF8.GetBytes(unsigned)));

    /// <summary>The claims of a token that this server signed and that has not expired, or null.</summary>
    static JsonObject Read(string token)
    {
        var parts = token?.Split('.');
        if (parts?.Length != 3 || Mac(parts[0] + "." + parts[1]) != parts[2] || Decode(parts[1]) is not JsonObject claims)
            return null;
        return (long?)claims["exp"] > DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? claims : null;
    }

    static JsonNode Decode(string part)
    {
        try
        {
            var text = part.Replace('-', '+').Replace('_', '/');
            return JsonNode.Parse(Convert.FromBase64String(text + new string('=', (4 - text.Length % 4) % 4)));
        }
        catch (Exception e) when (e is FormatException or System.Text.Json.JsonException)
        {
            return null;
        }
    }
}
