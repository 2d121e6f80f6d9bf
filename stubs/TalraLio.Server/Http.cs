// Stand-in for the TalraLio server: the HTTP helpers its endpoints share (bodies, answers, paging/filters, the caller).
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace TalraLio.Server;

public static class Http
{
    public static async Task<JsonNode> Body(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body, Encoding.UTF8);
        var text = await reader.ReadToEndAsync();
        return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
    }

    private static readonly System.Text.Json.JsonSerializerOptions Relaxed = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static IResult Json(JsonNode node, int status = 200) =>
        Results.Text(node?.ToJsonString(Relaxed) ?? "null", "application/json", Encoding.UTF8, status);

    public static IResult Problem(int status, string title) => Results.Problem(title: title, statusCode: status);

    public static IResult NotFound(string what) => Problem(404, $"{what} was not found.");

    /// <summary>The signed-in caller as a user reference {Id, Name}.</summary>
    public static JsonObject Caller(HttpContext context) => new()
    {
        ["Id"] = context.User.FindFirst("sub")?.Value,
        ["Name"] = context.User.FindFirst("name")?.Value,
    };

    public static Guid? CallerId(HttpContext context) => Guid.TryParse(context.User.FindFirst("sub")?.Value, out var g) ? g : null;

    public static bool MatchesETag(HttpRequest request, string etag)
    {
        var ifMatch = request.Headers.IfMatch.ToString();
        if (string.IsNullOrEmpty(ifMatch) || ifMatch == "*") return true;
        return ifMatch.Split(',').Select(s => s.Trim().Trim('"')).Contains(etag.Trim('"'));
    }

    /// <summary>
    /// Applies the OData-like query the clients send: $filter ("Name eq 'x'", "ne", "contains(Name,'x')", joined by
    /// "and"; a/b for nested names), $orderby ("Name [asc|desc]"), $skip and $limit; X-Total-Count tells the count before paging.
    /// </summary>
    public static JsonArray Page(IEnumerable<JsonObject> items, HttpRequest request)
    {
        var q = request.Query;
        var list = items.ToList();
        var filter = q["$filter"].ToString();
        if (!string.IsNullOrWhiteSpace(filter))
        {
            foreach (var clause in Regex.Split(filter, @"\s+and\s+", RegexOptions.IgnoreCase))
            {
                var m = Regex.Match(clause.Trim(), @"^(?<name>[\w/]+)\s+(?<op>eq|ne)\s+'?(?<value>[^']*)'?$", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    var name = m.Groups["name"].Value; var value = m.Groups["value"].Value;
                    var eq = m.Groups["op"].Value.Equals("eq", StringComparison.OrdinalIgnoreCase);
                    list = list.Where(o => string.Equals(Value(o, name), value, StringComparison.OrdinalIgnoreCase) == eq).ToList();
                    continue;
                }
                m = Regex.Match(clause.Trim(), @"^contains\((?<name>[\w/]+)\s*,\s*'(?<value>[^']*)'\)$", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    var name = m.Groups["name"].Value; var value = m.Groups["value"].Value;
                    list = list.Where(o => Value(o, name)?.Contains(value, StringComparison.OrdinalIgnoreCase) == true).ToList();
                }
            }
        }
        var orderBy = q["$orderby"].ToString();
        if (!string.IsNullOrWhiteSpace(orderBy))
        {
            var parts = orderBy.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            list = parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase)
                ? list.OrderByDescending(o => Value(o, parts[0]), StringComparer.OrdinalIgnoreCase).ToList()
                : list.OrderBy(o => Value(o, parts[0]), StringComparer.OrdinalIgnoreCase).ToList();
        }
        // The count before paging: the clients read it from X-Total-Count.
        request.HttpContext.Response.Headers["X-Total-Count"] = list.Count.ToString();
        var skip = int.TryParse(q["$skip"], out var s) ? Math.Max(0, s) : 0;
        var limit = int.TryParse(q["$limit"], out var l) ? Math.Max(0, l) : int.MaxValue;
        return new JsonArray(list.Skip(skip).Take(limit).Select(o => (JsonNode)o.DeepClone()).ToArray());
    }

    /// <summary>The text of a (nested, "a/b") value of an object.</summary>
    public static string Value(JsonObject o, string path)
    {
        JsonNode current = o;
        foreach (var segment in path.Split('/'))
        {
            current = current is JsonObject co ? global::TalraLio.Server.Json.Prop(co, segment) : null;
        }
        return current is JsonValue v && v.TryGetValue<string>(out var s) ? s : current?.ToJsonString();
    }
}
