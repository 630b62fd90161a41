using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Servers;

/// <summary>
/// The REST resources of the services: each URL path is a collection of JSON items, kept in
/// &lt;data&gt;/&lt;path&gt;.json. POST adds an item (numbering its key, {Name}Id of the collection
/// Names, when it is 0), GET returns the collection, filtered by the query's name=value pairs and
/// its OData $filter, or one item by its key (…/Names/7); PUT replaces an item, DELETE removes
/// items. A file under &lt;data&gt; is served as it is. Bodies written with Json.NET's $id/$type/$ref
/// are stored as plain JSON.
/// </summary>
public class ResourceStore(string dataFolder)
{
    static readonly JsonSerializerOptions Indented = new() { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly Regex Clause = new(@"\G\s*(?<path>[\w/]+)\s+eq\s+(?<value>'(?:[^']|'')*'|[^\s']+)\s*(?<op>and|or|$)", RegexOptions.IgnoreCase);
    readonly Lock _lock = new();

    public async Task<IResult> Handle(HttpContext context, string path)
    {
        var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
        lock (_lock)
            return Answer(context.Request.Method, (path ?? "").Trim('/'), body, context.Request.Query);
    }

    /// <summary>For the services' own endpoints: copies of the items of a collection that match the pairs as a GET's query would.</summary>
    public JsonNode[] Find(string path, Dictionary<string, Microsoft.Extensions.Primitives.StringValues> pairs)
    {
        lock (_lock)
            return (Load(path) ?? []).Where(i => Matches(i, new QueryCollection(pairs))).Select(i => i.DeepClone()).ToArray();
    }

    /// <summary>For the services' own records: adds the item to a collection, or replaces the one with its key.</summary>
    public void Put(string path, JsonObject item)
    {
        lock (_lock)
        {
            var items = Load(path) ?? [];
            var key = Key(path);
            var index = items.ToList().FindIndex(i => Property(i as JsonObject, key) is { } n && Text(i[n]) == Text(item[key]));
            if (index < 0)
                items.Add(item);
            else
                items[index] = item;
            Save(path, items);
        }
    }

    IResult Answer(string method, string path, string body, IQueryCollection query)
    {
        var file = Path.GetFullPath(Path.Combine(dataFolder, path));
        if (method == "GET" && File.Exists(file))
            return Results.File(file);

        JsonNode item;
        try
        {
            item = body.Length == 0 ? null : Clean(JsonNode.Parse(body), []);
        }
        catch (JsonException)
        {
            return Results.BadRequest("The body is not JSON.");
        }

        var collection = Load(path);
        if (method == "POST")
        {
            if (item == null)
                return Results.BadRequest("The body is empty.");
            collection ??= [];
            var key = Key(path);
            if (item is JsonObject o && Property(o, key) is { } name && (o[name] == null || o[name].ToJsonString() == "0"))
                o[name] = collection.Select(i => Property(i as JsonObject, key) is { } n && i[n] is JsonValue v && v.TryGetValue(out long id) ? id : 0).DefaultIfEmpty().Max() + 1;
            collection.Add(item);
            Save(path, collection);
            return Json(item);
        }

        if (collection != null)
        {
            List<JsonNode> found;
            try
            {
                found = collection.Where(i => Matches(i, query)).ToList();
            }
            catch (FormatException e)
            {
                return Results.BadRequest(e.Message);
            }

            if (method == "GET")
                return Json(new JsonArray(found.Select(i => i.DeepClone()).ToArray()));
            if (method == "DELETE" && found.Count > 0)
            {
                found.ForEach(i => collection.Remove(i));
                Save(path, collection);
                return Json(new JsonArray(found.ToArray()));
            }
            return Results.NotFound();
        }

        var parent = Path.GetDirectoryName(path)?.Replace('\\', '/') ?? "";
        var items = Load(parent);
        var keyName = Key(parent);
        var index = items?.ToList().FindIndex(i => Property(i as JsonObject, keyName) is { } n && Text(i[n]) == Path.GetFileName(path)) ?? -1;
        if (index < 0)
            return Results.NotFound();

        switch (method)
        {
            case "GET":
                return Json(items[index].DeepClone());
            case "PUT" when item == null:
                return Results.NoContent();
            case "PUT":
                var n = Property(items[index] as JsonObject, keyName);
                if (item is JsonObject replaced)
                    replaced[Property(replaced, keyName) ?? n] = items[index][n].DeepClone();
                items[index] = item;
                Save(parent, items);
                return Json(item);
            case "DELETE":
                var removed = items[index];
                items.RemoveAt(index);
                Save(parent, items);
                return Json(removed);
            default:
                return Results.StatusCode(405);
        }
    }

    /// <summary>
    /// Drops Json.NET's $id and $type and puts a copy of the object in place of each $ref; a $ref
    /// to an object that encloses it (a loop back to a parent) becomes null.
    /// </summary>
    static JsonNode Clean(JsonNode node, Dictionary<string, JsonNode> done)
    {
        switch (node)
        {
            case JsonObject o when o["$ref"] != null:
                return done.TryGetValue(Text(o["$ref"]), out var target) ? target.DeepClone() : null;
            case JsonObject o:
                var id = o["$id"] == null ? null : Text(o["$id"]);
                var result = new JsonObject();
                foreach (var (name, value) in o)
                    if (name != "$id" && name != "$type")
                        result[name] = Clean(value, done);
                if (id != null)
                    done[id] = result;
                return result;
            case JsonArray a:
                return new JsonArray(a.Select(e => Clean(e, done)).ToArray());
            default:
                return node?.DeepClone();
        }
    }

    /// <summary>
    /// Each name=value pair of the query must equal a value of the item (names case-insensitive,
    /// a/b walks into b of a, through arrays); $filter holds "path eq literal" clauses joined by
    /// and/or, and binding first.
    /// </summary>
    static bool Matches(JsonNode item, IQueryCollection query)
    {
        foreach (var (name, value) in query)
        {
            if (name == "$filter")
            {
                var clauses = Clause.Matches(value.ToString());
                if (clauses.Count == 0 || clauses.Sum(m => m.Length) != value.ToString().Length)
                    throw new FormatException($"Unsupported $filter: {value}");
                bool any = false, all = true;
                foreach (Match m in clauses)
                {
                    var literal = m.Groups["value"].Value;
                    if (literal.StartsWith('\''))
                        literal = literal[1..^1].Replace("''", "'");
                    all &= Values(item, m.Groups["path"].Value).Contains(literal);
                    if (!m.Groups["op"].Value.Equals("and", StringComparison.OrdinalIgnoreCase))
                    {
                        any |= all;
                        all = true;
                    }
                }
                if (!any)
                    return false;
            }
            else if (!name.StartsWith('$') && !Values(item, name).Contains(value.ToString(), StringComparer.OrdinalIgnoreCase))
                return false;
        }
        return true;
    }

    static IEnumerable<string> Values(JsonNode node, string path)
    {
        IEnumerable<JsonNode> nodes = [node];
        foreach (var part in path.Split('/'))
            nodes = nodes.SelectMany(Items)
                .Select(n => n is JsonObject o && Property(o, part) is { } name ? o[name] : null)
                .Where(n => n != null);
        return nodes.SelectMany(Items).Select(Text);
    }

    static IEnumerable<JsonNode> Items(JsonNode node) => node is JsonArray a ? a : new[] { node };

    static string Text(JsonNode node) =>
        node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString() ?? "null";

    /// <summary>The name of a property as the item spells it, or null.</summary>
    static string Property(JsonObject item, string name) =>
        item?.Select(p => p.Key).FirstOrDefault(k => k.Equals(name, StringComparison.OrdinalIgnoreCase));

    /// <summary>The key of the items of a collection: Logs gives LogId.</summary>
    static string Key(string path)
    {
        var name = path.Split('/').Last();
        return (name.EndsWith('s') ? name[..^1] : name) + "Id";
    }

    JsonArray Load(string path)
    {
        var file = Path.Combine(dataFolder, path + ".json");
        return path.Length > 0 && File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonArray : null;
    }

    void Save(string path, JsonArray items)
    {
        var file = Path.Combine(dataFolder, path + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, items.ToJsonString(Indented));
    }

    static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");
}
