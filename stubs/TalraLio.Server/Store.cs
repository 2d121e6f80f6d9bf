// Stand-in for the TalraLio server's storage: everything the client sends is kept in memory (one process, no database),
// so what it reads back is what it stored. Reference data that the client only reads (users, workflows, work types,
// priorities, ...) comes from seed.json (or the file named by the "Seed" setting).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TalraLio.Server;

public sealed class TaskEntry
{
    public JsonObject Task = new();
    public long Timestamp;
    public bool Deleted;
    public string ETag = NewETag();

    public static string NewETag() => "\"" + Guid.NewGuid().ToString("N") + "\"";
}

public sealed class FileVersion
{
    public JsonObject Metadata = new();
    public byte[] Content;
}

public sealed class Upload
{
    public Guid Id;
    public Guid? FileId;
    public JsonObject Request = new();
    public long ContentLength;
    public MemoryStream Buffer = new();
}

public sealed class Store
{
    public readonly object Gate = new();
    public readonly JsonObject Seed;
    public readonly Dictionary<Guid, TaskEntry> Tasks = new();
    public readonly Dictionary<Guid, List<FileVersion>> Files = new();
    public readonly Dictionary<Guid, Upload> Uploads = new();
    public readonly Dictionary<Guid, JsonObject> Links = new();
    public readonly Dictionary<string, JsonObject> Collections = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, DateTimeOffset> Sessions = new();
    /// <summary>Per hub session, its user and the id of its next pushed message (each session's messages count from 0).</summary>
    public readonly Dictionary<string, (Guid User, ulong NextId)> Pushes = new();
    private long _timestamp;
    private int _refId;

    public Store(JsonObject seed)
    {
        Seed = seed ?? new JsonObject();
    }

    public static Store Load(string path)
    {
        JsonObject seed = null;
        if (!string.IsNullOrEmpty(path) && File.Exists(path))
        {
            seed = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
        }
        return new Store(seed);
    }

    public long NextTimestamp() => Interlocked.Increment(ref _timestamp);
    public long CurrentTimestamp => Interlocked.Read(ref _timestamp);
    public int NextRefId() => Interlocked.Increment(ref _refId);

    /// <summary>A copy of a seed list (e.g. "workflows"), or an empty one.</summary>
    public JsonArray SeedList(string name) => (Json.Prop(Seed, name) as JsonArray)?.DeepClone() as JsonArray ?? new JsonArray();

    public JsonObject SeedObject(string name) => Json.Prop(Seed, name)?.DeepClone() as JsonObject;

    /// <summary>A keyed collection of objects the client writes (form templates, favourites, ...).</summary>
    public JsonObject Collection(string name)
    {
        if (!Collections.TryGetValue(name, out var c))
        {
            Collections[name] = c = new JsonObject();
        }
        return c;
    }
}

public static class Json
{
    public static readonly JsonSerializerOptions Options = new() { PropertyNamingPolicy = null };

    /// <summary>A property by name, ignoring case (the client writes PascalCase, patches may write camelCase).</summary>
    public static JsonNode Prop(JsonObject o, string name)
    {
        if (o == null) return null;
        if (o.TryGetPropertyValue(name, out var v)) return v;
        foreach (var p in o)
        {
            if (string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)) return p.Value;
        }
        return null;
    }

    public static string Key(JsonObject o, string name)
    {
        foreach (var p in o)
        {
            if (string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)) return p.Key;
        }
        return name;
    }

    public static void Set(JsonObject o, string name, JsonNode value) => o[Key(o, name)] = value;

    public static string Str(JsonObject o, string name)
    {
        var v = Prop(o, name);
        return v is JsonValue jv && jv.TryGetValue<string>(out var s) ? s : v?.ToJsonString();
    }

    public static Guid? GuidOf(JsonNode n)
    {
        if (n is JsonValue v && v.TryGetValue<string>(out var s) && Guid.TryParse(s, out var g)) return g;
        return null;
    }

    public static Guid? IdOf(JsonObject o, string name)
    {
        var v = Prop(o, name);
        if (v is JsonObject ref_) return GuidOf(Prop(ref_, "Id"));
        return GuidOf(v);
    }

    public static JsonNode Node<T>(T value) => JsonSerializer.SerializeToNode(value, Options);

    /// <summary>A stable Guid for a name (the sync contract carries states as Guids).</summary>
    public static Guid NameGuid(string name) => new(MD5.HashData(Encoding.UTF8.GetBytes("TalraLio:" + (name ?? string.Empty))));

    /// <summary>
    /// Applies a JSON patch (RFC 6902, as Microsoft.AspNetCore.JsonPatch writes it) to a document. Names are matched
    /// ignoring case; a path segment that names no index of an array picks the element whose Id, Name or Key is that
    /// segment (the update requests send keyed dictionaries where the stored document holds lists).
    /// </summary>
    public static void ApplyPatch(JsonObject doc, JsonArray ops)
    {
        foreach (var opNode in ops)
        {
            var op = (JsonObject)opNode;
            var kind = Str(op, "op")?.ToLowerInvariant();
            var path = Str(op, "path");
            var value = Prop(op, "value")?.DeepClone();
            switch (kind)
            {
                case "add":
                case "replace":
                    Put(doc, path, value, kind == "add");
                    break;
                case "remove":
                    Remove(doc, path);
                    break;
                case "copy":
                    Put(doc, path, Find(doc, Str(op, "from"))?.DeepClone(), true);
                    break;
                case "move":
                    var moved = Find(doc, Str(op, "from"))?.DeepClone();
                    Remove(doc, Str(op, "from"));
                    Put(doc, path, moved, true);
                    break;
                case "test":
                    var current = Find(doc, path);
                    if (!JsonNode.DeepEquals(current, value))
                        throw new PatchException($"test failed at {path}");
                    break;
                default:
                    throw new PatchException($"unknown op '{kind}'");
            }
        }
    }

    private static string[] Segments(string path)
    {
        if (string.IsNullOrEmpty(path) || path[0] != '/') throw new PatchException($"bad path '{path}'");
        return path.Substring(1).Split('/').Select(s => s.Replace("~1", "/").Replace("~0", "~")).ToArray();
    }

    private static int IndexIn(JsonArray a, string segment)
    {
        if (int.TryParse(segment, out var i)) return i;
        for (var k = 0; k < a.Count; k++)
        {
            if (a[k] is JsonObject o)
            {
                foreach (var keyName in new[] { "Id", "Name", "Key", "FieldName" })
                {
                    if (string.Equals(Str(o, keyName), segment, StringComparison.OrdinalIgnoreCase)) return k;
                }
            }
        }
        return -1;
    }

    private static JsonNode Child(JsonNode parent, string segment) => parent switch
    {
        JsonObject o => Prop(o, segment),
        JsonArray a => IndexIn(a, segment) is var i && i >= 0 && i < a.Count ? a[i] : null,
        _ => null
    };

    public static JsonNode Find(JsonObject doc, string path)
    {
        JsonNode current = doc;
        foreach (var s in Segments(path)) current = Child(current, s);
        return current;
    }

    private static JsonNode Parent(JsonObject doc, string[] segments, bool create)
    {
        JsonNode current = doc;
        for (var i = 0; i < segments.Length - 1; i++)
        {
            var next = Child(current, segments[i]);
            if (next == null)
            {
                if (!create || current is not JsonObject o) throw new PatchException($"no target for '/{string.Join('/', segments)}'");
                next = new JsonObject();
                Set(o, segments[i], next);
            }
            current = next;
        }
        return current;
    }

    private static void Put(JsonObject doc, string path, JsonNode value, bool add)
    {
        var segments = Segments(path);
        var last = segments[^1];
        // The task's nested objects (Transcription, Workflow...) always exist on the server: a missing one is made.
        var parent = Parent(doc, segments, true);
        if (parent is JsonObject o)
        {
            Set(o, last, value);
        }
        else if (parent is JsonArray a)
        {
            if (last == "-") { a.Add(value); return; }
            var i = IndexIn(a, last);
            if (i < 0 && int.TryParse(last, out _)) throw new PatchException($"index out of range at {path}");
            if (i < 0)
            {
                // A keyed entry new to the list: it keeps its key as its Id.
                if (value is JsonObject vo && Prop(vo, "Id") == null) vo["Id"] = last;
                a.Add(value);
            }
            else if (add && int.TryParse(last, out _))
            {
                a.Insert(i, value);
            }
            else
            {
                if (value is JsonObject vo && Prop(vo, "Id") == null && !int.TryParse(last, out _)) vo["Id"] = last;
                a[i] = value;
            }
        }
        else
        {
            throw new PatchException($"no target for {path}");
        }
    }

    private static void Remove(JsonObject doc, string path)
    {
        var segments = Segments(path);
        var parent = Parent(doc, segments, false);
        if (parent is JsonObject o)
        {
            if (!o.Remove(Key(o, segments[^1]))) throw new PatchException($"nothing at {path}");
        }
        else if (parent is JsonArray a)
        {
            var i = IndexIn(a, segments[^1]);
            if (i < 0 || i >= a.Count) throw new PatchException($"nothing at {path}");
            a.RemoveAt(i);
        }
    }
}

public sealed class PatchException : Exception
{
    public PatchException(string message) : base(message) { }
}
