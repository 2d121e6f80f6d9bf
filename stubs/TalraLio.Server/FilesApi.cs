// Stand-in for the TalraLio files API (/files/v1/...) as part 030's IFileServiceV1 declares it: file metadata, whole
// and chunked uploads, versions, downloads, link files and ownership. Contents are kept in memory.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace TalraLio.Server;

public static class FilesApi
{
    private static string Now() => DateTimeOffset.UtcNow.ToString("o");

    private static JsonArray OwnersOf(JsonObject owner) =>
        owner == null ? new JsonArray() : new JsonArray(owner.DeepClone());

    /// <summary>Stores a version of a file (new file when it has no versions yet) and answers as FileUploadResponse.</summary>
    internal static JsonObject AddVersion(Store store, HttpContext context, Guid id, JsonObject metadata, string name, byte[] content)
    {
        if (!store.Files.TryGetValue(id, out var versions)) store.Files[id] = versions = new List<FileVersion>();
        var previous = versions.LastOrDefault()?.Metadata;
        var owner = Json.Prop(metadata, "Owner") as JsonObject;
        var meta = new JsonObject
        {
            ["Id"] = id.ToString(),
            ["Name"] = name ?? Json.Str(previous, "Name"),
            ["Path"] = $"/files/v1/files/{id}/versions/{versions.Count + 1}/content",
            ["Created"] = Json.Str(previous, "Created") ?? Now(),
            ["Updated"] = Now(),
            ["UploadState"] = "Completed",
            ["Version"] = versions.Count + 1,
            ["UpdatedBy"] = new JsonObject { ["Id"] = Http.CallerId(context)?.ToString() },
            ["Tag"] = Json.Prop(metadata, "Tag")?.DeepClone() ?? Json.Prop(previous, "Tag")?.DeepClone() ?? "GeneralFile",
            ["Owners"] = owner != null ? OwnersOf(owner) : Json.Prop(previous, "Owners")?.DeepClone() ?? new JsonArray(),
            ["CompanyId"] = Json.Str(metadata, "Company") ?? Json.Str(previous, "CompanyId") ?? Json.Str(store.Seed, "CompanyId"),
        };
        versions.Add(new FileVersion { Metadata = meta, Content = content });
        return UploadResponse(meta, content);
    }

    private static JsonObject UploadResponse(JsonObject meta, byte[] content) => new()
    {
        ["Id"] = Json.Str(meta, "Id"),
        ["Version"] = Json.Prop(meta, "Version")!.GetValue<int>(),
        ["Name"] = Json.Str(meta, "Name"),
        ["ContentLength"] = content?.LongLength ?? 0,
        ["Sha256"] = content == null ? null : Convert.ToHexString(SHA256.HashData(content)).ToLowerInvariant(),
        ["Created"] = Json.Str(meta, "Created"),
        ["Updated"] = Json.Str(meta, "Updated"),
        ["UpdatedBy"] = Json.Prop(meta, "UpdatedBy")?.DeepClone(),
        ["Tag"] = Json.Prop(meta, "Tag")?.DeepClone(),
        ["Owner"] = (Json.Prop(meta, "Owners") as JsonArray)?.FirstOrDefault()?.DeepClone(),
    };

    private static async Task<(JsonObject Metadata, string Name, byte[] Content)> ReadMultipart(HttpRequest request)
    {
        var form = await request.ReadFormAsync();
        JsonObject metadata = null;
        if (form.TryGetValue("metadata", out var text) && !string.IsNullOrEmpty(text))
            metadata = JsonNode.Parse(text.ToString()) as JsonObject;
        else if (form.Files.GetFile("metadata") is { } metaFile)
        {
            using var r = new StreamReader(metaFile.OpenReadStream());
            metadata = JsonNode.Parse(await r.ReadToEndAsync()) as JsonObject;
        }
        var file = form.Files.GetFile("content");
        if (file == null) return (metadata, null, null);
        using var ms = new MemoryStream();
        await file.CopyToAsync(ms);
        return (metadata ?? new JsonObject(), file.FileName, ms.ToArray());
    }

    private static FileVersion Version(Store store, Guid id, int? version)
    {
        if (!store.Files.TryGetValue(id, out var versions) || versions.Count == 0) return null;
        if (version == null) return versions[^1];
        return version >= 1 && version <= versions.Count ? versions[version.Value - 1] : null;
    }

    public static void Map(RouteGroupBuilder api, Store store)
    {
        api.MapGet("/files/v1/configuration", () => { lock (store.Gate) return store.SeedObject("fileConfiguration") is { } c ? Http.Json(c) : Http.NotFound("The file configuration"); });

        api.MapPost("/files/v1/files", async (HttpContext context) =>
        {
            if (await Http.Body(context.Request) is not JsonObject body) return Http.Problem(400, "File metadata is required.");
            lock (store.Gate)
            {
                var id = Json.IdOf(body, "Id") is { } given && given != Guid.Empty ? given : Guid.NewGuid();
                if (store.Files.ContainsKey(id)) return Http.Problem(409, "A file with this id exists.");
                var meta = new JsonObject
                {
                    ["Id"] = id.ToString(),
                    ["Name"] = Json.Str(body, "Name"),
                    ["Path"] = $"/files/v1/files/{id}/versions/1/content",
                    ["Created"] = Now(),
                    ["Updated"] = Now(),
                    ["UploadState"] = Json.Prop(body, "UploadState")?.DeepClone() ?? "Pending",
                    ["Version"] = 1,
                    ["UpdatedBy"] = new JsonObject { ["Id"] = Http.CallerId(context)?.ToString() },
                    ["Tag"] = Json.Prop(body, "Tag")?.DeepClone(),
                    ["Owners"] = OwnersOf(Json.Prop(body, "Owner") as JsonObject),
                    ["CompanyId"] = Json.Str(body, "Company") ?? Json.Str(store.Seed, "CompanyId"),
                };
                store.Files[id] = new List<FileVersion> { new() { Metadata = meta } };
                return Http.Json(meta.DeepClone(), 201);
            }
        });

        api.MapGet("/files/v1/files/{id:guid}", (Guid id) => { lock (store.Gate) return Version(store, id, null) is { } v ? Http.Json(v.Metadata) : Http.NotFound("The file"); });
        api.MapGet("/files/v1/files/{id:guid}/versions/{fileVersion:int}", (Guid id, int fileVersion) =>
        {
            lock (store.Gate) return Version(store, id, fileVersion) is { } v ? Http.Json(v.Metadata) : Http.NotFound("The file version");
        });

        api.MapPatch("/files/v1/files/{id:guid}/versions/{fileVersion:int}", async (HttpRequest request, Guid id, int fileVersion) =>
        {
            if (await Http.Body(request) is not JsonArray patch) return Http.Problem(400, "A JSON patch is required.");
            lock (store.Gate)
            {
                if (Version(store, id, fileVersion) is not { } v) return Http.NotFound("The file version");
                var updated = (JsonObject)v.Metadata.DeepClone();
                try { Json.ApplyPatch(updated, patch); }
                catch (PatchException ex) { return Http.Problem(400, ex.Message); }
                Json.Set(updated, "Id", id.ToString());
                Json.Set(updated, "Version", fileVersion);
                Json.Set(updated, "Updated", Now());
                v.Metadata = updated;
                return Http.Json(updated.DeepClone());
            }
        });

        api.MapPost("/files/v1/files/content", async (HttpContext context) =>
        {
            var (metadata, name, content) = await ReadMultipart(context.Request);
            if (content == null) return Http.Problem(400, "The content part is required.");
            lock (store.Gate) return Http.Json(AddVersion(store, context, Guid.NewGuid(), metadata, name, content), 201);
        }).DisableAntiforgery();

        api.MapPost("/files/v1/files/{id:guid}/content", async (HttpContext context, Guid id) =>
        {
            var (metadata, name, content) = await ReadMultipart(context.Request);
            if (content == null) return Http.Problem(400, "The content part is required.");
            lock (store.Gate)
            {
                if (!store.Files.ContainsKey(id)) return Http.NotFound("The file");
                // A file created by metadata alone gets its content as that version.
                var versions = store.Files[id];
                if (versions.Count == 1 && versions[0].Content == null) versions.Clear();
                return Http.Json(AddVersion(store, context, id, metadata, name, content), 201);
            }
        }).DisableAntiforgery();

        IResult Download(Guid id, int? version)
        {
            lock (store.Gate)
            {
                if (Version(store, id, version) is not { } v) return Http.NotFound("The file");
                if (v.Content == null) return Http.Problem(409, "The file has no content yet.");
                return Results.File(v.Content, "application/octet-stream", Json.Str(v.Metadata, "Name"));
            }
        }

        api.MapGet("/files/v1/files/{id:guid}/content", (Guid id) => Download(id, null));
        api.MapGet("/files/v1/files/{id:guid}/versions/{fileVersion:int}/content", (Guid id, int fileVersion) => Download(id, fileVersion));

        api.MapDelete("/files/v1/files/{id:guid}", (Guid id) => { lock (store.Gate) return store.Files.Remove(id) ? Results.NoContent() : Http.NotFound("The file"); });

        // Chunked uploads: start, then chunks with Content-Range "bytes first-last/total"; the last byte completes it.
        async Task<IResult> StartUpload(HttpRequest request, Guid? fileId)
        {
            if (await Http.Body(request) is not JsonObject body) return Http.Problem(400, "An upload request is required.");
            lock (store.Gate)
            {
                if (fileId != null && !store.Files.ContainsKey(fileId.Value)) return Http.NotFound("The file");
                var upload = new Upload { Id = Guid.NewGuid(), FileId = fileId, Request = body, ContentLength = Json.Prop(body, "ContentLength")?.GetValue<long>() ?? 0 };
                store.Uploads[upload.Id] = upload;
                return Http.Json(new JsonObject { ["Id"] = upload.Id.ToString() }, 201);
            }
        }

        api.MapPost("/files/v1/uploads", (HttpRequest r) => StartUpload(r, null));
        api.MapPost("/files/v1/files/{fileId:guid}/uploads", (HttpRequest r, Guid fileId) => StartUpload(r, fileId));

        api.MapPut("/files/v1/uploads/{uploadId:guid}", async (HttpContext context, Guid uploadId) =>
        {
            var (_, _, chunk) = await ReadMultipart(context.Request);
            if (chunk == null) return Http.Problem(400, "The content part is required.");
            var range = Regex.Match(context.Request.Headers.ContentRange.ToString(), @"bytes (\d+)-(\d+)/(\d+|\*)");
            lock (store.Gate)
            {
                if (!store.Uploads.TryGetValue(uploadId, out var upload)) return Http.NotFound("The upload");
                var first = range.Success ? long.Parse(range.Groups[1].Value) : upload.Buffer.Length;
                if (first != upload.Buffer.Length) return Http.Problem(416, $"The next chunk starts at byte {upload.Buffer.Length}.");
                if (range.Success && long.Parse(range.Groups[2].Value) - first + 1 != chunk.Length) return Http.Problem(400, "The chunk's length differs from its Content-Range.");
                if (range.Success && range.Groups[3].Value != "*") upload.ContentLength = long.Parse(range.Groups[3].Value);
                upload.Buffer.Write(chunk);
                var received = upload.Buffer.Length;
                JsonObject answer;
                if (upload.ContentLength > 0 && received >= upload.ContentLength)
                {
                    var content = upload.Buffer.ToArray();
                    var md5 = Json.Str(upload.Request, "MD5");
                    if (!string.IsNullOrEmpty(md5) && !string.Equals(md5, Convert.ToBase64String(MD5.HashData(content))) && !string.Equals(md5, Convert.ToHexString(MD5.HashData(content)), StringComparison.OrdinalIgnoreCase))
                        return Http.Problem(422, "The content does not match the MD5 given at the start.");
                    var fileId = upload.FileId ?? Guid.NewGuid();
                    if (store.Files.TryGetValue(fileId, out var versions) && versions.Count == 1 && versions[0].Content == null) versions.Clear();
                    answer = AddVersion(store, context, fileId, upload.Request, Json.Str(upload.Request, "Name"), content);
                    store.Uploads.Remove(uploadId);
                }
                else
                {
                    answer = new JsonObject { ["Id"] = upload.FileId?.ToString() ?? Guid.Empty.ToString(), ["Name"] = Json.Str(upload.Request, "Name"), ["ContentLength"] = received };
                }
                answer["Range"] = $"bytes=0-{received - 1}";
                context.Response.Headers["Range"] = $"bytes=0-{received - 1}";
                return Http.Json(answer, received >= upload.ContentLength ? 201 : 202);
            }
        }).DisableAntiforgery();

        api.MapMethods("/files/v1/uploads/{uploadId:guid}", new[] { "HEAD" }, (HttpContext context, Guid uploadId) =>
        {
            lock (store.Gate)
            {
                if (!store.Uploads.TryGetValue(uploadId, out var upload)) return Results.NotFound();
                context.Response.Headers["Range"] = upload.Buffer.Length == 0 ? "bytes=0-0" : $"bytes=0-{upload.Buffer.Length - 1}";
                context.Response.Headers["Upload-Offset"] = upload.Buffer.Length.ToString();
                context.Response.Headers["Upload-Length"] = upload.ContentLength.ToString();
                return Results.Ok();
            }
        });

        // The older files API of stubs/TalraLio.Api.Files.Client (api/v1/files): the same files, created and given new
        // versions with a FileMetadataModel beside the content; answers CreateFileInfoModel {Id, Version}.
        async Task<IResult> Legacy(HttpContext context, Guid? fileId)
        {
            var (metadata, name, content) = await ReadMultipart(context.Request);
            if (content == null || metadata == null) return Http.Problem(400, "The metadata and content parts are required.");
            lock (store.Gate)
            {
                var id = fileId ?? (Json.IdOf(metadata, "FileId") is { } given && given != Guid.Empty ? given : Guid.NewGuid());
                if (fileId != null && !store.Files.ContainsKey(id)) return Http.NotFound("The file");
                if (fileId == null && store.Files.ContainsKey(id)) return Http.Problem(409, "A file with this id exists.");
                var answer = AddVersion(store, context, id, new JsonObject(), Json.Str(metadata, "FileName") ?? name, content);
                var stored = store.Files[id][^1].Metadata;
                stored["FileType"] = Json.Prop(metadata, "FileType")?.DeepClone();
                stored["OwnerId"] = Json.Prop(metadata, "OwnerId")?.DeepClone();
                stored["Extension"] = Json.Prop(metadata, "Extension")?.DeepClone();
                return Http.Json(new JsonObject { ["Id"] = Json.Str(answer, "Id"), ["Version"] = Json.Prop(answer, "Version")!.GetValue<int>() }, fileId == null ? 201 : 200);
            }
        }

        api.MapPost("/api/v1/files", async (HttpContext c) => { return await Legacy(c, null); }).DisableAntiforgery();
        api.MapPut("/api/v1/files/{fileId:guid}", (HttpContext c, Guid fileId) => Legacy(c, fileId)).DisableAntiforgery();
        api.MapGet("/api/v1/files/{fileId:guid}/versions/{version:int}/content", (Guid fileId, int version) => Download(fileId, version));

        // Link files.
        api.MapPost("/files/v1/links", async (HttpContext context) =>
        {
            if (await Http.Body(context.Request) is not JsonObject body) return Http.Problem(400, "A link is required.");
            lock (store.Gate)
            {
                var id = Guid.NewGuid();
                var link = new JsonObject
                {
                    ["Id"] = id.ToString(), ["Name"] = Json.Str(body, "Name"), ["Path"] = Json.Str(body, "Path"),
                    ["Created"] = Now(), ["Updated"] = Now(), ["UpdatedBy"] = new JsonObject { ["Id"] = Http.CallerId(context)?.ToString() },
                    ["Owner"] = Json.Prop(body, "Owner")?.DeepClone(),
                };
                store.Links[id] = link;
                return Http.Json(link.DeepClone(), 201);
            }
        });
        api.MapGet("/files/v1/links/{id:guid}", (Guid id) => { lock (store.Gate) return store.Links.TryGetValue(id, out var l) ? Http.Json(l) : Http.NotFound("The link"); });
        api.MapPut("/files/v1/links/{id:guid}", async (HttpContext context, Guid id) =>
        {
            if (await Http.Body(context.Request) is not JsonObject body) return Http.Problem(400, "A link is required.");
            lock (store.Gate)
            {
                if (!store.Links.TryGetValue(id, out var link)) return Http.NotFound("The link");
                foreach (var f in new[] { "Name", "Path", "Owner" }) link[f] = Json.Prop(body, f)?.DeepClone();
                link["Updated"] = Now();
                link["UpdatedBy"] = new JsonObject { ["Id"] = Http.CallerId(context)?.ToString() };
                return Http.Json(link.DeepClone());
            }
        });
        api.MapDelete("/files/v1/links/{id:guid}", (Guid id) => { lock (store.Gate) return store.Links.Remove(id) ? Results.NoContent() : Http.NotFound("The link"); });

        // Ownership: an owner (access URL + method) is recorded on each file and link it names.
        void Own(Guid? fileId, Guid? linkId, JsonObject owner)
        {
            if (fileId is { } f && Version(store, f, null) is { } v)
            {
                var owners = Json.Prop(v.Metadata, "Owners") as JsonArray ?? new JsonArray();
                if (!owners.Any(o => JsonNode.DeepEquals(o, owner))) owners.Add(owner.DeepClone());
                Json.Set(v.Metadata, "Owners", owners);
            }
            if (linkId is { } l && store.Links.TryGetValue(l, out var link)) link["Owner"] = owner.DeepClone();
        }

        api.MapPost("/files/v1/owners", async (HttpRequest request) =>
        {
            if (await Http.Body(request) is not JsonObject body) return Http.Problem(400, "An owner is required.");
            lock (store.Gate)
            {
                var owner = new JsonObject { ["HttpMethod"] = Json.Prop(body, "HttpMethod")?.DeepClone(), ["AccessUrl"] = Json.Str(body, "AccessUrl") };
                foreach (var f in (Json.Prop(body, "Files") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    if (Json.IdOf(f, "Id") is { } fid && !store.Files.ContainsKey(fid)) return Http.NotFound($"The file {fid}");
                foreach (var f in (Json.Prop(body, "Files") as JsonArray ?? new JsonArray()).OfType<JsonObject>()) Own(Json.IdOf(f, "Id"), null, owner);
                foreach (var l in (Json.Prop(body, "Links") as JsonArray ?? new JsonArray()).OfType<JsonObject>()) Own(null, Json.IdOf(l, "Id"), owner);
                return Http.Json(body.DeepClone(), 201);
            }
        });

        api.MapPatch("/files/v1/owners", async (HttpRequest request) =>
        {
            if (await Http.Body(request) is not JsonArray patch) return Http.Problem(400, "A JSON patch is required.");
            lock (store.Gate)
            {
                var doc = new JsonObject { ["Files"] = new JsonObject(), ["Links"] = new JsonObject() };
                try { Json.ApplyPatch(doc, patch); }
                catch (PatchException ex) { return Http.Problem(400, ex.Message); }
                foreach (var op in patch.OfType<JsonObject>().Where(o => Json.Str(o, "op") == "remove"))
                {
                    var parts = Json.Str(op, "path")?.Trim('/').Split('/');
                    if (parts?.Length == 2 && Guid.TryParse(parts[1], out var gone))
                    {
                        if (parts[0].Equals("Files", StringComparison.OrdinalIgnoreCase) && Version(store, gone, null) is { } v) Json.Set(v.Metadata, "Owners", new JsonArray());
                        if (parts[0].Equals("Links", StringComparison.OrdinalIgnoreCase) && store.Links.TryGetValue(gone, out var link)) link["Owner"] = null;
                    }
                }
                foreach (var (kind, isFile) in new[] { ("Files", true), ("Links", false) })
                {
                    foreach (var entry in (Json.Prop(doc, kind) as JsonObject ?? new JsonObject()))
                    {
                        if (entry.Value is not JsonObject r || !Guid.TryParse(entry.Key, out var target)) continue;
                        var owner = new JsonObject { ["HttpMethod"] = Json.Prop(r, "HttpMethod")?.DeepClone(), ["AccessUrl"] = Json.Str(r, "AccessUrl") };
                        Own(isFile ? target : null, isFile ? null : target, owner);
                    }
                }
                return Results.NoContent();
            }
        });
    }
}
