// Stand-in for the TalraLio server: a local replacement (REST API, sync hub, sign-in) for running the client's jobs on
// this machine. It listens on loopback addresses only; the address comes from --urls (or the Urls setting), default
// http://127.0.0.1:5080. Reference data comes from seed.json (or the file named by --Seed).
using System.Net;
using System.Text.Json.Nodes;
using MessagePack;
using TalraLio.Server;

var builder = WebApplication.CreateBuilder(args);
var urls = builder.Configuration["urls"] ?? builder.Configuration["Urls"] ?? "http://127.0.0.1:5080";
foreach (var url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
{
    var host = new Uri(url.Replace("*", "0.0.0.0").Replace("+", "0.0.0.0")).Host;
    if (host != "localhost" && !(IPAddress.TryParse(host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip)))
    {
        Console.Error.WriteLine($"The stand-in serves loopback addresses only, not '{url}'.");
        return 2;
    }
}
builder.WebHost.UseUrls(urls);

var seedPath = builder.Configuration["Seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var store = Store.Load(seedPath);
foreach (var user in store.SeedList("users").OfType<JsonObject>())
{
    store.Collection("users")[Json.Str(user, "Id")!] = user.DeepClone();
}
var tokens = new Tokens(store);
builder.Services.AddSingleton(store);
builder.Services.AddSingleton(tokens);
builder.Services.AddSignalR(o => o.EnableDetailedErrors = true)
    .AddMessagePackProtocol(o => o.SerializerOptions = MessagePackSerializerOptions.Standard.WithResolver(SyncHub.Resolver));

var app = builder.Build();

// A body that is not JSON is the caller's error.
app.Use(async (context, next) =>
{
    try
    {
        await next();
    }
    catch (System.Text.Json.JsonException ex) when (!context.Response.HasStarted)
    {
        await Results.Problem(title: "The body is not valid JSON: " + ex.Message, statusCode: 400).ExecuteAsync(context);
    }
});

// Bearer tokens issued by the stand-in's identity endpoints (header, or access_token for the hub's transports).
app.Use(async (context, next) =>
{
    var header = context.Request.Headers.Authorization.ToString();
    var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
    if (token == null && context.Request.Path.StartsWithSegments(SyncHub.Path)) token = context.Request.Query["access_token"];
    if (!string.IsNullOrEmpty(token) && tokens.Validate(token, Tokens.Issuer(context.Request)) is { } principal)
    {
        context.User = principal;
    }
    if (context.Request.Path.StartsWithSegments(SyncHub.Path) && context.User?.Identity?.IsAuthenticated != true)
    {
        context.Response.StatusCode = 401;
        return;
    }
    await next();
});

tokens.Map(app);

// Everything the Refit interfaces mark "Authorization: Bearer" needs a signed-in caller.
var api = app.MapGroup("").AddEndpointFilter(async (invocation, next) =>
    invocation.HttpContext.User?.Identity?.IsAuthenticated == true ? await next(invocation) : Results.Unauthorized());
OrgApi.Map(app, api, store);
TasksApi.Map(api, store);
FilesApi.Map(api, store);
app.MapHub<SyncHub>(SyncHub.Path);

app.Logger.LogInformation("TalraLio server stand-in on {Urls}, seed {Seed}", urls, seedPath);
app.Run();
return 0;
