// Stand-in for the two SOAP services of the MelreNia updater (036), SOAP 1.1 document/literal in
// the namespace http://servicos.symeza.net/, at [prefix/]ServicoMelreNia.asmx and
// [prefix/]ServicoAtualizadorMelreNia.asmx. Validar is a licence check and always refuses;
// PegarListaComponentes and ObterAtualizacaoMelreNia answer from [prefix/]Componentes.json and
// [prefix/]AtualizacoesMelreNia.json, which the REST store fills (POST [prefix/]Componentes …).
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace Servers;

public static class MelreNia
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Servicos = "http://servicos.symeza.net/";
    static readonly string[] Atributos = ["baseURL", "relativeURL", "productName", "publicationName", "packagesFileName", "serverType", "componentName", "mediaID"];

    /// <summary>
    /// Validar(usuario, senha, sistema): {Valor: NaoAutorizado, Fabrica: false}.
    /// PegarListaComponentes(usuario, fabrica, versaoZentato): &lt;componentes&gt; with a
    /// &lt;componente baseURL=… mediaID=…/&gt; for each item of Componentes.json whose NumeroSerie is
    /// the user ({"NumeroSerie":"SN-1","Fabrica":false,"BaseURL":"…","RelativeURL":"…",
    /// "PackagesFileName":"list.packages","MediaID":12,…}; a Fabrica item only when fabrica is
    /// asked); with none, one &lt;componente endereco="…"&gt;0&lt;/componente&gt;, the Endereco of
    /// the user's item that has no MediaID (where to learn about the system), or empty.
    /// ObterAtualizacaoMelreNia(numeroSerie, versao, versaoZentato): the address of the newest
    /// item of AtualizacoesMelreNia.json ({"Versao":"2.0.0.0","Arquivo":"MelreNia-2.zip"}, and
    /// optionally "NumeroSerie" and "VersaoZentato" that must match) above versao, or empty; an
    /// Arquivo that is no absolute address is a file of the data folder under the prefix.
    /// </summary>
    public static void MapMelreNia(this WebApplication app, string dataFolder)
    {
        app.MapPost("/{**path:regex(asmx$)}", async (HttpContext context, string path) =>
        {
            var operacao = XDocument.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync())
                .Descendants(Soap + "Body").Elements().First();
            var parametros = operacao.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
            var prefixo = string.Join('/', path.Split('/').SkipLast(1));
            switch (operacao.Name.LocalName)
            {
                case "Validar":
                    return Responder("Validar", new XElement(Servicos + "Valor", "NaoAutorizado"), new XElement(Servicos + "Fabrica", false));
                case "PegarListaComponentes":
                    var doUsuario = Itens(dataFolder, prefixo, "Componentes.json")
                        .Where(i => Texto(i, "NumeroSerie") == parametros.GetValueOrDefault("usuario")
                            && (parametros.GetValueOrDefault("fabrica") == "true" || Texto(i, "Fabrica") != "true")).ToList();
                    var componentes = new XElement("componentes", doUsuario.Where(i => i["MediaID"] != null)
                        .Select(i => new XElement("componente", Atributos.Select(a => new XAttribute(a, Texto(i, a) ?? "")))));
                    if (!componentes.HasElements)
                        componentes.Add(new XElement("componente", new XAttribute("endereco", doUsuario.Select(i => Texto(i, "Endereco")).FirstOrDefault(e => e != null) ?? ""), "0"));
                    return Responder("PegarListaComponentes", componentes.ToString());
                case "ObterAtualizacaoMelreNia":
                    var versao = Version.Parse(parametros.GetValueOrDefault("versao") ?? "0.0");
                    var nova = Itens(dataFolder, prefixo, "AtualizacoesMelreNia.json")
                        .Where(i => Texto(i, "NumeroSerie") is null || Texto(i, "NumeroSerie") == parametros.GetValueOrDefault("numeroSerie"))
                        .Where(i => Texto(i, "VersaoZentato") is null || Texto(i, "VersaoZentato") == parametros.GetValueOrDefault("versaoZentato"))
                        .Where(i => Version.Parse(Texto(i, "Versao")) > versao)
                        .MaxBy(i => Version.Parse(Texto(i, "Versao")));
                    var arquivo = nova == null ? "" : Texto(nova, "Arquivo");
                    if (nova != null && !Uri.IsWellFormedUriString(arquivo, UriKind.Absolute))
                        arquivo = $"{context.Request.Scheme}://{context.Request.Host}/{(prefixo.Length > 0 ? prefixo + "/" : "")}{arquivo}";
                    return Responder("ObterAtualizacaoMelreNia", arquivo);
                default:
                    return Results.BadRequest("Unknown operation " + operacao.Name.LocalName);
            }
        });
    }

    static IEnumerable<JsonObject> Itens(string dataFolder, string prefixo, string arquivo)
    {
        var caminho = Path.Combine(dataFolder, prefixo, arquivo);
        return File.Exists(caminho) ? (JsonNode.Parse(File.ReadAllText(caminho)) as JsonArray ?? []).OfType<JsonObject>() : [];
    }

    /// <summary>The text of a property (any case), or null.</summary>
    static string Texto(JsonObject item, string nome)
    {
        var valor = item.FirstOrDefault(p => p.Key.Equals(nome, StringComparison.OrdinalIgnoreCase)).Value;
        return valor is JsonValue v && v.TryGetValue(out string s) ? s : valor?.ToJsonString();
    }

    static IResult Responder(string operacao, params object[] resultado) =>
        Results.Text(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
            new XElement(Soap + "Body", new XElement(Servicos + (operacao + "Response"),
                new XElement(Servicos + (operacao + "Result"), resultado)))).ToString(), "text/xml; charset=utf-8");
}
