// Stand-in for the TalraLio organisation API (/org/v1/...: users, company site, environment) of part 026, the service
// registry of stubs/TalraLio.Rest.Client.ServiceRegistry and the sync API's ExtendSession (part 054 ISyncServiceV1).
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace TalraLio.Server;

public static class OrgApi
{
    /// <summary>A user as the API shows it: never its password.</summary>
    private static JsonObject Shown(JsonObject user)
    {
        var copy = (JsonObject)user.DeepClone();
        copy.Remove(Json.Key(copy, "Password"));
        return copy;
    }

    private static IEnumerable<JsonObject> Users(Store store) => store.Collection("users").Select(p => (JsonObject)p.Value);

    private static bool HasAny(JsonObject user, string field, IEnumerable<string> wanted) =>
        (Json.Prop(user, field) is JsonArray a ? a.Select(v => v?.ToString()) : new[] { Json.Str(user, field) })
            .Any(v => wanted.Contains(v, StringComparer.OrdinalIgnoreCase));

    /// <summary>A list the client sends comma-separated (Refit's CollectionFormat.Csv: Roles, UserTypes), its bools as True/False.</summary>
    private static IEnumerable<string> Csv(Microsoft.Extensions.Primitives.StringValues values) => values.SelectMany(v => (v ?? string.Empty).Split(','));

    private static IEnumerable<JsonObject> Search(IEnumerable<JsonObject> users, HttpContext context)
    {
        var q = context.Request.Query;
        bool Eq(JsonObject u, string field, string key) => string.IsNullOrEmpty(q[key]) || string.Equals(Json.Str(u, field), q[key], StringComparison.OrdinalIgnoreCase);
        var term = q["SearchTerm"].ToString();
        var callerId = Http.CallerId(context)?.ToString();
        return users.Where(u =>
            Eq(u, "Id", "UserId") && Eq(u, "UserName", "UserName") && Eq(u, "DisplayName", "DisplayName")
            && (string.IsNullOrEmpty(q["EmailAddress"]) || (Json.Prop(u, "Emails") as JsonArray)?.OfType<JsonObject>().Any(e => string.Equals(Json.Str(e, "Address"), q["EmailAddress"], StringComparison.OrdinalIgnoreCase)) == true)
            && (q["Roles"].Count == 0 || HasAny(u, "Roles", Csv(q["Roles"])))
            && (q["UserTypes"].Count == 0 || HasAny(u, "Type", Csv(q["UserTypes"])))
            && (string.Equals(q["IncludeArchivedUsers"], "true", StringComparison.OrdinalIgnoreCase) || Json.Prop(u, "Disabled")?.GetValue<bool>() != true)
            && (!string.Equals(q["IncludeCurrentUser"], "false", StringComparison.OrdinalIgnoreCase) || !string.Equals(Json.Str(u, "Id"), callerId, StringComparison.OrdinalIgnoreCase))
            && (string.IsNullOrEmpty(term) || new[] { "DisplayName", "FirstName", "LastName", "UserName" }.Any(f => Json.Str(u, f)?.Contains(term, StringComparison.OrdinalIgnoreCase) == true)));
    }

    /// <summary>Major versions must agree, and the offered minor.patch must be at least the demanded one.</summary>
    public static bool Compatible(string offered, string demanded)
    {
        if (!System.Version.TryParse(offered, out var o) || !System.Version.TryParse(demanded, out var d)) return false;
        return o.Major == d.Major && (o.Minor > d.Minor || (o.Minor == d.Minor && Math.Max(0, o.Build) >= Math.Max(0, d.Build)));
    }

    public static void Map(WebApplication app, RouteGroupBuilder api, Store store)
    {
        // Open (no token): where the services are, and whether an application version may run.
        app.MapGet("/org/v1/environment/services", (HttpRequest request) =>
        {
            var self = Tokens.Issuer(request);
            var services = new JsonObject
            {
                ["ServiceRegistry"] = new JsonObject { ["Url"] = self, ["Settings"] = new JsonObject() },
                ["IdentityProvider"] = new JsonObject { ["Url"] = self, ["Settings"] = new JsonObject { ["ClientId"] = Json.Str(store.Seed, "ClientId") } },
                ["Sync"] = new JsonObject { ["Url"] = self + SyncHub.Path, ["Settings"] = new JsonObject() },
                ["Files"] = new JsonObject { ["Url"] = self, ["Settings"] = new JsonObject() },
            };
            return Http.Json(services);
        });

        app.MapMethods("/org/v1/environment/applications/hub/channels/{channel}/{semVer}", new[] { "HEAD" }, (string channel, string semVer) =>
        {
            lock (store.Gate)
            {
                // The seed's channels give the lowest version each one accepts.
                var minimum = Json.Str(Json.Prop(store.Seed, "channels") as JsonObject, channel);
                if (minimum == null) return Results.NotFound();
                var v = semVer.Split('-', '+')[0];
                return System.Version.TryParse(v, out var given) && System.Version.TryParse(minimum, out var min) && given >= min
                    ? Results.Ok() : Results.StatusCode(403);
            }
        });

        api.MapGet("/org/v1/environment/applications/hub/settings", () => { lock (store.Gate) return Http.Json(store.SeedObject("hubSettings") ?? new JsonObject()); });

        api.MapGet("/org/v1/companies/{companyId:guid}/site", (Guid companyId) =>
        {
            lock (store.Gate)
            {
                if (!string.Equals(Json.Str(store.Seed, "CompanyId"), companyId.ToString(), StringComparison.OrdinalIgnoreCase)) return Http.NotFound("The company");
                return Http.Json(store.SeedObject("site") ?? new JsonObject());
            }
        });

        api.MapGet("/org/v1/users", (HttpContext c) => { lock (store.Gate) return Http.Json(Http.Page(Search(Users(store), c).Select(Shown), c.Request)); });
        api.MapGet("/org/v1/users/{userId:guid}", (Guid userId) =>
        {
            lock (store.Gate) return store.Collection("users")[userId.ToString()] is JsonObject u ? Http.Json(Shown(u)) : Http.NotFound("The user");
        });
        api.MapPost("/org/v1/users", async (HttpRequest request) =>
        {
            if (await Http.Body(request) is not JsonObject body) return Http.Problem(400, "A user is required.");
            lock (store.Gate)
            {
                if (Users(store).Any(u => string.Equals(Json.Str(u, "UserName"), Json.Str(body, "UserName"), StringComparison.OrdinalIgnoreCase)))
                    return Http.Problem(409, "A user with this user name exists.");
                var id = Guid.NewGuid();
                Json.Set(body, "Id", id.ToString());
                body.Remove(Json.Key(body, "Password"));
                if (Json.Prop(body, "DepartmentId") is { } dept) Json.Set(body, "Department", new JsonObject { ["Id"] = dept.DeepClone() });
                if (Json.Prop(body, "OfficeId") is { } office) Json.Set(body, "Office", new JsonObject { ["Id"] = office.DeepClone() });
                store.Collection("users")[id.ToString()] = body;
                return Http.Json(Shown(body), 201);
            }
        });
        api.MapPatch("/org/v1/users/{userId:guid}", async (HttpRequest request, Guid userId) =>
        {
            if (await Http.Body(request) is not JsonArray patch) return Http.Problem(400, "A JSON patch is required.");
            lock (store.Gate)
            {
                if (store.Collection("users")[userId.ToString()] is not JsonObject user) return Http.NotFound("The user");
                var updated = (JsonObject)user.DeepClone();
                try { Json.ApplyPatch(updated, patch); }
                catch (PatchException ex) { return Http.Problem(400, ex.Message); }
                Json.Set(updated, "Id", userId.ToString());
                store.Collection("users")[userId.ToString()] = updated;
                return Results.NoContent();
            }
        });
        api.MapDelete("/org/v1/users/{userId:guid}", (Guid userId) => { lock (store.Gate) return store.Collection("users").Remove(userId.ToString()) ? Results.NoContent() : Http.NotFound("The user"); });

        api.MapPost("/org/v1/users/legacy/search", async (HttpRequest request) =>
        {
            if (await Http.Body(request) is not JsonObject query) return Http.Problem(400, "A search is required.");
            lock (store.Gate)
            {
                var ids = (Json.Prop(query, "IncludedUserIds") as JsonArray)?.Select(v => v?.ToString()).ToHashSet(StringComparer.OrdinalIgnoreCase);
                var excluded = (Json.Prop(query, "ExcludedUserIds") as JsonArray)?.Select(v => v?.ToString()).ToHashSet(StringComparer.OrdinalIgnoreCase) ?? new HashSet<string>();
                var roles = (Json.Prop(query, "UserRoles") as JsonArray)?.Select(v => v?.ToString()).ToList();
                var term = Json.Str(query, "SearchTerm");
                var fields = Json.Str(query, "UserSearchType") switch
                {
                    "Username" => new[] { "UserName" },
                    "Email" => new[] { "Emails" },
                    "Name" => new[] { "DisplayName" },
                    "FullName" => new[] { "FirstName", "LastName" },
                    _ => new[] { "UserName", "DisplayName", "FirstName", "LastName", "Emails" },
                };
                var found = Users(store).Where(u =>
                    (ids == null || ids.Count == 0 || ids.Contains(Json.Str(u, "Id"))) && !excluded.Contains(Json.Str(u, "Id"))
                    && (roles == null || roles.Count == 0 || HasAny(u, "Roles", roles))
                    && !(Json.Prop(query, "ExcludeDisabledUsers")?.GetValue<bool>() == true && Json.Prop(u, "Disabled")?.GetValue<bool>() == true)
                    && (string.IsNullOrEmpty(term) || fields.Any(f => (f == "Emails" ? Json.Prop(u, f)?.ToJsonString() : Json.Str(u, f))?.Contains(term, StringComparison.OrdinalIgnoreCase) == true)))
                    .ToList();
                var size = Json.Prop(query, "PageSize")?.GetValue<int>() ?? 0;
                var page = Json.Prop(query, "PageNumber")?.GetValue<int>() ?? 0;
                var paged = size > 0 ? found.Skip(Math.Max(0, page) * size).Take(size) : found;
                return Http.Json(new JsonArray(paged.Select(u => (JsonNode)new JsonObject
                {
                    ["Id"] = Json.Str(u, "Id"), ["UserName"] = Json.Str(u, "UserName"), ["DisplayName"] = Json.Str(u, "DisplayName"),
                    ["FirstName"] = Json.Str(u, "FirstName"), ["LastName"] = Json.Str(u, "LastName"), ["JobTitle"] = Json.Str(u, "JobTitle"),
                    ["EmailAddress"] = (Json.Prop(u, "Emails") as JsonArray)?.OfType<JsonObject>().Select(e => Json.Str(e, "Address")).FirstOrDefault(),
                    ["Roles"] = Json.Prop(u, "Roles")?.DeepClone(), ["Type"] = Json.Prop(u, "Type")?.DeepClone(),
                    ["Disabled"] = Json.Prop(u, "Disabled")?.GetValue<bool>() ?? false, ["TotalCount"] = found.Count,
                }).ToArray()));
            }
        });

        api.MapGet("/org/v1/users/{userId:guid}/workers", (HttpContext c, Guid userId) =>
        {
            lock (store.Gate)
            {
                // Those who work for a user name that user among their relationships.
                var workers = Users(store).Where(u => (Json.Prop(u, "UserRelationships") as JsonArray)?.OfType<JsonObject>().Any(r => Json.IdOf(r, "Id") == userId) == true);
                return Http.Json(Http.Page(Search(workers, c).Select(Shown), c.Request));
            }
        });

        api.MapPost("/org/v1/users/service", async (HttpRequest request) =>
        {
            if (await Http.Body(request) is not JsonObject body || string.IsNullOrEmpty(Json.Str(body, "ClientName"))) return Http.Problem(400, "ClientName is required.");
            lock (store.Gate)
            {
                var clientId = Json.Str(body, "ClientName") + "-" + Guid.NewGuid().ToString("N")[..8];
                var secret = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
                store.Collection("serviceUsers")[clientId] = new JsonObject { ["ClientId"] = clientId, ["ClientSecret"] = secret, ["DepartmentId"] = Json.Prop(body, "DepartmentId")?.DeepClone() };
                return Http.Json(new JsonObject { ["ClientId"] = clientId, ["ClientSecret"] = secret }, 201);
            }
        });

        api.MapGet("/org/v1/users/{userId:guid}/groups", (Guid userId) =>
        {
            lock (store.Gate)
            {
                var groups = store.SeedList("groups").OfType<JsonObject>()
                    .Where(g => (Json.Prop(g, "Members") as JsonArray)?.Any(m => string.Equals(m?.ToString(), userId.ToString(), StringComparison.OrdinalIgnoreCase)) == true)
                    .Select(g => (JsonNode)new JsonObject { ["Id"] = Json.Str(g, "Id"), ["Name"] = Json.Str(g, "Name") });
                return Http.Json(new JsonArray(groups.ToArray()));
            }
        });

        api.MapGet("/org/v1/users/{userId:guid}/speaker-profiles/{speakerProfileId:guid}", (Guid userId, Guid speakerProfileId) =>
        {
            lock (store.Gate)
            {
                var profile = store.SeedList("speakerProfiles").OfType<JsonObject>()
                    .FirstOrDefault(p => Json.IdOf(p, "Id") == speakerProfileId && Json.IdOf(p, "UserId") == userId);
                return profile == null ? Http.NotFound("The speaker profile") : Http.Json(profile);
            }
        });

        // The service registry: a client's manifest is compatible when every service it demands is offered, with the
        // specification it names, at a compatible version. The client reads 304 as compatible and 400 as refused.
        api.MapPost("/v1/services/{name}/compatibility", async (HttpRequest request, string name) =>
        {
            if (await Http.Body(request) is not JsonObject manifest) return Http.Problem(400, "A service manifest is required.");
            lock (store.Gate)
            {
                var offered = Json.Prop(store.Seed, "services") as JsonObject ?? new JsonObject();
                var problems = new List<string>();
                foreach (var demand in (Json.Prop(manifest, "Demands") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                {
                    var owner = Json.Prop(demand, "Owner") as JsonObject;
                    var ownerName = Json.Str(owner, "Name");
                    var spec = Json.Str(demand, "Specification");
                    if (ownerName == null || Json.Prop(offered, ownerName) is not JsonObject service) { problems.Add($"{ownerName}: not offered"); continue; }
                    if (!Compatible(Json.Str(service, "Version"), Json.Str(owner, "Version"))) problems.Add($"{ownerName}: version {Json.Str(service, "Version")} does not serve {Json.Str(owner, "Version")}");
                    var specs = (Json.Prop(service, "Specifications") as JsonArray)?.Select(s => s?.ToString()).ToList();
                    if (spec != null && specs != null && !specs.Contains(spec, StringComparer.OrdinalIgnoreCase)) problems.Add($"{ownerName}: {spec} not offered");
                }
                if (problems.Count > 0) return Http.Problem(400, $"{name} is not compatible: " + string.Join("; ", problems));
                store.Collection("registeredClients")[name] = manifest;
                return Results.StatusCode(304);
            }
        });

        api.MapPut("/sync/v1/sessions/{connectionId}", (string connectionId) =>
        {
            lock (store.Gate)
            {
                if (!store.Sessions.TryGetValue(connectionId, out var expires) || expires < DateTimeOffset.UtcNow) return Http.NotFound("The session");
                store.Sessions[connectionId] = DateTimeOffset.UtcNow.Add(SyncHub.SessionLifetime);
                return Results.NoContent();
            }
        });
    }
}
