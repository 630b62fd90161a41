// Stand-in for the licences service: every question whether an account may use something is
// refused (licence checks stay in force).
namespace Servers;

public static class Licenses
{
    /// <summary>GET …/LicensesService/[Accounts/]{id or serial number}/Plugins: the plugin licences, refused.</summary>
    public static void MapLicenses(this WebApplication app)
    {
        app.MapGet("/{**path:regex(LicensesService/(Accounts/)*[^/]+/Plugins$)}", () =>
            Results.Json(new { error = "licence_refused", error_description = "The licences service refuses every licence." }, statusCode: 403));
    }
}
