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
    /// Applies the OData-like query the clients send: $filter ("Name eq 'x'", "ne", "ct" (contains), "gt", "lt",
    /// "contains(Name,'x')", joined by "and" and "or", bracketed; a/b or a.b for nested names, any item of a list),
    /// $orderby ("Name [asc|desc], ...", "Name?" for whether it has a value; values ordered as the filter compares them), $skip and $limit; X-Total-Count tells
    /// the count before paging.
    /// </summary>
    public static JsonArray Page(IEnumerable<JsonObject> items, HttpRequest request)
    {
        var q = request.Query;
        var list = items.ToList();
        var filter = q["$filter"].ToString();
        if (!string.IsNullOrWhiteSpace(filter))
        {
            var tokens = Regex.Matches(filter, @"'(?:[^']|'')*'|[(),]|[^\s(),']+").Select(m => m.Value).ToList();
            var at = 0;
            var test = Or(tokens, ref at);
            list = list.Where(test).ToList();
        }
        var orderBy = q["$orderby"].ToString();
        if (!string.IsNullOrWhiteSpace(orderBy))
        {
            IOrderedEnumerable<JsonObject> ordered = null;
            var byValue = Comparer<string>.Create(Compare);
            foreach (var term in orderBy.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var parts = term.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var desc = parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase);
                var name = parts[0].TrimEnd('?');
                Func<JsonObject, string> key = parts[0].EndsWith('?') ? o => Value(o, name) == null ? "0" : "1" : o => Value(o, name);
                ordered = ordered == null
                    ? (desc ? list.OrderByDescending(key, byValue) : list.OrderBy(key, byValue))
                    : (desc ? ordered.ThenByDescending(key, byValue) : ordered.ThenBy(key, byValue));
            }
            if (ordered != null) list = ordered.ToList();
        }
        // The count before paging: the clients read it from X-Total-Count.
        request.HttpContext.Response.Headers["X-Total-Count"] = list.Count.ToString();
        var skip = int.TryParse(q["$skip"], out var s) ? Math.Max(0, s) : 0;
        var limit = int.TryParse(q["$limit"], out var l) ? Math.Max(0, l) : int.MaxValue;
        return new JsonArray(list.Skip(skip).Take(limit).Select(o => (JsonNode)o.DeepClone()).ToArray());
    }

    // "a or b", "a and b" ("and" first), "(a)", "name op value" and "contains(name,'value')"; what cannot be read ends it.
    private static Func<JsonObject, bool> Or(List<string> t, ref int at)
    {
        var test = And(t, ref at);
        while (at < t.Count && t[at].Equals("or", StringComparison.OrdinalIgnoreCase))
        {
            at++;
            var left = test; var right = And(t, ref at);
            test = o => left(o) || right(o);
        }
        return test;
    }

    private static Func<JsonObject, bool> And(List<string> t, ref int at)
    {
        var test = Term(t, ref at);
        while (at < t.Count && t[at].Equals("and", StringComparison.OrdinalIgnoreCase))
        {
            at++;
            var left = test; var right = Term(t, ref at);
            test = o => left(o) && right(o);
        }
        return test;
    }

    private static Func<JsonObject, bool> Term(List<string> t, ref int at)
    {
        string Next(ref int i) => i < t.Count ? t[i++] : string.Empty;
        if (at < t.Count && t[at] == "(")
        {
            at++;
            var inner = Or(t, ref at);
            if (at < t.Count && t[at] == ")") at++;
            return inner;
        }
        string name, op, value;
        if (at + 1 < t.Count && t[at].Equals("contains", StringComparison.OrdinalIgnoreCase) && t[at + 1] == "(")
        {
            at += 2; name = Next(ref at); Next(ref at); value = Next(ref at); Next(ref at); op = "ct";
        }
        else
        {
            name = Next(ref at); op = Next(ref at).ToLowerInvariant(); value = Next(ref at);
        }
        if (value.Length > 1 && value[0] == '\'' && value[^1] == '\'') value = value[1..^1].Replace("''", "'");
        return op switch
        {
            "eq" => o => Values(o, name).Any(v => Compare(v, value) == 0),
            "ne" => o => !Values(o, name).Any(v => Compare(v, value) == 0),
            "ct" => o => Values(o, name).Any(v => v.Contains(value, StringComparison.OrdinalIgnoreCase)),
            "gt" => o => Values(o, name).Any(v => Compare(v, value) > 0),
            "lt" => o => Values(o, name).Any(v => Compare(v, value) < 0),
            _ => o => true,
        };
    }

    // Numbers as numbers, dates (a date with no offset is UTC) as instants, the rest as text.
    private static int Compare(string a, string b)
    {
        var invariant = System.Globalization.CultureInfo.InvariantCulture;
        if (decimal.TryParse(a, System.Globalization.NumberStyles.Float, invariant, out var x) && decimal.TryParse(b, System.Globalization.NumberStyles.Float, invariant, out var y)) return x.CompareTo(y);
        if (DateTimeOffset.TryParse(a, invariant, System.Globalization.DateTimeStyles.AssumeUniversal, out var d) && DateTimeOffset.TryParse(b, invariant, System.Globalization.DateTimeStyles.AssumeUniversal, out var e)) return d.CompareTo(e);
        return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The text of a (nested, "a/b" or "a.b") value of an object.</summary>
    public static string Value(JsonObject o, string path) => Values(o, path).FirstOrDefault();

    /// <summary>The texts of a (nested) value of an object; a list on the way or at its end gives each of its items' values.</summary>
    private static IEnumerable<string> Values(JsonObject o, string path)
    {
        IEnumerable<JsonNode> current = new JsonNode[] { o };
        foreach (var segment in path.Split('/', '.'))
        {
            current = current.SelectMany(n => n is JsonArray a ? (IEnumerable<JsonNode>)a : new[] { n })
                .Select(n => n is JsonObject co ? global::TalraLio.Server.Json.Prop(co, segment) : null).Where(n => n != null).ToList();
        }
        return current.SelectMany(n => n is JsonArray a ? a.Where(i => i != null) : new[] { n })
            .Select(n => n is JsonValue v && v.TryGetValue<string>(out var s) ? s : n.ToJsonString());
    }
}
