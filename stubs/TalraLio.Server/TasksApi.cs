// Stand-in for the TalraLio tasks API (/tasks/v1/...: tasks, forms, form templates, work types, workflows, priorities,
// clients/matters, config) as part 054's Refit interfaces declare it, and the healthcare API of
// stubs/TalraLio.Rest.Client.Healthcare. Tasks live in the Store; task changes are pushed to open sync sessions.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.SignalR;

namespace TalraLio.Server;

public static class TasksApi
{
    private static readonly string[] ReferenceFields =
    {
        "Id", "RefId", "Type", "Author", "SubmittedBy", "CreatedBy", "Title", "Created", "Sent", "RequiredBy", "Completed",
        "Lock", "State", "WorkType", "FormInstance", "Workflow", "Priority", "VoiceFile",
    };

    private static JsonObject Seeded(Store store, string list, Guid? id) =>
        id == null ? null : store.SeedList(list).OfType<JsonObject>().FirstOrDefault(o => Json.IdOf(o, "Id") == id);

    /// <summary>Fills a reference {Id} with the name of the seeded item it points at.</summary>
    private static void Name(Store store, JsonObject task, string field, string list, string nameField = "Name")
    {
        if (Json.Prop(task, field) is JsonObject reference && Seeded(store, list, Json.IdOf(reference, "Id")) is { } item)
        {
            reference[Json.Key(reference, "Name")] = Json.Str(item, nameField) ?? Json.Str(item, "DisplayName");
        }
    }

    private static JsonArray ArrayOf(JsonObject o, string name)
    {
        if (Json.Prop(o, name) is JsonArray a) return a;
        var created = new JsonArray();
        Json.Set(o, name, created);
        return created;
    }

    /// <summary>A task reference as the list's reader (066 GetTasksHandler) takes it: a lock always, named priority (with its colour) and
    /// workflow, the states by its names.</summary>
    private static JsonObject Reference(Store store, JsonObject task)
    {
        var r = new JsonObject();
        foreach (var f in ReferenceFields)
        {
            if (Json.Prop(task, f) is { } v) r[f] = v.DeepClone();
        }
        r["Lock"] ??= new JsonObject { ["Locked"] = false };
        Name(store, r, "Priority", "priorities");
        Name(store, r, "Workflow", "workflows");
        if (r["Priority"] is JsonObject p) foreach (var f in new[] { "TextColour", "Order" }) p[f] = Json.Prop(Seeded(store, "priorities", Json.IdOf(p, "Id")), f)?.DeepClone();
        r["State"] = Listed(Json.Str(r, "State"));
        r["HasAttachments"] = (Json.Prop(task, "Files") as JsonArray)?.Count > 0 || (Json.Prop(task, "Links") as JsonArray)?.Count > 0;
        r["Profiling"] = Profiling(task);
        return r;
    }

    /// <summary>A voice task's profiling (054 ProfilingResponse) from its Profiling.Client and Profiling.Matter data fields; none for other types.</summary>
    private static JsonObject Profiling(JsonObject task)
    {
        if (Json.Str(task, "Type") != "Basic") return null;
        string Field(string name) => (Json.Prop(task, "DataFields") as JsonArray)?.OfType<JsonObject>()
            .LastOrDefault(f => string.Equals(Json.Str(f, "FieldName"), name, StringComparison.OrdinalIgnoreCase)) is { } f ? Json.Str(f, "FieldValue") : null;
        return new JsonObject { ["ClientName"] = Field("Profiling.Client"), ["MatterName"] = Field("Profiling.Matter") };
    }

    /// <summary>A stored state by the name that the task list answers with (066 GetTasksHandler reads those names).</summary>
    private static string Listed(string state) =>
        state switch { "Held" => "Active", "Complete" => "Approving", "AwaitingSplit" => "AwaitingSplitting", var s => s };

    /// <summary>The author and time of a task's comments (CommentReference's CreatedBy, CreatedAt, ModifiedAt), which a client
    /// does not send: a new comment is the caller's, now; a changed one keeps its author and creation and is modified now.</summary>
    private static void StampComments(JsonObject task, JsonObject before, JsonNode caller)
    {
        var earlier = (Json.Prop(before, "Comments") as JsonArray ?? new JsonArray()).OfType<JsonObject>().Where(c => Json.Str(c, "Id") != null)
            .ToDictionary(c => Json.Str(c, "Id"), StringComparer.OrdinalIgnoreCase);
        var now = DateTimeOffset.UtcNow.ToString("o");
        foreach (var comment in ArrayOf(task, "Comments").OfType<JsonObject>())
        {
            if (Json.Prop(comment, "Id") == null) comment["Id"] = Guid.NewGuid().ToString();
            if (earlier.TryGetValue(Json.Str(comment, "Id"), out var was))
            {
                foreach (var field in new[] { "CreatedBy", "CreatedAt", "ModifiedAt" })
                    if (Json.Prop(comment, field) == null && Json.Prop(was, field) is { } kept) Json.Set(comment, field, kept.DeepClone());
                if (Json.Str(comment, "Message") != Json.Str(was, "Message")) Json.Set(comment, "ModifiedAt", now);
                continue;
            }
            if (Json.Prop(comment, "CreatedAt") == null) Json.Set(comment, "CreatedAt", now);
            if (Json.Prop(comment, "CreatedBy") == null) Json.Set(comment, "CreatedBy", caller.DeepClone());
        }
    }

    private static void Changed(Store store, TaskEntry entry)
    {
        entry.Timestamp = store.NextTimestamp();
        entry.ETag = TaskEntry.NewETag();
    }

    private static IResult WithETag(HttpContext context, TaskEntry entry, int status = 200, bool body = true)
    {
        context.Response.Headers.ETag = entry.ETag;
        return body ? Http.Json(entry.Task.DeepClone(), status) : Results.StatusCode(status);
    }

    /// <summary>Moves a task along its workflow by one of its current step's options; on a step it is held there.</summary>
    private static string Transition(Store store, JsonObject task, Guid optionId)
    {
        var workflowRef = Json.Prop(task, "Workflow") as JsonObject;
        var workflow = Seeded(store, "workflows", Json.IdOf(workflowRef, "Id"));
        if (workflow == null) return "The task has no workflow.";
        var steps = (Json.Prop(workflow, "Steps") as JsonArray)?.OfType<JsonObject>().ToList() ?? new();
        var currentId = Json.IdOf(workflowRef, "CurrentStep");
        var index = steps.FindIndex(s => Json.IdOf(s, "Id") == currentId);
        if (index < 0) index = steps.FindIndex(s => Json.Prop(s, "IsInitialStep")?.GetValue<bool>() == true);
        if (index < 0) return "The task's workflow step is unknown.";
        var option = (Json.Prop(steps[index], "StepOptions") as JsonArray)?.OfType<JsonObject>().FirstOrDefault(o => Json.IdOf(o, "Id") == optionId);
        if (option == null) return "The option is not one of the task's current step.";
        switch (Json.Str(option, "OptionType"))
        {
            case "Complete":
                Json.Set(task, "State", "Complete");
                Json.Set(task, "Completed", DateTimeOffset.UtcNow.ToString("o"));
                return null;
            case "Return":
                index = Math.Max(0, index - 1);
                break;
            case "Submit":
                Json.Set(task, "Sent", DateTimeOffset.UtcNow.ToString("o"));
                index = Math.Min(steps.Count - 1, index + 1);
                break;
            default:
                index = Math.Min(steps.Count - 1, index + 1);
                break;
        }
        Json.Set(task, "State", "Held");
        Json.Set(workflowRef, "CurrentStep", new JsonObject { ["Id"] = Json.Str(steps[index], "Id"), ["Name"] = Json.Str(steps[index], "Name") });
        return null;
    }

    /// <summary>Puts a task on the initial step of its workflow, named.</summary>
    private static void OnInitialStep(Store store, JsonObject task)
    {
        if (Json.Prop(task, "Workflow") is JsonObject wf && Seeded(store, "workflows", Json.IdOf(wf, "Id")) is { } workflow)
        {
            Json.Set(wf, "Name", Json.Str(workflow, "Name"));
            var first = (Json.Prop(workflow, "Steps") as JsonArray)?.OfType<JsonObject>()
                .FirstOrDefault(s => Json.Prop(s, "IsInitialStep")?.GetValue<bool>() == true);
            if (first != null) Json.Set(wf, "CurrentStep", new JsonObject { ["Id"] = Json.Str(first, "Id"), ["Name"] = Json.Str(first, "Name") });
        }
    }

    public static void Map(RouteGroupBuilder api, Store store)
    {
        api.MapPost("/tasks/v1/tasks", async (HttpContext context, IHubContext<SyncHub> hub) =>
        {
            if (await Http.Body(context.Request) is not JsonObject body) return Http.Problem(400, "A task is required.");
            TaskEntry entry;
            lock (store.Gate)
            {
                var id = Json.IdOf(body, "Id") ?? Guid.NewGuid();
                if (store.Tasks.ContainsKey(id)) return Http.Problem(409, "A task with this id exists.");
                var task = (JsonObject)body.DeepClone();
                var caller = Http.Caller(context);
                Json.Set(task, "Id", id.ToString());
                Json.Set(task, "RefId", store.NextRefId().ToString());
                if (Json.Prop(task, "State") == null) Json.Set(task, "State", "Draft");
                // What is created as a general or a form task is a basic task (tasks are Basic or Listening).
                if (Json.Str(task, "Type") is null or "GeneralTask" or "FormTask") Json.Set(task, "Type", "Basic");
                if (Json.Prop(task, "Created") == null) Json.Set(task, "Created", DateTimeOffset.UtcNow.ToString("o"));
                Json.Set(task, "CreatedBy", caller.DeepClone());
                if (Json.Prop(task, "Author") == null) Json.Set(task, "Author", caller.DeepClone());
                Json.Set(task, "CompanyId", Json.Str(store.Seed, "CompanyId"));
                Name(store, task, "Author", "users", "DisplayName");
                Name(store, task, "SubmittedBy", "users", "DisplayName");
                // A task created without a priority gets the default one.
                if (Json.Prop(task, "Priority") == null && store.SeedList("priorities").OfType<JsonObject>().FirstOrDefault(p => Json.Prop(p, "IsDefault")?.GetValue<bool>() == true) is { } normal)
                    Json.Set(task, "Priority", new JsonObject { ["Id"] = Json.Str(normal, "Id") });
                Name(store, task, "Priority", "priorities");
                Name(store, task, "WorkType", "worktypes");
                // A task created without a workflow gets its work type's, else the seed's first one (on its initial step, below).
                if (Json.IdOf(task, "Workflow") == null
                    && (Json.IdOf(Seeded(store, "worktypes", Json.IdOf(task, "WorkType")), "Workflow") ?? Json.IdOf(store.SeedList("workflows").FirstOrDefault() as JsonObject, "Id")) is { } workflowId)
                    Json.Set(task, "Workflow", new JsonObject { ["Id"] = workflowId.ToString() });
                OnInitialStep(store, task);
                if (Json.Prop(task, "Lock") is JsonObject lk && Json.Prop(lk, "Locked")?.GetValue<bool>() == true)
                    Json.Set(lk, "LockedBy", caller.DeepClone());
                else
                    task.Remove(Json.Key(task, "Lock"));
                StampComments(task, null, caller);
                // A basic task's voice file is made with it (version 1, no audio yet): the client uploads the
                // recording as its next version.
                if (Json.Str(task, "Type") == "Basic" && Json.Prop(task, "VoiceFile") == null)
                {
                    var voice = FilesApi.AddVersion(store, context, Guid.NewGuid(), new JsonObject { ["Owner"] = new JsonObject { ["Id"] = id.ToString() }, ["Tag"] = "VoiceFile" }, "voice", Array.Empty<byte>());
                    Json.Set(task, "VoiceFile", new JsonObject { ["Id"] = Json.Str(voice, "Id"), ["Version"] = 1, ["Owner"] = new JsonObject { ["Id"] = id.ToString() }, ["CreatedAt"] = Json.Str(voice, "Created") });
                }
                ArrayOf(task, "DataFields"); ArrayOf(task, "Files"); ArrayOf(task, "Links"); ArrayOf(task, "ExternalReferences"); ArrayOf(task, "LinkedTasks");
                entry = new TaskEntry { Task = task };
                Changed(store, entry);
                store.Tasks[id] = entry;
            }
            await SyncHub.Push(hub, store, entry);
            return WithETag(context, entry, 201);
        });

        api.MapGet("/tasks/v1/tasks", (HttpRequest request) =>
        {
            lock (store.Gate)
            {
                var userId = request.Query["userid"].ToString();
                var tasks = store.Tasks.Values.Where(t => !t.Deleted).Select(t => t.Task)
                    .Where(t => string.IsNullOrEmpty(userId) || new[] { "Author", "SubmittedBy", "CreatedBy" }.Any(f => string.Equals(Json.IdOf(t, f)?.ToString(), userId, StringComparison.OrdinalIgnoreCase)))
                    .OrderBy(t => long.Parse(Json.Str(t, "RefId")))
                    .Select(t => (Task: t, Reference: Reference(store, t))).ToList();
                var references = tasks.ToDictionary(e => Json.IdOf(e.Task, "Id")!.Value, e => e.Reference);
                var listed = tasks.Select(e => { var l = (JsonObject)e.Task.DeepClone(); foreach (var (name, value) in e.Reference) Json.Set(l, name, value?.DeepClone()); Json.Set(l, "State", new JsonArray(Listed(Json.Str(e.Task, "State")), Json.Str(e.Task, "State"))); return l; });
                // Filtered and ordered on the whole task with its reference's fields (its state by the list's name or its own: 018 StateMapper
                // names a completed task Complete, the list Approving; its priority's order, whether it has attachments, a voice task's
                // profiling), answered as task references.
                return Http.Json(new JsonArray(Http.Page(listed, request).OfType<JsonObject>().Select(t => (JsonNode)references[Json.IdOf(t, "Id")!.Value]).ToArray()));
            }
        });

        IResult GetOne(HttpContext context, Guid id)
        {
            lock (store.Gate)
            {
                return store.Tasks.TryGetValue(id, out var e) && !e.Deleted ? WithETag(context, e) : Http.NotFound("The task");
            }
        }

        api.MapGet("/tasks/v1/tasks/{id:guid}", (HttpContext context, Guid id) => GetOne(context, id));
        api.MapGet("/tasks/v1/tasks/{id:guid}/preview", (HttpContext context, Guid id) => GetOne(context, id));

        api.MapMethods("/tasks/v1/tasks/{id:guid}/access", new[] { "HEAD" }, (Guid id) =>
        {
            lock (store.Gate)
            {
                return store.Tasks.TryGetValue(id, out var e) && !e.Deleted ? Results.Ok() : Results.NotFound();
            }
        });

        api.MapPatch("/tasks/v1/tasks/{id:guid}", async (HttpContext context, Guid id, Guid? workflowStepOptionId, IHubContext<SyncHub> hub) =>
        {
            if (await Http.Body(context.Request) is not JsonArray patch) return Http.Problem(400, "A JSON patch is required.");
            TaskEntry entry;
            lock (store.Gate)
            {
                if (!store.Tasks.TryGetValue(id, out entry) || entry.Deleted) return Http.NotFound("The task");
                if (!Http.MatchesETag(context.Request, entry.ETag)) return Http.Problem(412, "The task has changed since it was read.");
                var updated = (JsonObject)entry.Task.DeepClone();
                try
                {
                    Json.ApplyPatch(updated, patch);
                }
                catch (PatchException ex)
                {
                    return Http.Problem(400, ex.Message);
                }
                Json.Set(updated, "Id", id.ToString());
                StampComments(updated, entry.Task, Http.Caller(context));
                // A client names the task's workflow by its Id alone: the same workflow keeps its step, another starts on its initial step.
                var before = Json.Prop(entry.Task, "Workflow") as JsonObject;
                if (Json.Prop(updated, "Workflow") is JsonObject named && Json.Prop(named, "CurrentStep") == null)
                {
                    if (before != null && Json.IdOf(named, "Id") == Json.IdOf(before, "Id")) Json.Set(updated, "Workflow", before.DeepClone());
                    else OnInitialStep(store, updated);
                }
                if (workflowStepOptionId is { } option && Transition(store, updated, option) is { } error) return Http.Problem(409, error);
                // Active (sent on), OnSpecificStep, Closed and TO_VOICE (recalled) are what a client asks for: the task
                // is then held on its step, deleted, or its author's draft again.
                var becomes = Json.Str(updated, "State") switch { "Active" or "OnSpecificStep" => "Held", "Closed" => "Deleted", "TO_VOICE" => "Draft", _ => null };
                if (becomes != null) Json.Set(updated, "State", becomes);
                // The voice file, attachments, links and transcript files a client sends belong to the task.
                var transcription = Json.Prop(updated, "Transcription") as JsonObject;
                foreach (var file in ArrayOf(updated, "Files").OfType<JsonObject>().Concat(ArrayOf(updated, "Links").OfType<JsonObject>()).Append(Json.Prop(updated, "VoiceFile") as JsonObject)
                    .Append(Json.Prop(transcription, "TextFile") as JsonObject).Append(Json.Prop(transcription, "IndexFile") as JsonObject).OfType<JsonObject>())
                    if (Json.Prop(file, "Owner") == null) Json.Set(file, "Owner", new JsonObject { ["Id"] = id.ToString() });
                // A link the client names (Id, Name) is the files API's link: its path and creation (054 LinkReference).
                foreach (var link in ArrayOf(updated, "Links").OfType<JsonObject>())
                    if (Json.IdOf(link, "Id") is { } linkId && store.Links.TryGetValue(linkId, out var stored))
                    {
                        Json.Set(link, "Path", Json.Prop(stored, "Path")?.DeepClone());
                        Json.Set(link, "CreatedAt", Json.Prop(stored, "Created")?.DeepClone());
                    }
                entry.Task = updated;
                Changed(store, entry);
            }
            await SyncHub.Push(hub, store, entry);
            return WithETag(context, entry, 204, false);
        });

        async Task<IResult> SetLock(HttpContext context, Guid id, bool locked, IHubContext<SyncHub> hub)
        {
            TaskEntry entry;
            lock (store.Gate)
            {
                if (!store.Tasks.TryGetValue(id, out entry) || entry.Deleted) return Http.NotFound("The task");
                var caller = Http.Caller(context);
                var current = Json.Prop(entry.Task, "Lock") as JsonObject;
                var holder = Json.IdOf(current, "LockedBy");
                // Another user's lock keeps the task from being locked again (423 Locked, the client's lock error), not from
                // being unlocked (the task list's Unlock).
                if (locked && Json.Prop(current, "Locked")?.GetValue<bool>() == true && holder != null && holder != Http.CallerId(context))
                    return Http.Problem(423, "The task is locked by another user.");
                Json.Set(entry.Task, "Lock", locked ? new JsonObject { ["Locked"] = true, ["LockedBy"] = caller } : new JsonObject { ["Locked"] = false });
                Changed(store, entry);
            }
            await SyncHub.Push(hub, store, entry);
            return WithETag(context, entry);
        }

        api.MapPost("/tasks/v1/tasks/{id:guid}/lock", (HttpContext c, Guid id, IHubContext<SyncHub> hub) => SetLock(c, id, true, hub));
        api.MapDelete("/tasks/v1/tasks/{id:guid}/lock", (HttpContext c, Guid id, IHubContext<SyncHub> hub) => SetLock(c, id, false, hub));

        api.MapPost("/tasks/v1/tasks/{id:guid}/options/{optionId:guid}", async (HttpContext context, Guid id, Guid optionId, IHubContext<SyncHub> hub) =>
        {
            TaskEntry entry;
            lock (store.Gate)
            {
                if (!store.Tasks.TryGetValue(id, out entry) || entry.Deleted) return Http.NotFound("The task");
                if (!Http.MatchesETag(context.Request, entry.ETag)) return Http.Problem(412, "The task has changed since it was read.");
                var updated = (JsonObject)entry.Task.DeepClone();
                if (Transition(store, updated, optionId) is { } error) return Http.Problem(409, error);
                entry.Task = updated;
                Changed(store, entry);
            }
            await SyncHub.Push(hub, store, entry);
            return WithETag(context, entry);
        });

        // Split: each part becomes a new task (ParentId = the split task) with the attachments named for it; the split
        // task ends in state Split. Cancelling removes parts nobody has changed since and gives the task its state back.
        api.MapPost("/tasks/v1/tasks/{id:guid}/split", async (HttpContext context, Guid id, IHubContext<SyncHub> hub) =>
        {
            if (await Http.Body(context.Request) is not JsonObject body) return Http.Problem(400, "A split request is required.");
            var changed = new List<TaskEntry>();
            var operationId = Guid.NewGuid();
            lock (store.Gate)
            {
                if (!store.Tasks.TryGetValue(id, out var parent) || parent.Deleted) return Http.NotFound("The task");
                if (!Http.MatchesETag(context.Request, parent.ETag)) return Http.Problem(412, "The task has changed since it was read.");
                var parts = (Json.Prop(body, "TaskSplits") as JsonArray)?.OfType<JsonObject>().ToList() ?? new();
                if (parts.Count == 0) return Http.Problem(400, "At least one part is required.");
                var files = (Json.Prop(parent.Task, "Files") as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
                var group = Json.Prop(body, "GroupTask")?.GetValue<bool>() == true ? Guid.NewGuid().ToString() : null;
                foreach (var part in parts)
                {
                    var childId = Guid.NewGuid();
                    var attachments = (Json.Prop(part, "Attachments") as JsonArray ?? new JsonArray()).Select(a => a?.ToString()).ToHashSet(StringComparer.OrdinalIgnoreCase);
                    var child = (JsonObject)parent.Task.DeepClone();
                    Json.Set(child, "Id", childId.ToString());
                    Json.Set(child, "RefId", store.NextRefId().ToString());
                    Json.Set(child, "ParentId", id.ToString());
                    Json.Set(child, "ParentRefId", Json.Str(parent.Task, "RefId"));
                    Json.Set(child, "GroupId", group);
                    Json.Set(child, "Title", Json.Str(part, "Title") ?? Json.Str(parent.Task, "Title"));
                    Json.Set(child, "State", "Draft");
                    Json.Set(child, "Created", Json.Str(body, "Created") ?? DateTimeOffset.UtcNow.ToString("o"));
                    Json.Set(child, "CreatedBy", Http.Caller(context));
                    Json.Set(child, "RequiredBy", Json.Prop(part, "RequiredBy")?.DeepClone());
                    if (Json.IdOf(part, "PriorityId") is { } priority && priority != Guid.Empty) Json.Set(child, "Priority", new JsonObject { ["Id"] = priority.ToString() });
                    // A part given a workflow starts on its initial step, as a new task does.
                    if (Json.IdOf(part, "WorkflowId") is { } workflow && workflow != Guid.Empty)
                    {
                        Json.Set(child, "Workflow", new JsonObject { ["Id"] = workflow.ToString() });
                        OnInitialStep(store, child);
                    }
                    Name(store, child, "Priority", "priorities");
                    Name(store, child, "Workflow", "workflows");
                    // Whether the part's workflow is the server's choice (AutoAssignedProperties.Workflow), as the part says.
                    if (Json.Prop(Json.Prop(part, "AutoAssignedProperties") as JsonObject, "Workflow") is JsonValue auto)
                    {
                        if (Json.Prop(child, "AutoAssignedProperties") is not JsonObject childAuto) Json.Set(child, "AutoAssignedProperties", childAuto = new JsonObject());
                        Json.Set(childAuto, "Workflow", auto.DeepClone());
                    }
                    Json.Set(child, "Files", new JsonArray(files.Where(f => attachments.Contains(Json.Str(f, "Id"))).Select(f => (JsonNode)f.DeepClone()).ToArray()));
                    if (Json.Str(part, "Instruction") is { Length: > 0 } instruction)
                        Json.Set(child, "Comments", new JsonArray(new JsonObject { ["Id"] = Guid.NewGuid().ToString(), ["Message"] = instruction, ["CreatedAt"] = DateTimeOffset.UtcNow.ToString("o"), ["CreatedBy"] = Http.Caller(context) }));
                    var entry = new TaskEntry { Task = child };
                    Changed(store, entry);
                    entry.Task["SplitOperationId"] = operationId.ToString();
                    store.Tasks[childId] = entry;
                    changed.Add(entry);
                }
                parent.Task["StateBeforeSplit"] = Json.Str(parent.Task, "State");
                parent.Task["SplitOperationId"] = operationId.ToString();
                Json.Set(parent.Task, "State", "Split");
                Changed(store, parent);
                changed.Add(parent);
                context.Response.Headers.ETag = parent.ETag;
            }
            await SyncHub.Push(hub, store, changed.ToArray());
            return Http.Json(new JsonObject { ["OperationId"] = operationId.ToString() }, 202);
        });

        api.MapDelete("/tasks/v1/tasks/{id:guid}/split", async (HttpContext context, Guid id, IHubContext<SyncHub> hub) =>
        {
            var changed = new List<TaskEntry>();
            lock (store.Gate)
            {
                if (!store.Tasks.TryGetValue(id, out var parent) || parent.Deleted) return Http.NotFound("The task");
                if (!Http.MatchesETag(context.Request, parent.ETag)) return Http.Problem(412, "The task has changed since it was read.");
                var operation = Json.Str(parent.Task, "SplitOperationId");
                if (Json.Str(parent.Task, "State") != "Split" || operation == null) return Http.Problem(409, "The task is not split.");
                var parts = store.Tasks.Values.Where(t => !t.Deleted && Json.Str(t.Task, "SplitOperationId") == operation && t != parent).ToList();
                if (parts.Any(p => p.Timestamp > parent.Timestamp)) return Http.Problem(409, "A part of the split has changed since.");
                foreach (var part in parts)
                {
                    part.Deleted = true;
                    Changed(store, part);
                    changed.Add(part);
                }
                Json.Set(parent.Task, "State", Json.Str(parent.Task, "StateBeforeSplit") ?? "Draft");
                parent.Task.Remove("StateBeforeSplit");
                parent.Task.Remove("SplitOperationId");
                Changed(store, parent);
                changed.Add(parent);
                context.Response.Headers.ETag = parent.ETag;
            }
            await SyncHub.Push(hub, store, changed.ToArray());
            return Results.NoContent();
        });

        // Copy: a new task like this one, marked Copied, in the folder named.
        api.MapPost("/tasks/v1/tasks/{id:guid}/copy", async (HttpContext context, Guid id, IHubContext<SyncHub> hub) =>
        {
            if (await Http.Body(context.Request) is not JsonObject body || Json.IdOf(body, "FolderId") is not { } folder) return Http.Problem(400, "FolderId is required.");
            TaskEntry copy;
            lock (store.Gate)
            {
                if (!store.Tasks.TryGetValue(id, out var source) || source.Deleted) return Http.NotFound("The task");
                var task = (JsonObject)source.Task.DeepClone();
                var copyId = Guid.NewGuid();
                Json.Set(task, "Id", copyId.ToString());
                Json.Set(task, "RefId", store.NextRefId().ToString());
                Json.Set(task, "Copied", true);
                Json.Set(task, "FolderId", folder.ToString());
                Json.Set(task, "Created", DateTimeOffset.UtcNow.ToString("o"));
                Json.Set(task, "CreatedBy", Http.Caller(context));
                task.Remove(Json.Key(task, "Lock"));
                copy = new TaskEntry { Task = task };
                Changed(store, copy);
                store.Tasks[copyId] = copy;
            }
            await SyncHub.Push(hub, store, copy);
            context.Response.Headers.Location = $"/tasks/v1/tasks/{Json.Str(copy.Task, "Id")}";
            return Results.StatusCode(201);
        });

        // Merge: the attachments named of this task go to the target tasks; this task is closed as merged (066 PostTaskMergeHandler,
        // whose task the task list then drops).
        api.MapPost("/tasks/v1/tasks/{id:guid}/merge", async (HttpContext context, Guid id, IHubContext<SyncHub> hub) =>
        {
            if (await Http.Body(context.Request) is not JsonObject body) return Http.Problem(400, "A merge request is required.");
            var changed = new List<TaskEntry>();
            TaskEntry merged;
            lock (store.Gate)
            {
                if (!store.Tasks.TryGetValue(id, out merged) || merged.Deleted) return Http.NotFound("The task");
                if (!Http.MatchesETag(context.Request, merged.ETag)) return Http.Problem(412, "The task has changed since it was read.");
                var attachmentIds = (Json.Prop(body, "AttachmentIds") as JsonArray ?? new JsonArray()).Select(a => a?.ToString()).ToHashSet(StringComparer.OrdinalIgnoreCase);
                var targets = new List<TaskEntry>();
                foreach (var t in (Json.Prop(body, "TargetTaskIds") as JsonArray ?? new JsonArray()).Select(Json.GuidOf))
                {
                    if (t == null || t == id || !store.Tasks.TryGetValue(t.Value, out var target) || target.Deleted) return Http.NotFound($"The task {t}");
                    targets.Add(target);
                }
                var attachments = ArrayOf(merged.Task, "Files").OfType<JsonObject>().Where(f => attachmentIds.Contains(Json.Str(f, "Id"))).ToList();
                foreach (var target in targets)
                {
                    var files = ArrayOf(target.Task, "Files");
                    foreach (var f in attachments)
                    {
                        files.Add(f.DeepClone());
                    }
                    Changed(store, target);
                    changed.Add(target);
                }
                Json.Set(merged.Task, "Merged", true);
                Json.Set(merged.Task, "State", "Merged");
                Changed(store, merged);
                changed.Add(merged);
            }
            await SyncHub.Push(hub, store, changed.ToArray());
            return WithETag(context, merged);
        });

        // Forms, work types, workflows, priorities, clients/matters and config: the seed's reference data.
        api.MapGet("/tasks/v1/forms", (Guid? id, Guid? instanceId) =>
        {
            lock (store.Gate)
            {
                var form = store.SeedList("forms").OfType<JsonObject>().FirstOrDefault(f =>
                    (id == null || Json.IdOf(f, "Id") == id) && (instanceId == null || Json.IdOf(f, "InstanceId") == instanceId));
                return form == null ? Http.NotFound("The form") : Http.Json(form);
            }
        });

        // The client filters form templates by formId, authorId and workTypeId (066 FormTemplateSearchPredicateBuilder): the ids of
        // a template's Form, Author and WorkType.
        JsonObject Filterable(JsonObject template)
        {
            var t = (JsonObject)template.DeepClone();
            foreach (var name in new[] { "Form", "Author", "WorkType" }) t[name + "Id"] = Json.IdOf(template, name)?.ToString();
            return t;
        }

        api.MapGet("/tasks/v1/form-templates", (HttpRequest request) =>
        {
            lock (store.Gate)
            {
                return Http.Json(Http.Page(store.Collection("formTemplates").Select(p => Filterable((JsonObject)p.Value)), request));
            }
        });
        api.MapGet("/tasks/v1/form-templates/{id:guid}", (HttpContext context, Guid id) =>
        {
            lock (store.Gate)
            {
                if (store.Collection("formTemplates")[id.ToString()] is not JsonObject t) return Http.NotFound("The form template");
                context.Response.Headers.ETag = Json.Str(t, "ETag");
                return Http.Json(t);
            }
        });
        api.MapPost("/tasks/v1/form-templates", async (HttpContext context) =>
        {
            if (await Http.Body(context.Request) is not JsonObject body) return Http.Problem(400, "A form template is required.");
            lock (store.Gate)
            {
                var id = Guid.NewGuid();
                Json.Set(body, "Id", id.ToString());
                Json.Set(body, "ETag", TaskEntry.NewETag());
                // Whose template it is (FormTemplate.CreatedBy, which the client reads with it).
                Json.Set(body, "CreatedBy", Http.Caller(context));
                store.Collection("formTemplates")[id.ToString()] = body;
                context.Response.Headers.ETag = Json.Str(body, "ETag");
                return Http.Json(body.DeepClone(), 201);
            }
        });
        api.MapPut("/tasks/v1/form-templates/{id:guid}", async (HttpContext context, Guid id) =>
        {
            if (await Http.Body(context.Request) is not JsonObject body) return Http.Problem(400, "A form template is required.");
            lock (store.Gate)
            {
                var templates = store.Collection("formTemplates");
                if (templates[id.ToString()] is not JsonObject current) return Http.NotFound("The form template");
                if (!Http.MatchesETag(context.Request, Json.Str(current, "ETag"))) return Http.Problem(412, "The form template has changed since it was read.");
                Json.Set(body, "Id", id.ToString());
                Json.Set(body, "ETag", TaskEntry.NewETag());
                Json.Set(body, "CreatedBy", Json.Prop(current, "CreatedBy")?.DeepClone());
                templates[id.ToString()] = body;
                context.Response.Headers.ETag = Json.Str(body, "ETag");
                return Http.Json(body.DeepClone());
            }
        });
        api.MapDelete("/tasks/v1/form-templates/{id:guid}", (Guid id) =>
        {
            lock (store.Gate)
            {
                return store.Collection("formTemplates").Remove(id.ToString()) ? Results.NoContent() : Http.NotFound("The form template");
            }
        });

        // Work types: IsFavourite is the caller's (or the query's userid) own choice, kept per user.
        JsonObject Favourites(string userId) => store.Collection("favourites:" + userId);

        IEnumerable<JsonObject> WorkTypes(string userId)
        {
            var favourites = Favourites(userId);
            foreach (var w in store.SeedList("worktypes").OfType<JsonObject>())
            {
                Json.Set(w, "IsFavourite", favourites.ContainsKey(Json.Str(w, "Id") ?? string.Empty));
                yield return w;
            }
        }

        string UserOf(HttpContext context) => context.Request.Query["userid"].ToString() is { Length: > 0 } u ? u : Http.CallerId(context)?.ToString();

        api.MapGet("/tasks/v1/worktypes", (HttpContext c) => { lock (store.Gate) return Http.Json(Http.Page(WorkTypes(UserOf(c)), c.Request)); });
        api.MapGet("/tasks/v1/worktypes/favourites", (HttpContext c) =>
        {
            lock (store.Gate) return Http.Json(Http.Page(WorkTypes(UserOf(c)).Where(w => Json.Prop(w, "IsFavourite")!.GetValue<bool>()), c.Request));
        });
        api.MapGet("/tasks/v1/worktypes/suggested", (HttpContext c) =>
        {
            lock (store.Gate) return Http.Json(Http.Page(WorkTypes(UserOf(c)).Where(w => Json.Prop(w, "Disabled")?.GetValue<bool>() != true), c.Request));
        });
        api.MapGet("/tasks/v1/worktypes/recent", (HttpContext c) =>
        {
            lock (store.Gate)
            {
                // The work types of the user's tasks, most recently changed first.
                var user = UserOf(c);
                var recent = store.Tasks.Values.Where(t => !t.Deleted && new[] { "Author", "CreatedBy" }.Any(f => string.Equals(Json.IdOf(t.Task, f)?.ToString(), user, StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(t => t.Timestamp).Select(t => Json.IdOf(t.Task, "WorkType")).Where(g => g != null).Distinct().ToList();
                var all = WorkTypes(user).ToList();
                return Http.Json(Http.Page(recent.Select(g => all.FirstOrDefault(w => Json.IdOf(w, "Id") == g)).Where(w => w != null), c.Request));
            }
        });
        api.MapGet("/tasks/v1/worktypes/{id:guid}", (HttpContext c, Guid id) =>
        {
            lock (store.Gate)
            {
                var w = WorkTypes(UserOf(c)).FirstOrDefault(x => Json.IdOf(x, "Id") == id);
                return w == null ? Http.NotFound("The work type") : Http.Json(w);
            }
        });
        api.MapPut("/tasks/v1/worktypes/{id:guid}/favourite", (HttpContext c, Guid id) =>
        {
            lock (store.Gate)
            {
                if (Seeded(store, "worktypes", id) == null) return Http.NotFound("The work type");
                Favourites(UserOf(c))[id.ToString()] = true;
                return Results.NoContent();
            }
        });
        api.MapDelete("/tasks/v1/worktypes/{id:guid}/favourite", (HttpContext c, Guid id) =>
        {
            lock (store.Gate) return Favourites(UserOf(c)).Remove(id.ToString()) ? Results.NoContent() : Http.NotFound("The favourite");
        });

        void MapSeedList(string route, string list, string what)
        {
            api.MapGet(route, (HttpRequest r) => { lock (store.Gate) return Http.Json(Http.Page(store.SeedList(list).OfType<JsonObject>(), r)); });
            api.MapGet(route + "/{id:guid}", (Guid id) => { lock (store.Gate) return Seeded(store, list, id) is { } o ? Http.Json(o) : Http.NotFound(what); });
        }

        MapSeedList("/tasks/v1/workflows", "workflows", "The workflow");
        MapSeedList("/tasks/v1/priorities", "priorities", "The priority");

        JsonObject Client(string id) => store.SeedList("clients").OfType<JsonObject>().FirstOrDefault(c => string.Equals(Json.Str(c, "Id"), id, StringComparison.OrdinalIgnoreCase));
        api.MapGet("/tasks/v1/clients", (HttpRequest r) =>
        {
            lock (store.Gate)
            {
                var clients = store.SeedList("clients").OfType<JsonObject>().ToList();
                clients.ForEach(c => c.Remove(Json.Key(c, "Matters")));
                return Http.Json(Http.Page(clients, r));
            }
        });
        api.MapGet("/tasks/v1/clients/{id}", (string id) =>
        {
            lock (store.Gate)
            {
                if (Client(id) is not { } c) return Http.NotFound("The client");
                c.Remove(Json.Key(c, "Matters"));
                return Http.Json(c);
            }
        });
        api.MapGet("/tasks/v1/clients/{clientId}/matters", (string clientId, HttpRequest r) =>
        {
            lock (store.Gate)
            {
                return Client(clientId) is { } c ? Http.Json(Http.Page((Json.Prop(c, "Matters") as JsonArray ?? new JsonArray()).OfType<JsonObject>(), r)) : Http.NotFound("The client");
            }
        });
        api.MapGet("/tasks/v1/clients/{clientId}/matters/{matterId}", (string clientId, string matterId) =>
        {
            lock (store.Gate)
            {
                var matter = (Json.Prop(Client(clientId), "Matters") as JsonArray)?.OfType<JsonObject>()
                    .FirstOrDefault(m => string.Equals(Json.Str(m, "Id"), matterId, StringComparison.OrdinalIgnoreCase));
                return matter == null ? Http.NotFound("The matter") : Http.Json(matter);
            }
        });

        api.MapGet("/tasks/v1/config/email-inboxes", (HttpRequest r) => { lock (store.Gate) return Http.Json(Http.Page(store.SeedList("emailInboxes").OfType<JsonObject>(), r)); });
        api.MapGet("/tasks/v1/config/integrations", (HttpRequest r) => { lock (store.Gate) return Http.Json(Http.Page(store.SeedList("integrations").OfType<JsonObject>(), r)); });
        api.MapGet("/tasks/v1/config/audio-settings", () => { lock (store.Gate) return store.SeedObject("audioSettings") is { } a ? Http.Json(a) : Http.NotFound("The audio settings"); });

        // Healthcare: who last actioned a task for an encounter, kept per task.
        api.MapPost("/healthcare/v1/tasks/last-actioned-by", async (HttpRequest request) =>
        {
            if (await Http.Body(request) is not JsonObject body || Json.IdOf(body, "TaskId") is not { } taskId) return Http.Problem(400, "TaskId is required.");
            lock (store.Gate) store.Collection("lastActionedBy")[taskId.ToString()] = body;
            return Results.NoContent();
        });
        api.MapDelete("/healthcare/v1/tasks/last-actioned-by", async (HttpRequest request) =>
        {
            if (await Http.Body(request) is not JsonObject body || Json.IdOf(body, "TaskId") is not { } taskId) return Http.Problem(400, "TaskId is required.");
            lock (store.Gate) return store.Collection("lastActionedBy").Remove(taskId.ToString()) ? Results.NoContent() : Http.NotFound("The entry");
        });
        api.MapPost("/healthcare/v1/tasks/last-actioned-by/split", async (HttpRequest request) =>
        {
            // A split task's part takes the entry given for it.
            if (await Http.Body(request) is not JsonObject body || Json.IdOf(body, "TaskId") is not { } taskId) return Http.Problem(400, "TaskId is required.");
            lock (store.Gate) store.Collection("lastActionedBy")[taskId.ToString()] = body;
            return Results.NoContent();
        });
        api.MapGet("/healthcare/v1/fhir/data-mappings", () => { lock (store.Gate) return Http.Json(store.SeedObject("fhirDataMappings") ?? new JsonObject()); });
    }
}
