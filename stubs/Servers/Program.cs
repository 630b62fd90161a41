// Stand-in for the product's web services (REST, SOAP, file downloads, sign-in tokens): one
// program on 127.0.0.1 that keeps its data in the folder named first on its command line.
//   dotnet stubs/Servers/bin/Servers.dll <data folder> [--urls http://127.0.0.1:5080]
// A service that must do more than store and return resources gets a file of its own with an
// extension method on WebApplication that maps its endpoints, called below before the
// ResourceStore, which answers every other path.
using Servers;

if (args.Length == 0 || args[0].StartsWith('-'))
{
    Console.Error.WriteLine("usage: Servers <data folder> [--urls http://127.0.0.1:5080]");
    return 1;
}

var store = new ResourceStore(args[0]);
var builder = WebApplication.CreateBuilder(args[1..]);
if (builder.Configuration["urls"] == null)
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
// An https address (the sign-in authority must be one) uses the self-signed certificate standin.crt
// for 127.0.0.1, which the clients' machine trusts (Mono: cert-sync --user standin.crt).
var certificate = System.Security.Cryptography.X509Certificates.X509Certificate2.CreateFromPemFile(
    Path.Combine(AppContext.BaseDirectory, "standin.crt"), Path.Combine(AppContext.BaseDirectory, "standin.key"));
builder.WebHost.ConfigureKestrel(k => k.ConfigureHttpsDefaults(h => h.ServerCertificate = certificate));
var app = builder.Build();

// app.MapXxx(...) of each such service goes here.
app.MapSignIn(args[0]);
app.MapLicenses();
app.MapMelreNia(args[0]);
app.MapStorage();
app.MapBlobsTls();
app.MapPublicationBackend(store);
app.MapVendorUpdate(store);
app.MapPublicationsService(store, args[0]);
app.MapSelroLinUpdate(store);
app.MapPublisherUpdates(store);
app.Map("/{**path}", store.Handle);
app.Run();
return 0;

