// Stand-in for the TalraLio sync service: the SignalR hub (MessagePack protocol, part 015's contracts) that the client
// API's SyncServiceClient opens: StartSession, StartSync, and "OnMessage" pushes of task changes; plus the REST
// ExtendSession (ISyncServiceV1). The data it sends is the tasks the client stored through the REST API.
using System.Text.Json.Nodes;
using MessagePack;
using MessagePack.Resolvers;
using Microsoft.AspNetCore.SignalR;
using TalraLio.Api.Sync.Contracts.Sync;
using SyncTask = TalraLio.Api.Sync.Contracts.Sync.TaskResponse;

namespace TalraLio.Server;

public sealed class SyncHub : Hub
{
    public const string Path = "/sync/v1/hub";
    /// <summary>The client's Local folder (PelriRo.Folders.Local): it files a task linked there under the Local folder of the task's state.</summary>
    public static readonly Guid LocalFolder = new("f84cf6f4-4354-4d8e-adeb-7f308879908a");
    public static readonly TimeSpan SessionLifetime = TimeSpan.FromMinutes(5);

    private readonly Store _store;

    public SyncHub(Store store) => _store = store;

    /// <summary>The resolvers of the client's SyncServiceClient, in the same order (Guid, DateTime, decimal native).</summary>
    public static IFormatterResolver Resolver { get; } = CompositeResolver.Create(
        NativeGuidResolver.Instance,
        NativeDateTimeResolver.Instance,
        NativeDecimalResolver.Instance,
        BuiltinResolver.Instance,
        AttributeFormatterResolver.Instance,
        StandardResolverAllowPrivate.Instance,
        PrimitiveObjectResolver.Instance,
        DynamicContractlessObjectResolverAllowPrivate.Instance);

    public override Task OnConnectedAsync()
    {
        // The sync hub serves signed-in users only (the middleware has read the bearer token).
        if (Context.User?.Identity?.IsAuthenticated != true)
        {
            Context.Abort();
        }
        return base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception exception)
    {
        lock (_store.Gate)
        {
            _store.Sessions.Remove(Context.ConnectionId);
            _store.Pushes.Remove(Context.ConnectionId);
        }
        return base.OnDisconnectedAsync(exception);
    }

    public SessionResponse StartSession()
    {
        lock (_store.Gate)
        {
            _store.Sessions[Context.ConnectionId] = DateTimeOffset.UtcNow.Add(SessionLifetime);
            _store.Pushes[Context.ConnectionId] = (Guid.TryParse(Context.User?.FindFirst("sub")?.Value, out var user) ? user : Guid.Empty, 0);
        }
        return new SessionResponse { ConnectionId = Context.ConnectionId };
    }

    public ReSyncResponse StartSync(ClientVersion version, long timestamp, DateTimeOffset? lastFullRefresh, DateTimeOffset lastReSync, int locale, bool localeChanged)
    {
        lock (_store.Gate)
        {
            if (!_store.Sessions.TryGetValue(Context.ConnectionId, out var expires) || expires < DateTimeOffset.UtcNow)
            {
                return new ReSyncResponse { Message = new ReSyncError { ErrorCode = 1, ErrorMessage = "No session: call StartSession first." } };
            }
            if (version == null)
            {
                return new ReSyncResponse { Message = new ReSyncError { ErrorCode = 2, ErrorMessage = "The client version is required." } };
            }

            // A client with nothing (timestamp 0) or whose locale changed gets everything again.
            var full = timestamp <= 0 || localeChanged;
            var data = new SyncData();
            var user = Guid.TryParse(Context.User?.FindFirst("sub")?.Value, out var sub) ? sub : Guid.Empty;
            var entries = _store.Tasks.Values.Where(t => full ? !t.Deleted : t.Timestamp > timestamp).OrderBy(t => t.Timestamp).ToList();
            foreach (var entry in entries)
            {
                data.Tasks.Add(ToSync(entry));
            }
            data.FolderObjects.AddRange(FolderObjects(_store, entries, user));
            if (full || lastFullRefresh == null)
            {
                // A folder that names its user (a typist's folders of an author's tasks) is that user's only.
                foreach (var f in _store.SeedList("folders").OfType<JsonObject>().Where(f => Json.Prop(f, "User") == null || Json.GuidOf(Json.Prop(f, "User")) == user))
                {
                    data.Folders.Add(new FolderResponse
                    {
                        Guid = Json.GuidOf(Json.Prop(f, "Id")) ?? Guid.Empty,
                        Parent = Json.GuidOf(Json.Prop(f, "Parent")) ?? Guid.Empty,
                        Name = Json.Str(f, "Name"),
                        Type = (int)(Json.Prop(f, "Type")?.GetValue<int>() ?? 0),
                        Visible = true,
                        FolderOrder = (int)(Json.Prop(f, "Order")?.GetValue<int>() ?? 0),
                    });
                }
                foreach (var p in _store.SeedList("priorities").OfType<JsonObject>())
                {
                    // The name (under the priority's id) and the description travel as texts of the client's locale.
                    var id = Json.GuidOf(Json.Prop(p, "Id")) ?? Guid.Empty;
                    var description = new LanguagesTextResponse { Guid = Json.NameGuid(Json.Str(p, "Description")), Locale = locale, Text = Json.Str(p, "Description") };
                    data.LanguagesText.Add(new LanguagesTextResponse { Guid = id, Locale = locale, Text = Json.Str(p, "Name") });
                    data.LanguagesText.Add(description);
                    data.Priorities.Add(new PriorityResponse
                    {
                        Id = id,
                        DescriptionId = description.Guid,
                        SortOrder = (int)(Json.Prop(p, "Order")?.GetValue<int>() ?? 0),
                        IsDefault = Json.Prop(p, "IsDefault")?.GetValue<bool>() ?? false,
                        EscalateType = 0,
                    });
                }
                foreach (var c in _store.SeedList("columns").OfType<JsonObject>())
                {
                    // The column's name (under the column's id) and its description (the name again) travel as texts of
                    // the client's locale: the client reads a column with both.
                    var id = Json.GuidOf(Json.Prop(c, "Id")) ?? Guid.Empty;
                    var description = new LanguagesTextResponse { Guid = Json.NameGuid(Json.Str(c, "Name")), Locale = locale, Text = Json.Str(c, "Name") };
                    data.LanguagesText.Add(new LanguagesTextResponse { Guid = id, Locale = locale, Text = Json.Str(c, "Name") });
                    data.LanguagesText.Add(description);
                    foreach (var folderType in (Json.Prop(c, "FolderTypes") as JsonArray ?? new JsonArray()).Select(t => t.GetValue<int>()))
                    {
                        data.ProductColumns.Add(new ProductColumnResponse
                        {
                            FolderType = folderType,
                            Guid = id,
                            Id = Json.Str(c, "Name"),
                            SourceId = Json.Str(c, "SourceId"),
                            DefaultColumn = true,
                            DefaultWidth = (int)(Json.Prop(c, "Width")?.GetValue<int>() ?? 100),
                            ColumnType = (int)(Json.Prop(c, "ColumnType")?.GetValue<int>() ?? 1),
                            MinWidth = 40,
                            Visible = true,
                            ColumnOrder = (short)(Json.Prop(c, "Order")?.GetValue<int>() ?? 0),
                            Description = description.Guid,
                        });
                    }
                }
                // The signed-in user's rights only: the client drops the rights of other users.
                foreach (var r in _store.SeedList("userRights").OfType<JsonObject>().Where(r => Json.GuidOf(Json.Prop(r, "User")) == user))
                {
                    foreach (var right in (Json.Prop(r, "Rights") as JsonArray ?? new JsonArray()).Select(Json.GuidOf).OfType<Guid>())
                    {
                        data.UserRights.Add(new UserRightsResponse { UserId = user, RightId = right });
                    }
                }
            }
            return new ReSyncResponse
            {
                Message = new ReSyncMessage
                {
                    Header = new ReSyncHeader
                    {
                        UserGuid = user,
                        MaxTimestamp = _store.CurrentTimestamp,
                        SyncTime = DateTimeOffset.UtcNow,
                        IsFullRefresh = full,
                    },
                    Data = data,
                }
            };
        }
    }

    /// <summary>
    /// The links that put the user's own tasks (authored or created by them) in their Local folder; the client
    /// files each under the Local folder of the task's state (Drafts, Work in progress, Outbox, Completed, Deleted).
    /// A folder of the user's that names an author (a typist's folder of the author's tasks) gets that author's
    /// tasks sent on past their workflow's initial step (sent for typing), and the others' links deleted.
    /// </summary>
    public static IEnumerable<FolderObjectResponse> FolderObjects(Store store, IEnumerable<TaskEntry> entries, Guid user)
    {
        var sentOn = store.SeedList("workflows").OfType<JsonObject>().SelectMany(w => (Json.Prop(w, "Steps") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            .Where(s => Json.Prop(s, "IsInitialStep")?.GetValue<bool>() != true).Select(s => Json.IdOf(s, "Id")).ToHashSet();
        var folders = store.SeedList("folders").OfType<JsonObject>().Where(f => Json.GuidOf(Json.Prop(f, "User")) == user && Json.Prop(f, "Author") != null).ToList();
        foreach (var e in entries.Where(e => !e.Deleted))
        {
            var id = Json.GuidOf(Json.Prop(e.Task, "Id")) ?? Guid.Empty;
            var author = Json.IdOf(e.Task, "Author");
            if (author == user || Json.IdOf(e.Task, "CreatedBy") == user)
            {
                yield return new FolderObjectResponse(id, LocalFolder, false);
            }
            // One no longer past that step (returned to its author) leaves those folders: the link comes deleted.
            var linked = Json.Str(e.Task, "State") is not ("Draft" or "Deleted") && sentOn.Contains(Json.IdOf(Json.Prop(e.Task, "Workflow") as JsonObject, "CurrentStep"));
            foreach (var f in folders.Where(f => Json.GuidOf(Json.Prop(f, "Author")) == author))
            {
                yield return new FolderObjectResponse(id, Json.GuidOf(Json.Prop(f, "Id")) ?? Guid.Empty, !linked);
            }
        }
    }

    /// <summary>
    /// The custom attribute names under which the client keeps the data fields that it writes under well-known names
    /// (018 DataFieldMapper); any other data field is a custom attribute of its own name.
    /// </summary>
    private static readonly Dictionary<string, string> AttributeNames = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Profiling.Client"] = "profiling_parentname", ["Profiling.Matter"] = "profiling_childname",
        ["Profiling.ClientId"] = "profiling_parent_id", ["Profiling.MatterId"] = "profiling_child_id",
        ["Profiling.WorkType"] = "profiling_documenttype", ["Profiling.Location"] = "profiling_location",
        ["Profiling.DateTime"] = "profiling_datetime", ["Profiling.OleDatetime"] = "profiling_ole_datetime",
        ["Profiling.WorkflowGuid"] = "profiling_workflow_guid",
        ["Profiling.PriorityGuid"] = "profiling_priority_guid",
        ["Profiling.AppointmentId"] = "profiling_appointmentid",
        ["Profiling.SessionName"] = "profiling_talralio_session_name",
        ["Profiling.SessionDate"] = "profiling_talralio_session_date",
        ["Profiling.AppointmentTime"] = "profiling_appointment_time",
        ["Profiling.CdsOpaId"] = "profiling_cds_opa_id", ["Profiling.Notes"] = "profiling_notes",
        ["Profiling.StartDate"] = "profiling_startdate", ["iManage.DocumentFolder"] = "sdk_imanagedocumentfolder",
        ["iManage.Author"] = "sdk_imanageauthor", ["iManage.AuthorFullName"] = "sdk_imanageauthorfullname",
        ["iManage.DocumentTypeName"] = "sdk_imanagedocumenttypename",
        ["iManage.DatabaseName"] = "sdk_imanagedatabasename", ["iManage.WorkspaceId"] = "sdk_imanageworkspaceid",
        ["iManage.DocumentFolderId"] = "sdk_imanagedocumentfolderid"
    };

    /// <summary>A stored task (REST TaskResponse JSON) as the sync contract carries it.</summary>
    public static ITaskResponse ToSync(TaskEntry entry)
    {
        var t = entry.Task;
        var id = Json.GuidOf(Json.Prop(t, "Id")) ?? Guid.Empty;
        if (entry.Deleted)
        {
            return new DeletedTaskResponse(id);
        }
        var author = Json.Prop(t, "Author") as JsonObject;
        var lockRef = Json.Prop(t, "Lock") as JsonObject;
        var lockedBy = Json.Prop(lockRef, "LockedBy") as JsonObject;
        var locked = Json.Prop(lockRef, "Locked")?.GetValue<bool>() == true;
        // What the server set itself (the title, the workflow), as the client's REST read has it from AutoAssignedProperties.
        var auto = Json.Prop(t, "AutoAssignedProperties") as JsonObject;
        var attributes = new Dictionary<string, string>();
        if (Json.Prop(t, "DataFields") is JsonArray fields)
        {
            foreach (var f in fields.OfType<JsonObject>())
            {
                var name = Json.Str(f, "FieldName");
                if (name != null) attributes[AttributeNames.GetValueOrDefault(name, name)] = Json.Str(f, "FieldValue");
            }
        }
        // The form instance is a custom attribute of the client's, as its REST read (018 TaskResponseMapper) adds it.
        if (Json.IdOf(t, "FormInstance") is { } form) attributes["BHFormInstanceId"] = form.ToString();
        return new SyncTask
        {
            TaskGuid = id,
            Title = Json.Str(t, "Title"),
            ProfilingDocumentType = Json.IdOf(t, "WorkType")?.ToString(),
            CustomAttributes = attributes,
            Author = Json.IdOf(t, "Author") ?? Guid.Empty,
            AuthorName = Json.Str(author, "Name"),
            StateGuid = StateId(Json.Str(t, "State"), locked, Json.IdOf(Json.Prop(t, "Workflow") as JsonObject, "CurrentStep")),
            WorkflowGuid = Json.IdOf(t, "Workflow"),
            WorkflowStepGuid = Json.IdOf(Json.Prop(t, "Workflow") as JsonObject, "CurrentStep"),
            PriorityGuid = Json.IdOf(t, "Priority") ?? Guid.Empty,
            LockUser = locked ? Json.Str(lockedBy, "Name") : null,
            LockUserGuid = locked ? Json.IdOf(lockRef, "LockedBy") : null,
            CompletionDate = DateTimeOffset.TryParse(Json.Str(t, "Completed"), out var completed) ? completed.UtcDateTime : null,
            RequiredBy = DateTimeOffset.TryParse(Json.Str(t, "RequiredBy"), out var requiredBy) ? requiredBy.UtcDateTime : null,
            CompanyGuid = Json.GuidOf(Json.Prop(t, "CompanyId")) ?? Guid.Empty,
            Confidential = Json.Prop(t, "Confidential")?.GetValue<bool>() ?? false,
            TaskType = TaskTypeId(Json.Str(t, "Type")),
            CreatedBy = Json.IdOf(t, "CreatedBy") ?? Guid.Empty,
            HasComments = (Json.Prop(t, "Comments") as JsonArray)?.Count ?? 0,
            SubmittedBy = Json.IdOf(t, "SubmittedBy"),
            SubmittedByName = Json.Str(Json.Prop(t, "SubmittedBy") as JsonObject, "Name"),
            AutoGeneratedTitle = Json.Prop(auto, "Title")?.GetValue<bool>() == true,
            WorkflowSetByUser = Json.Prop(auto, "Workflow")?.GetValue<bool>() == false,
            ReferenceId = int.TryParse(Json.Str(t, "RefId"), out var refId) ? refId : 0,
            ClientCreationDate = DateTimeOffset.TryParse(Json.Str(t, "Created"), out var created) ? created : DateTimeOffset.MinValue,
            ClientSentDate = DateTimeOffset.TryParse(Json.Str(t, "Sent"), out var sent) ? sent : null,
            ETag = entry.ETag,
            Open = locked,
            AuxFileTimestamp = AuxFileTimestamp(t),
            LengthLong = Tenths(Json.Prop(t, "VoiceFile") as JsonObject, "Length"),
            PositionLong = Tenths(Json.Prop(t, "VoiceFile") as JsonObject, "Position"),
            UseForCorrections = Json.Prop(Json.Prop(t, "Transcription") as JsonObject, "UseForTraining")?.GetValue<bool>() == true,
            EffortEstimate = TimeSpan.TryParse(Json.Str(t, "EffortEstimate"), System.Globalization.CultureInfo.InvariantCulture, out var effort) ? (int)effort.TotalMinutes : null,
            // A task with files or links carries the attachment icon (034 WellKnownGuids.TaskAttachmentIcon).
            AttachedDocIcon = (Json.Prop(t, "Files") as JsonArray)?.Count > 0 || (Json.Prop(t, "Links") as JsonArray)?.Count > 0 ? "b9e48073-5f74-41b0-a526-919b4c4598b7" : null,
        };
    }

    /// <summary>The voice file's length or position (a time span) in tenths of a second, as the client keeps them.</summary>
    private static int Tenths(JsonObject voiceFile, string name) =>
        TimeSpan.TryParse(Json.Str(voiceFile, name), System.Globalization.CultureInfo.InvariantCulture, out var span) ? (int)Math.Round(span.TotalMilliseconds / 100) : 0;

    /// <summary>As the client's REST task mapper has it: the newest timestamp of the task's files, links and transcript files.</summary>
    private static long AuxFileTimestamp(JsonObject t)
    {
        var transcription = Json.Prop(t, "Transcription") as JsonObject;
        return new[] { Json.Prop(t, "Files"), Json.Prop(t, "Links") }.OfType<JsonArray>().SelectMany(a => a.OfType<JsonObject>())
            .Append(Json.Prop(transcription, "TextFile") as JsonObject).Append(Json.Prop(transcription, "IndexFile") as JsonObject)
            .Select(f => long.TryParse(Json.Str(f, "Timestamp"), out var stamp) ? stamp : 0).DefaultIfEmpty(0).Max();
    }

    /// <summary>The client's task type (NetCommon TaskType) of a REST task type: a basic task is a voice (dictation) task.</summary>
    private static int TaskTypeId(string type) => type switch { "Listening" => 5, "FormTask" => 7, _ => 1 };

    /// <summary>
    /// The client's id of a REST task state (its dictation states, as its REST task mapper reads them); a task on a
    /// workflow step is in that step.
    /// </summary>
    private static Guid StateId(string state, bool locked, Guid? step) => state switch
    {
        "Draft" => new("2a64c393-fdbb-4f69-aea0-22d28970ae52"),
        "Held" => locked ? new("1a9e7c6a-1b90-446c-9259-6bd6d7c08925") : new("d2de4f09-128c-4317-a2fb-0b19fdad8da3"),
        "Complete" => new("ac3d306b-4b28-4e14-8a8c-4113d94adcd5"),
        "AwaitingSplit" => new("9f5de407-24a2-418a-b24f-eacfd4dcf137"),
        "Split" => new("6bcf01b7-aeff-469c-b4d1-677b01767486"),
        "FailedSplit" => new("f074adaf-a660-4de2-ad1e-e3f714639a57"),
        "Merged" => new("74c01143-ee13-4bc4-8916-3aca2ba4240a"),
        "Archived" => new("94b11655-1230-49c9-97b2-79c0307d3b6d"),
        "Deleted" => new("8f2db7ec-6b9b-4d54-86bc-23140ae55808"),
        _ => step ?? Json.NameGuid(state),
    };

    /// <summary>Pushes changed tasks to every open session, numbered in the order of that session's messages.</summary>
    public static Task Push(IHubContext<SyncHub> hub, Store store, params TaskEntry[] entries)
    {
        var sends = new List<Task>();
        lock (store.Gate)
        {
            var tasks = entries.Select(ToSync).ToList();
            foreach (var (connection, push) in store.Pushes.ToList())
            {
                store.Pushes[connection] = (push.User, push.NextId + 1);
                var data = new SyncData { Tasks = tasks, FolderObjects = FolderObjects(store, entries, push.User).ToList() };
                var message = new SyncMessage
                {
                    Id = push.NextId,
                    Header = new SyncHeader { UserGuid = push.User, MaxTimestamp = store.CurrentTimestamp, SyncTime = DateTimeOffset.UtcNow },
                    Data = data,
                };
                sends.Add(hub.Clients.Client(connection).SendAsync("OnMessage", message));
            }
        }
        return Task.WhenAll(sends);
    }
}
