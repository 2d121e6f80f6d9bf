/*
 * Registers, in a static constructor, one hand-written conversion function per source and target
 * pair with the project's Mapper. The maps cover report graphs, tasks with their files, comments,
 * deadlines and custom attributes, forms and form templates, workflows with steps and states,
 * inbox mappings and site data. Data moves between three shapes: stored records under Data.Model,
 * view objects under Model, and objects exchanged with the services. Several maps pass nested
 * items to other registered maps through the Map extension, while service report graphs and
 * deadlines go through private helpers that build the child lists directly. Task times are a
 * wall-clock DateTime plus an offset in minutes on the stored side and a DateTimeOffset on the
 * service side, and ConvertToDateTimeOffset joins the two. Initialise has no body and lets a
 * caller choose when registration happens.
 */
using System;
using AutoMapper;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Files;
using DeadlineInformation = TalraLio.Services.Common.Model.Deadline.DeadlineInformation;
using TaskFile = TalraLio.Client.API.Data.Model.TaskFile;
using ModelTaskFile = TalraLio.Client.API.Model.TaskFile;
using Workflow = TalraLio.Client.API.Data.Model.Workflow;
using WorkflowStep = TalraLio.Client.API.Data.Model.WorkflowStep;
using WorkflowState = TalraLio.Client.API.Data.Model.WorkflowStepState;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Constants;
using TalraLio.Rest.Client.Org.Models;
using TalraLio.Client.API.Mapping;
using FormTemplate = TalraLio.Client.API.Data.Model.FormTemplate;
using ServiceFormTemplate = TalraLio.Services.Common.Model.FormTemplate;
using EmailInboxMapping = TalraLio.Services.Common.Model.EmailInboxMapping;
using CustomAttribute = TalraLio.Services.Common.Model.CustomAttribute;
using LanguageText = TalraLio.Client.API.Data.Model.LanguageText;
using TaskCommentType = TalraLio.Client.API.Model.TaskCommentType;
using AuxiliaryFileType = TalraLio.Core.AuxiliaryFileType;

namespace TalraLio.Client.API.Configuration
{
    using Mapper = TalraLio.Client.API.Mapping.Mapper;
    /// <summary>
    /// Holds every conversion between stored records, local view objects and remote service
    /// objects. All maps are registered once, in the static constructor, when the class is first
    /// touched.
    /// </summary>
    public static class DataMapperManager
    {
        /// <summary>
        /// Every CreateMap call here takes a hand-written conversion function, so no property is
        /// matched by name. A property added to a source or target type stays at its default until
        /// it is assigned in the matching map below.
        /// </summary>
        static DataMapperManager()
        {
            // Maps only the header fields of a report. Views are not copied by this map.
            Mapper.CreateMap<Data.Model.ReportGraph, Model.ReportGraph>(reportGraph =>
                                                {
                                                    // Each call builds a new object with only Name, Id
                                                    // and GraphType set. To show graphs, a caller has to
                                                    // map each stored view with the GraphView map below.
                                                    // That map leaves GraphItems out as well, so the
                                                    // items need a third pass through the GraphItem map.
                                                    var result = new Model.ReportGraph();
                                                    result.Name = reportGraph.Name;
                                                    result.Id = reportGraph.Id;
                                                    result.GraphType = reportGraph.GraphType;
                                                    return result;
                                                });

            // Copies the five scalar fields. The stored view's ReportId, its ReportGraph back
            // reference and its GraphItems, which ConvertGraphViews fills on the stored side, are
            // not read here, so mapping a view does not walk the report-to-view cycle.
            Mapper.CreateMap<Data.Model.GraphView, Model.GraphView>(graphView =>
                                                {
                                                    var result = new Model.GraphView();
                                                    result.Name = graphView.Name;
                                                    result.Id = graphView.Id;
                                                    result.Order = graphView.Order;
                                                    result.ContentType = graphView.ContentType;
                                                    result.Total = graphView.Total;
                                                    return result;
                                                });

            Mapper.CreateMap<Data.Model.GraphItem, Model.GraphItem>(graphItem =>
                                                {
                                                    // The stored item's own Id is not read anywhere in
                                                    // this map. A record with Id K and GroupId G comes
                                                    // out as a view with Id G, and K does not appear on
                                                    // the view.
                                                    var result = new Model.GraphItem();
                                                    result.Name = graphItem.Name;
                                                    // The stored GroupId becomes the view's Id. The
                                                    // reverse map below writes it back to GroupId, so
                                                    // the two maps round-trip.
                                                    result.Id = graphItem.GroupId;
                                                    result.SortOrder = graphItem.SortOrder;
                                                    result.GraphItemType = graphItem.GraphItemType;

                                                    // SettingsGraphItem and KeyValues stay null on the
                                                    // result when they are null on the source, and the
                                                    // same holds in the reverse map.
                                                    if (graphItem.SettingsGraphItem != null)
                                                    {
                                                        // Calls the private helper directly instead of a
                                                        // registered map. The helper copies GroupId, Id,
                                                        // Name and SortOrder unchanged, the same four fields
                                                        // as the Data.Model.SettingsGraphItem map registered
                                                        // further down.
                                                        result.SettingsGraphItem = ConvertSettingsGraphItem(graphItem.SettingsGraphItem);
                                                    }

                                                    if (graphItem.KeyValues != null)
                                                    {
                                                        // Each stored key value goes through the
                                                        // stored-to-view GraphKeyValue map defined further
                                                        // down in this constructor, which copies KeyId,
                                                        // KeyName, Type and Value. ToList builds a new list,
                                                        // so adding to or removing from the view's list
                                                        // leaves the stored collection as it was.
                                                        result.KeyValues =
                                                            graphItem.KeyValues.Select(x => x.Map<Data.Model.GraphKeyValue, Model.GraphKeyValue>())
                                                             .ToList();
                                                    }
                                                    return result;
                                                });

            Mapper.CreateMap<Model.GraphItem, Data.Model.GraphItem>(graphItem =>
                {
                    // The record is new, so its own Id keeps the default for its type; the view
                    // carries no separate value for it. With the forward map above, a view Id G
                    // becomes GroupId G here and maps back to view Id G.
                    var result = new Data.Model.GraphItem();
                    result.Name = graphItem.Name;
                    result.GroupId = graphItem.Id;
                    result.SortOrder = graphItem.SortOrder;
                    result.GraphItemType = graphItem.GraphItemType;

                    if (graphItem.SettingsGraphItem != null)
                    {
                        // Uses the helper that does the same copy as the Model.SettingsGraphItem
                        // to Data.Model.SettingsGraphItem map: Id, GroupId, Name and SortOrder.
                        result.SettingsGraphItem = ConvertDataSettingsGraphItem(graphItem.SettingsGraphItem);
                    }

                    if (graphItem.KeyValues != null)
                    {
                        // Reverse of the key-value step in the forward map. Each entry goes
                        // through the view-to-stored GraphKeyValue map below, Type included, into
                        // a new list.
                        result.KeyValues =
                            graphItem.KeyValues.Select(x => x.Map<Model.GraphKeyValue, Data.Model.GraphKeyValue>())
                             .ToList();
                    }
                    return result;
                });

                        Mapper.CreateMap<Data.Model.GraphKeyValue, Model.GraphKeyValue>(graphKeyValue =>
                                                {
                                                    // All four fields are copied, Type included, so a
                                                    // key value keeps its Type on a trip from stored
                                                    // record to view and back. Key values that arrive
                                                    // from the service take a different path, through
                                                    // ConvertKeyValues.
                                                    var result = new Model.GraphKeyValue();
                                                    result.KeyId = graphKeyValue.KeyId;
                                                    result.KeyName = graphKeyValue.KeyName;
                                                    result.Type = graphKeyValue.Type;
                                                    result.Value = graphKeyValue.Value;
                                                    return result;
                                                });

                        Mapper.CreateMap<Model.GraphKeyValue, Data.Model.GraphKeyValue>(graphKeyValue =>
                                                {
                                                    // Mirror of the map above. A key value edited in the
                                                    // view is written into a new stored object with the
                                                    // same KeyId, KeyName, Type and Value.
                                                    var result = new Data.Model.GraphKeyValue();
                                                    result.KeyId = graphKeyValue.KeyId;
                                                    result.KeyName = graphKeyValue.KeyName;
                                                    result.Type = graphKeyValue.Type;
                                                    result.Value = graphKeyValue.Value;
                                                    return result;
                                                });

            Mapper.CreateMap<TalraLio.Services.Common.Model.ReportGraph, Data.Model.ReportGraph>(remoteReportGraph =>
                                                {
                                                    var result = new Data.Model.ReportGraph();
                                                    result.Id = remoteReportGraph.Id;
                                                    result.Name = remoteReportGraph.Name;
                                                    result.GraphType = remoteReportGraph.GraphType;
                                                    // Passing result itself makes each new view hold a
                                                    // reference to this report while the report holds
                                                    // the views, so the returned object graph refers
                                                    // back to itself. The whole tree below the report,
                                                    // with views, items and key values, is built in this
                                                    // one call.
                                                    result.Views = ConvertGraphViews(remoteReportGraph.Views, result);
                                                    return result;
                                                });

            // Builds settings from a full graph item. Both its Id and its GroupId are carried
            // over.
            Mapper.CreateMap<Data.Model.GraphItem, Model.SettingsGraphItem>(graphItem =>
                    {
                        // Compare with the GraphItem view map above, where Id receives GroupId;
                        // here Id stays the stored Id. For one record with Id K and GroupId G, the
                        // GraphItem view shows Id G, while this settings object shows Id K and
                        // GroupId G.
                        var result = new Model.SettingsGraphItem
                                       {
                                           GroupId = graphItem.GroupId,
                                           Id = graphItem.Id,
                                           Name = graphItem.Name,
                                           SortOrder = graphItem.SortOrder
                                       };
                        return result;
                    });

            Mapper.CreateMap<Model.SettingsGraphItem, Data.Model.SettingsGraphItem>(graphItem =>
                {
                    // A straight copy of four fields into a new stored settings object.
                    // ConvertDataSettingsGraphItem does the same copy and the GraphItem reverse
                    // map calls it instead of this registered map, so a change to one copy needs
                    // the same edit in the other.
                    var result = new Data.Model.SettingsGraphItem
                    {
                        Id = graphItem.Id,
                        GroupId = graphItem.GroupId,
                        Name = graphItem.Name,
                        SortOrder = graphItem.SortOrder
                    };
                    return result;
                });
            

            Mapper.CreateMap<Data.Model.SettingsGraphItem, Model.SettingsGraphItem>(graphItem =>
            {
                // The stored-to-view twin of the map above, duplicated by
                // ConvertSettingsGraphItem. Id and GroupId stay separate values in both
                // directions.
                var result = new Model.SettingsGraphItem
                {
                    GroupId = graphItem.GroupId,
                    Id = graphItem.Id,
                    Name = graphItem.Name,
                    SortOrder = graphItem.SortOrder
                };
                return result;
            });

            // The aux data Id is not copied. The service object identifies the file through the
            // owning FileData instead.
            Mapper.CreateMap<Data.Model.AuxFileData, TalraLio.Services.Common.Model.AuxFileData>((entity, objects) =>
                                     {
                                         // These eight fields go across unchanged, CreatedAt and
                                         // ClientCreatedAt included, so aux data times get none of
                                         // the offset handling applied to a task's Created time.
                                         // The FileData map below reaches this map through the Map
                                         // extension.
                                         var result = new TalraLio.Services.Common.Model.AuxFileData
                                                          {
                                                              Description = entity.Description,
                                                              Imported = entity.Imported,
                                                              Name = entity.Name,
                                                              Printed = entity.Printed,
                                                              Type = entity.Type,
                                                              AuxSubType = entity.AuxSubType,
                                                              CreatedAt = entity.CreatedAt,
                                                              ClientCreatedAt = entity.ClientCreatedAt
                                                          };
                                         return result;
                                     });

            Mapper.CreateMap<Data.Model.Task, TalraLio.Services.Common.Model.v2.Task>((Data.Model.Task dataTask, object[] objects) =>
                                                {
                                                    // The stored Created time is local to the client,
                                                    // and CreatedOffset holds that client's offset. The
                                                    // service receives both the UTC instant in Created
                                                    // and the original offset in ClientCreatedDate.
                                                    var clientCreatedDate = ConvertToDateTimeOffset(dataTask.Created, dataTask.CreatedOffset);
                                                    // The record stores SubmittedBy as a nullable id. A
                                                    // null gives a null SubmittedBy on the service task;
                                                    // otherwise a UserRef is built that carries only the
                                                    // Id, with no name.
                                                    var submittedBy = dataTask.SubmittedBy == null ? null : new UserRef { Id = dataTask.SubmittedBy.Value };
                                                    // Only Author is sent with a name and a department;
                                                    // CreatedBy carries just an Id. A null
                                                    // AuthorDepartmentId is sent as Guid.Empty instead
                                                    // of being left out. Created and ClientCreatedDate
                                                    // come from one value: Created 09:30 with
                                                    // CreatedOffset -300 gives ClientCreatedDate
                                                    // 09:30-05:00 and Created 14:30 UTC. ClientSentDate
                                                    // is null whenever Sent is null, whatever SentOffset
                                                    // holds, and otherwise goes through the same offset
                                                    // rebuild. The record's StepDescriptionId is sent as
                                                    // StepErrorDescriptionId.
                                                    var serviceTask =
                                                        new TalraLio.Services.Common.Model.v2.Task
                                                            {
                                                                Author =
                                                                    new UserRef
                                                                        {
                                                                            Id = dataTask.Author,
                                                                            Name = dataTask.AuthorName,
                                                                            DepartmentId = dataTask.AuthorDepartmentId ?? Guid.Empty
                                                                        },
                                                                CompanyId = dataTask.CompanyId,
                                                                Completed = dataTask.Completed,
                                                                Confidential = dataTask.Confidential,
                                                                Created = clientCreatedDate.UtcDateTime,
                                                                CreatedBy = new UserRef { Id = dataTask.CreatedBy },
                                                                EscalateIndicator = dataTask.EscalateIndicator,
                                                                Id = dataTask.Id,
                                                                GroupTaskId = dataTask.GroupTaskId,
                                                                Length = dataTask.Length,
                                                                Position = dataTask.Position,
                                                                PriorityEscalate = dataTask.PriorityEscalate,
                                                                RequiredBy = dataTask.RequiredBy,
                                                                State = dataTask.State,
                                                                SubmittedBy = submittedBy,
                                                                Source = dataTask.Source,
                                                                TaskType = dataTask.TaskType,
                                                                Title = dataTask.Title,
                                                                WorkType = dataTask.WorkType,
                                                                WorkflowStep = dataTask.WorkflowStep,
                                                                Workflow = dataTask.Workflow,
                                                                AutoGeneratedTitle = dataTask.AutoGeneratedTitle,
                                                                AutoGeneratedEffortEstimate = dataTask.AutoGeneratedEffortEstimate,
                                                                WorkflowSetByUser = dataTask.WorkflowSetByUser,
                                                                UseForCorrections = dataTask.UseForCorrections,
                                                                EffortEstimate = dataTask.EffortEstimate,
                                                                ProfilingSourceId = dataTask.ProfilingSourceId,
                                                                ReferenceId = dataTask.ReferenceId,
                                                                StepErrorDescriptionId = dataTask.StepDescriptionId,
                                                                StepIconId = dataTask.StepIconId,
                                                                ClientSentDate =
                                                                    dataTask.Sent == null
                                                                        ? (DateTimeOffset?)null
                                                                        : ConvertToDateTimeOffset(
                                                                            (DateTime)dataTask.Sent,
                                                                            dataTask.SentOffset),
                                                                ClientCreatedDate = clientCreatedDate,
                                                                Copied = dataTask.Copied,
                                                                Priority = dataTask.Priority,
                                                                MergeActioned = dataTask.MergeActioned
                                                            };

                                                    // DeadlineInformations stays null, not empty, when
                                                    // there are no entries. Code on the service side may
                                                    // read null and an empty list differently.
                                                    if (dataTask.DeadlineEntries != null && dataTask.DeadlineEntries.Any())
                                                    {
                                                        // ToList copies the entries into a List so that its
                                                        // ForEach can be used. InvokedActionId and
                                                        // SuppliedReasonId are sent as InvokedAction and
                                                        // SuppliedReason, the reverse of the renaming in
                                                        // ConvertDeadlineInfoToEntries. That helper turns a
                                                        // null or an empty service list into an empty list,
                                                        // while this map sends null for an empty one.
                                                        serviceTask.DeadlineInformations = new List<DeadlineInformation>();
                                                        dataTask.DeadlineEntries.ToList().ForEach(deadlineInformation =>
                                                            serviceTask.DeadlineInformations.Add(new DeadlineInformation
                                                            {
                                                                TaskId = deadlineInformation.TaskId,
                                                                ChangeIndex = deadlineInformation.ChangeIndex,
                                                                Comment = deadlineInformation.Comment,
                                                                InvokedAction = deadlineInformation.InvokedActionId,
                                                                RequiredBy = deadlineInformation.RequiredBy,
                                                                StateId = deadlineInformation.StateId,
                                                                SuppliedReason = deadlineInformation.SuppliedReasonId,
                                                                DeliveryDate = deadlineInformation.DeliveryDate,
                                                                Override = deadlineInformation.Override
                                                            }));
                                                    }

                                                    // This branch only ever sees a freshly built object
                                                    // with no attributes, so the inner null check always
                                                    // creates the list.
                                                    if (dataTask.CustomAttributes != null)
                                                    {
                                                        if (serviceTask.CustomAttributes == null)
                                                        { 
                                                            serviceTask.CustomAttributes = new List<CustomAttribute>();
                                                        }
                                                        // Each stored attribute becomes one service
                                                        // attribute in source order, with Name as
                                                        // AttributeName and Value as AttributeValue. Entries
                                                        // that share a name are sent as separate entries. A
                                                        // non-null but empty source still gives an empty
                                                        // list here, unlike DeadlineInformations, Statistics
                                                        // and TaskComments, which stay unset when empty.
                                                        foreach (var customAttribute in dataTask.CustomAttributes)
                                                        {
                                                            serviceTask.CustomAttributes.Add(new CustomAttribute
                                                            {
                                                                AttributeName = customAttribute.Name,
                                                                AttributeValue = customAttribute.Value,
                                                                TaskId = customAttribute.TaskId
                                                            });
                                                        }
                                                    }

                                                    var perfData = dataTask.PerformanceData;
                                                    // Statistics is left unset when there is no
                                                    // performance data.
                                                    if (perfData != null && perfData.Count > 0)
                                                    { 
                                                        var stats = new List<TalraLio.Services.Common.Model.Performance>();
                                                        foreach (var dataPerformance in dataTask.PerformanceData)
                                                        {
                                                            // TaskStart and TaskEnd become Started and Ended,
                                                            // and SourceTimezone is passed through as stored.
                                                            // Unlike the task's Created time, these times are
                                                            // not combined with an offset here.
                                                            stats.Add(new TalraLio.Services.Common.Model.Performance
                                                                          {
                                                                              Ended = dataPerformance.TaskEnd,
                                                                              Started = dataPerformance.TaskStart,
                                                                              WorkDone = dataPerformance.WorkDone,
                                                                              State = dataPerformance.State,
                                                                              SessionId = dataPerformance.SessionId,
                                                                              SourceTimezone = dataPerformance.SourceTimezone
                                                                          });
                                                        }
                                                        // Statistics receives a new list of new objects, so
                                                        // the service task shares no collection with the
                                                        // record.
                                                        serviceTask.Statistics = stats;
                                                    }

                                                    // A null or empty comment collection leaves
                                                    // TaskComments unset. The fields sent do not include
                                                    // the comment's UserId, although the
                                                    // service-to-record map below does read UserId.
                                                    if (dataTask.Comments != null && dataTask.Comments.Count > 0)
                                                    {
                                                        var comments = new List<TalraLio.Services.Common.Model.TaskComment>();
                                                        foreach (var comment in dataTask.Comments)
                                                        {
                                                            // The comment Type enum is sent as its underlying
                                                            // int value.
                                                            comments.Add(new TalraLio.Services.Common.Model.TaskComment
                                                                             {
                                                                Id = comment.Id,
                                                                TaskId = comment.TaskId,
                                                                Date = comment.Date,
                                                                ModifiedDate = comment.ModifiedDate,
                                                                Comment = comment.Comment,
                                                                Position = comment.Position,
                                                                UserDisplayName = comment.UserDisplayName,
                                                                Action = comment.Action,
                                                                Title = comment.Title,
                                                                CopyFromId = comment.CopyFromId,
                                                                Type = (int)comment.Type
                                                            });
                                                        }
                                                        // TaskComments gets a new list of new objects, so
                                                        // later edits to the service comments do not reach
                                                        // the record's comments.
                                                        serviceTask.TaskComments = comments;
                                                    }

                                                    return serviceTask;
                                                });

            // Converts a task from the service into a stored record. Author, ClientCreatedDate and
            // TaskFiles must be present, because they are read without null checks.
            Mapper.CreateMap<TalraLio.Services.Common.Model.v2.Task, Data.Model.Task>((TalraLio.Services.Common.Model.v2.Task serviceTask, object[] objects) =>
                                    {
                                        // CreatedBy falls back in order to SubmittedBy and then
                                        // Author, and CreatedByName follows the same order on its
                                        // own. A CreatedBy with an Id but a null Name therefore
                                        // takes its name from SubmittedBy, or from Author when
                                        // SubmittedBy is absent or unnamed. Sent and Created are
                                        // split into wall-clock time and offset minutes:
                                        // 09:30+05:30 is stored as 09:30 with offset 330, the pair
                                        // that ConvertToDateTimeOffset later joins again.
                                        // DeadlineEntries is never null here because its helper
                                        // returns a list.
                                        var modelTask = new Data.Model.Task
                                                            {
                                                                Id = serviceTask.Id,
                                                                GroupTaskId = serviceTask.GroupTaskId,
                                                                Title = serviceTask.Title,
                                                                Author = serviceTask.Author.Id,
                                                                AuthorName = serviceTask.Author.Name,
                                                                AuthorJobTitle = serviceTask.Author?.JobTitle,
                                                                AuthorDepartmentName = serviceTask.AuthorDepartment?.Name,
                                                                AuthorDepartmentId = serviceTask.AuthorDepartment?.Id,
                                                                OfficeId = serviceTask.AuthorOffice?.Id,
                                                                CompanyId = serviceTask.CompanyId,
                                                                Completed = serviceTask.Completed,
                                                                State = serviceTask.State,
                                                                Priority = serviceTask.Priority,
                                                                PriorityEscalate = serviceTask.PriorityEscalate,
                                                                Length = serviceTask.Length,
                                                                Position = serviceTask.Position,
                                                                SubmittedBy = serviceTask.SubmittedBy?.Id,
                                                                SubmittedByName = serviceTask.SubmittedBy?.Name,
                                                                CreatedBy = serviceTask.CreatedBy?.Id ?? serviceTask.SubmittedBy?.Id ?? serviceTask.Author.Id,
                                                                CreatedByName = serviceTask.CreatedBy?.Name ?? serviceTask.SubmittedBy?.Name ?? serviceTask.Author.Name,
                                                                RequiredBy = serviceTask.RequiredBy,
                                                                Source = serviceTask.Source,
                                                                TaskType = serviceTask.TaskType,
                                                                AutoGeneratedTitle = serviceTask.AutoGeneratedTitle,
                                                                AutoGeneratedEffortEstimate = serviceTask.AutoGeneratedEffortEstimate,
                                                                UseForCorrections = serviceTask.UseForCorrections,
                                                                EffortEstimate = serviceTask.EffortEstimate,
                                                                ProfilingSourceId = serviceTask.ProfilingSourceId,
                                                                StepDescriptionId = serviceTask.StepErrorDescriptionId,
                                                                StepIconId = serviceTask.StepIconId,
                                                                ReferenceId = serviceTask.ReferenceId,
                                                                Sent = serviceTask.ClientSentDate == null ? (DateTime?)null : serviceTask.ClientSentDate.Value.DateTime,
                                                                SentOffset = serviceTask.ClientSentDate == null ? (int?)null : (int)serviceTask.ClientSentDate.Value.Offset.TotalMinutes,
                                                                Created = serviceTask.ClientCreatedDate.DateTime,
                                                                CreatedOffset = (int)serviceTask.ClientCreatedDate.Offset.TotalMinutes,
                                                                Copied = serviceTask.Copied,
                                                                DeadlineEntries = ConvertDeadlineInfoToEntries(serviceTask.DeadlineInformations),
                                                                Open = serviceTask.Open,
                                                                Confidential = serviceTask.Confidential,
                                                                MergeActioned = serviceTask.MergeActioned,
                                                                WorkflowSetByUser = serviceTask.WorkflowSetByUser,
                                                            };

                                        // Priority and work-type references are copied only for
                                        // tasks that are not drafts.
                                        if (serviceTask.State != NetCommon.PelriRo.DictationState.Draft &&  serviceTask.PriorityRef != null)
                                        {
                                            // The plain Priority value was copied in the
                                            // initializer for every state; only this PriorityModel
                                            // reference object depends on the task not being a
                                            // draft. It carries the Id, and the name as
                                            // LanguageText.Text.
                                            modelTask.PriorityModel = new Data.Model.Priority
                                            {
                                                Id = serviceTask.PriorityRef.Id,
                                                LanguageText = new LanguageText
                                                {
                                                    Text = serviceTask.PriorityRef.Name
                                                }
                                            };
                                        }

                                        // The WorkType set from WorkTypeRef can be overwritten
                                        // below by serviceTask.WorkType whenever that field has a
                                        // value, so the plain field wins when both are present.
                                        if (serviceTask.State != NetCommon.PelriRo.DictationState.Draft && serviceTask.WorkTypeRef != null)
                                        {
                                            // For a non-draft task that has both WorkTypeRef R and
                                            // WorkType V, the record ends with WorkType V while
                                            // WorkTypeName holds R's name, because the later
                                            // assignment changes only WorkType.
                                            modelTask.WorkType = serviceTask.WorkTypeRef.Id;
                                            modelTask.WorkTypeName = new LanguageText
                                            {
                                                Text = serviceTask.WorkTypeRef.Name
                                            };
                                        }
                                        if (serviceTask.WorkflowRef != null)
                                        {
                                            // Unlike priority and work type, the workflow
                                            // reference is copied for drafts as well.
                                            // WorkflowModel holds only the Id and the Name from
                                            // the reference.
                                            modelTask.WorkflowModel = new Data.Model.Workflow
                                            {
                                                Id = serviceTask.WorkflowRef.Id,
                                                Name = serviceTask.WorkflowRef.Name
                                            };
                                        }
                                        // Workflow, WorkflowStep and WorkType are overwritten only
                                        // when the service sends a value, so any default set by
                                        // the record's own initializer is kept when none is sent.
                                        if (serviceTask.Workflow != null)
                                        {
                                            // Workflow and WorkflowStep are nullable on the
                                            // service task and are unwrapped with Value only after
                                            // the null test, so a missing value cannot throw here.
                                            modelTask.Workflow = serviceTask.Workflow.Value;
                                        }
                                        if (serviceTask.WorkflowStep != null)
                                        {
                                            modelTask.WorkflowStep = serviceTask.WorkflowStep.Value;
                                        }
                                        if (serviceTask.WorkType != null)
                                        {
                                            modelTask.WorkType = serviceTask.WorkType.Value;
                                        }

                                        if (serviceTask.Lock != null)
                                        {
                                            // LockedBy and LockedByName stay at their defaults
                                            // when no Lock is sent.
                                            modelTask.LockedBy = serviceTask.Lock.UserId;
                                            modelTask.LockedByName = serviceTask.Lock.UserName;
                                        }

                                        // TaskFiles is enumerated without a null check, so the
                                        // service must send an empty list rather than null.
                                        var modelFiles = new List<TaskFile>();
                                        foreach (var serviceFile in serviceTask.TaskFiles)
                                        {
                                            // The TaskFile Id comes from FileId on the entry, not
                                            // from the file object. MessageId is the ExternalId of
                                            // the first external reference whose ExternalType
                                            // equals the MessageId enum value; no references, or
                                            // none of that type, give null. serviceFile.File is
                                            // read without a null check, so every entry must carry
                                            // a File.
                                            var file = new TaskFile
                                                        {
                                                            Id = serviceFile.FileId,
                                                            TaskId = serviceFile.TaskId,
                                                            OwnerId = serviceFile.File.OwnerId,
                                                            SourceId = serviceFile.File.SourceId,
                                                            Version = serviceFile.File.Version,
                                                            Order = serviceFile.Order,
                                                            MessageId = serviceFile.File.ExternalReferences?.FirstOrDefault(r => r.ExternalType == (int)ExternalReferenceType.MessageId)?.ExternalId
                                                        };

                                            // Audio files become Audio entries. Every other file
                                            // kind is stored as a Link entry, with aux data filled
                                            // in only for an Attachment or a Link.
                                            if (serviceFile.File is TalraLio.Services.Common.Model.Files.AudioFile)
                                            {
                                                // Audio entries get no AuxFileData and no FilePath
                                                // here.
                                                file.Type = TaskFileType.Audio;
                                            }
                                            else
                                            {
                                                // Attachment is tested first. A Link gets its Type
                                                // forced to the link auxiliary type and its path
                                                // copied into FilePath, while an attachment keeps
                                                // its own Type and gets no path.
                                                file.Type = TaskFileType.Link;
                                                if (serviceFile.File is Attachment attachment)
                                                {
                                                    // The aux data Id is taken from the attachment
                                                    // itself, while the TaskFile Id above comes from
                                                    // FileId.
                                                    file.AuxFileData = new Data.Model.AuxFileData
                                                    {
                                                        Id = attachment.Id,
                                                        Name = attachment.Name,
                                                        Description = attachment.Description,
                                                        Type = attachment.Type,
                                                        Printed = attachment.Printed,
                                                        AuxSubType = attachment.AuxSubType,
                                                        CreatedAt = attachment.CreatedAt,
                                                        ClientCreatedAt = attachment.ClientCreatedAt,
                                                    };
                                                }
                                                else if (serviceFile.File is Link link)
                                                {
                                                    file.AuxFileData = new Data.Model.AuxFileData
                                                                            {
                                                                                Id = link.Id,
                                                                                Name = link.Name,
                                                                                Description = link.Description,
                                                                                Printed = link.Printed,
                                                                                Imported = link.Imported,
                                                                                Type = (int)AuxiliaryFileType.Link,
                                                                                AuxSubType = link.AuxSubType,
                                                                                CreatedAt = link.CreatedAt,
                                                                                ClientCreatedAt = link.ClientCreatedAt,
                                                                            };

                                                    // Attachments and audio files leave FilePath at its
                                                    // default.
                                                    file.FilePath = link.Path;
                                                }
                                            }
                                            modelFiles.Add(file);
                                        }

                                        // Files is replaced by the list built here, which follows
                                        // the service's order; each entry also keeps the service's
                                        // Order value.
                                        modelTask.Files = modelFiles;

                                        // AuxFileTimestamp is the highest timestamp among the
                                        // auxiliary files, or 0 when there are none. Max alone
                                        // would throw on an empty list.
                                        var auxiliaries = serviceTask.TaskFiles.Select(t => t.File).OfType<TalraLio.Services.Common.Model.Files.AuxiliaryFile>().ToList();
                                        // Auxiliary files with timestamps 3, 8 and 5 give 8. A
                                        // task whose files are all audio, or that has no files,
                                        // gets 0. OfType keeps only AuxiliaryFile instances, so
                                        // audio files take no part.
                                        modelTask.AuxFileTimestamp = auxiliaries.Any() ? auxiliaries.Max(f => f.AuxFileTimestamp) : 0;
            
                                        // Comments and CustomAttributes are always set to a list,
                                        // empty when the service sends null, so readers of the
                                        // record never see null for them.
                                        var modelComments = new List<Data.Model.TaskComment>();
                                        if (serviceTask.TaskComments != null)
                                        {
                                            foreach (var serviceComment in serviceTask.TaskComments)
                                            {
                                                // Type arrives as a nullable int. A null becomes 0
                                                // through GetValueOrDefault and is cast to
                                                // TaskCommentType, so a comment sent without Type
                                                // gets the enum value 0, which is kept by the cast
                                                // even if no member is named for it.
                                                var modelComment = new Data.Model.TaskComment
                                                                            {
                                                                                Id = serviceComment.Id,
                                                                                TaskId = serviceComment.TaskId,
                                                                                Comment = serviceComment.Comment,
                                                                                Date = serviceComment.Date,
                                                                                ModifiedDate = serviceComment.ModifiedDate,
                                                                                UserId = serviceComment.UserId,
                                                                                UserDisplayName = serviceComment.UserDisplayName,
                                                                                Action = serviceComment.Action,
                                                                                Position = serviceComment.Position,
                                                                                Title = serviceComment.Title,
                                                                                CopyFromId = serviceComment.CopyFromId,
                                                                                Type = (TaskCommentType)serviceComment.Type.GetValueOrDefault()
                                                                            };
                                                modelComments.Add(modelComment);
                                            }
                                        }

                                        // Comments is assigned even when the loop added nothing,
                                        // replacing whatever list the record's initializer may
                                        // have created.
                                        modelTask.Comments = modelComments;
                                        var modelCustomAttributes = new List<TaskCustomAttribute>();
                                        if (serviceTask.CustomAttributes != null)
                                        {
                                            foreach (var serviceCustomAttribute in serviceTask.CustomAttributes)
                                            {
                                                // Each service attribute becomes one record
                                                // attribute, with TaskId kept as sent. Duplicates by
                                                // name are kept as separate entries.
                                                modelCustomAttributes.Add(new TaskCustomAttribute
                                                {
                                                    Name = serviceCustomAttribute.AttributeName,
                                                    Value = serviceCustomAttribute.AttributeValue,
                                                    TaskId = serviceCustomAttribute.TaskId
                                                });
                                            }
                                        }

                                        modelTask.CustomAttributes = modelCustomAttributes;

                                        return modelTask;
                                    });
            Mapper.CreateMap<TalraLio.Services.Common.Model.Form, Data.Model.Form>((TalraLio.Services.Common.Model.Form serviceForm, object[] objects) =>
                {
                    // Only Id, InstanceId, FormName and Version come from the form itself; lock
                    // details follow when present.
                    var modelForm = new Data.Model.Form
                    {
                        Id = serviceForm.Id,
                        InstanceId = serviceForm.InstanceId,
                        FormName = serviceForm.FormName,
                        Version = serviceForm.Version
                    };

                    // Without a FormLock, LockedBy and LockedByName stay at their defaults.
                    if (serviceForm.FormLock != null)
                    {
                        modelForm.LockedBy = serviceForm.FormLock.UserId;
                        modelForm.LockedByName = serviceForm.FormLock.UserName;
                    }

                    return modelForm;
                });

            // Copies a stored form template to the service shape. FormTemplateAttributes on the
            // result stays null when the source has none.
            Mapper.CreateMap<FormTemplate, ServiceFormTemplate>((FormTemplate entityFormTemplate, object[] objects) =>
                                    {
                                        var serviceFormTemplate = new ServiceFormTemplate
                                                                      {
                                                                          Id = entityFormTemplate.Id,
                                                                          FormTemplateName = entityFormTemplate.FormTemplateName,
                                                                          AuthorId = entityFormTemplate.AuthorId,
                                                                          WorkTypeId = entityFormTemplate.WorkTypeId,
                                                                          FormInstanceId = entityFormTemplate.FormInstanceId,
                                                                          CreatedBy = entityFormTemplate.CreatedBy
                                                                      };

                                        if (entityFormTemplate.FormTemplateAttributes != null)
                                        {
                                            if (serviceFormTemplate.FormTemplateAttributes == null)
                                            {
                                                serviceFormTemplate.FormTemplateAttributes =
                                                    new List<TalraLio.Services.Common.Model.FormTemplateValue>();
                                            }
                                            // An empty source list gives an empty, non-null list
                                            // on the service template.
                                            foreach (var formTemplateValue in
                                                entityFormTemplate.FormTemplateAttributes)
                                            {
                                                // Each value keeps its FormTemplateId as stored; it
                                                // is not rewritten to the template's Id.
                                                serviceFormTemplate.FormTemplateAttributes.Add(
                                                    new TalraLio.Services.Common.Model.FormTemplateValue
                                                        {
                                                            Name = formTemplateValue.Name,
                                                            Value = formTemplateValue.Value,
                                                            FormTemplateId = formTemplateValue.FormTemplateId
                                                        });
                                            }
                                        }

                                        return serviceFormTemplate;
                                    });

            Mapper.CreateMap<ServiceFormTemplate, FormTemplate>((ServiceFormTemplate serviceFormTemplate, object[] objects) =>
                                {
                                    // The template's six scalar fields are copied one to one;
                                    // attributes follow in the loop below.
                                    var entityFormTemplate = new FormTemplate
                                                                 {
                                                                     Id = serviceFormTemplate.Id,
                                                                     FormTemplateName = serviceFormTemplate.FormTemplateName,
                                                                     AuthorId = serviceFormTemplate.AuthorId,
                                                                     WorkTypeId = serviceFormTemplate.WorkTypeId,
                                                                     FormInstanceId =
                                                                         serviceFormTemplate.FormInstanceId,
                                                                     CreatedBy = serviceFormTemplate.CreatedBy
                                                                 };

                                    // Assigns an empty list back onto the incoming service object
                                    // so that the loop can run. This changes the caller's object.
                                    if (serviceFormTemplate.FormTemplateAttributes == null)
                                    {
                                        serviceFormTemplate.FormTemplateAttributes =
                                            new List<TalraLio.Services.Common.Model.FormTemplateValue>();
                                    }
                                    foreach (var formTemplateValue in serviceFormTemplate.FormTemplateAttributes)
                                    {
                                        // Adds straight to
                                        // entityFormTemplate.FormTemplateAttributes. That
                                        // collection must already be created by the FormTemplate
                                        // constructor, or this line throws whenever there are
                                        // attributes.
                                        entityFormTemplate.FormTemplateAttributes.Add(
                                            new Data.Model.FormTemplateValue
                                                {
                                                    Name = formTemplateValue.Name,
                                                    Value = formTemplateValue.Value,
                                                    FormTemplateId = formTemplateValue.FormTemplateId
                                                });
                                    }

                                    return entityFormTemplate;
                                });

            Mapper.CreateMap<TaskFile, ModelTaskFile>((TaskFile dataFile, object[] objects) =>
                {
                    // Seven fields are copied. AuxiliaryFile on the result is left unset here,
                    // whereas the FileData-to-ModelTaskFile map below fills it. TaskId, Order and
                    // MessageId of the stored file are not read.
                    var modelFile = new ModelTaskFile
                                        {
                                            FilePath = dataFile.FilePath,
                                            Id = dataFile.Id,
                                            Action = dataFile.Action,
                                            Type = dataFile.Type,
                                            OwnerId = dataFile.OwnerId,
                                            Version = dataFile.Version,
                                            SourceId = dataFile.SourceId
                                        };
                    return modelFile;
                });

            // The aux data takes the file's own Id, so the two records share one key.
            Mapper.CreateMap<ModelTaskFile, TaskFile>((ModelTaskFile modelFile, object[] objects) =>
                {
                    // Order and TaskId on the new record are not set by this map.
                    var dataFile = new TaskFile
                                        {
                                            FilePath = modelFile.FilePath,
                                            Id = modelFile.Id,
                                            Action = modelFile.Action,
                                            Type = modelFile.Type,
                                            OwnerId = modelFile.OwnerId,
                                            Version = modelFile.Version,
                                            SourceId = modelFile.SourceId,
                                            MessageId = modelFile.MessageId,
                                        };

                    // When AuxiliaryFile is null, AuxFileData stays null, and a file built that
                    // way cannot go through the LinkData or Link maps below, which read
                    // AuxFileData without a check. Compare the service-to-record task map, where
                    // the aux data Id comes from the attachment or link itself.
                    if (modelFile.AuxiliaryFile != null)
                    {
                        dataFile.AuxFileData = new Data.Model.AuxFileData
                                                    {
                                                        Id = modelFile.Id,
                                                        Description = modelFile.AuxiliaryFile.Description,
                                                        Imported = modelFile.AuxiliaryFile.Imported,
                                                        Name = modelFile.AuxiliaryFile.Name,
                                                        Printed = modelFile.AuxiliaryFile.Printed,
                                                        Type = modelFile.AuxiliaryFile.Type,
                                                        AuxSubType = modelFile.AuxiliaryFile.AuxSubType,
                                                        CreatedAt = modelFile.AuxiliaryFile.CreatedAt,
                                                        ClientCreatedAt = modelFile.AuxiliaryFile.ClientCreatedAt
                                                    };
                    }

                    return dataFile;
                });

            Mapper.CreateMap<Data.Model.TaskComment, Model.TaskComment>((Data.Model.TaskComment taskComment, object[] objects) =>
                {
                    // Nine fields are copied. Type needs no cast because both sides use the same
                    // enum. The stored TaskId, UserId and UserDisplayName are not read.
                    var modelTaskComment = new Model.TaskComment
                                               {
                                                   Id = taskComment.Id,
                                                   Date = taskComment.Date,
                                                   ModifiedDate = taskComment.ModifiedDate,
                                                   Position = taskComment.Position,
                                                   Comment = taskComment.Comment,
                                                   Action = taskComment.Action,
                                                   Title = taskComment.Title,
                                                   CopyFromId = taskComment.CopyFromId,
                                                   Type = taskComment.Type
                                               };

                    return modelTaskComment;
                });

            Mapper.CreateMap<Model.TaskComment, Data.Model.TaskComment>((Model.TaskComment taskComment, object[] objects) =>
                                                                                      {
                                                                                          // Mirror of the map above. TaskId, UserId and
                                                                                          // UserDisplayName on the new record keep their
                                                                                          // defaults, because this map does not set them.
                                                                                          var modelTaskComment =
                                                                                              new Data.Model.TaskComment
                                                                                                  {
                                                                                                      Id = taskComment.Id,
                                                                                                      Date =
                                                                                                          taskComment.Date,
                                                                                                      ModifiedDate =
                                                                                                          taskComment
                                                                                                          .ModifiedDate,
                                                                                                      Position =
                                                                                                          taskComment
                                                                                                          .Position,
                                                                                                      Comment =
                                                                                                          taskComment
                                                                                                          .Comment,
                                                                                                      Action =
                                                                                                          taskComment
                                                                                                          .Action,
                                                                                                      Title =
                                                                                                          taskComment
                                                                                                          .Title,
                                                                                                      CopyFromId =
                                                                                                          taskComment
                                                                                                          .CopyFromId,
                                                                                                      Type =
                                                                                                          taskComment
                                                                                                          .Type
                                                                                                  };

                                                                                          return modelTaskComment;
                                                                                      });

            // AuxFileData is read without a check. The LinkData and Link maps must only get files
            // that carry aux data.
            Mapper.CreateMap<TaskFile, LinkData>((TaskFile dataModelTaskFile, object[] objects) =>
                                                                    {
                                                                        // Type is the file's TaskFileType, not
                                                                        // AuxFileData.Type. SourceId and Order are not part
                                                                        // of this object, while the Link map below includes
                                                                        // both.
                                                                        var data = new LinkData
                                                                                       {
                                                                                           Path = dataModelTaskFile.FilePath,
                                                                                           Id = dataModelTaskFile.Id,
                                                                                           Type = dataModelTaskFile.Type,
                                                                                           Description = dataModelTaskFile.AuxFileData.Description,
                                                                                           Imported = dataModelTaskFile.AuxFileData.Imported,
                                                                                           Name = dataModelTaskFile.AuxFileData.Name,
                                                                                           Printed = dataModelTaskFile.AuxFileData.Printed,
                                                                                           AuxSubType = dataModelTaskFile.AuxFileData.AuxSubType,
                                                                                           CreatedAt = dataModelTaskFile.AuxFileData.CreatedAt,
                                                                                           ClientCreatedAt = dataModelTaskFile.AuxFileData.ClientCreatedAt,
                                                                                       };

                                                                        return data;
                                                                    }
                );

            Mapper.CreateMap<TaskFile, Link>((TaskFile dataModelTaskFile, object[] objects) =>
                {
                    // Name, Description, Imported, Printed, AuxSubType and both creation times
                    // come from the aux data; Id, Path, SourceId and Order come from the file. No
                    // Type is set on the link.
                    var link = new Link
                                {
                                    Id = dataModelTaskFile.Id,
                                    Name = dataModelTaskFile.AuxFileData.Name,
                                    Description = dataModelTaskFile.AuxFileData.Description,
                                    Path = dataModelTaskFile.FilePath,
                                    Imported = dataModelTaskFile.AuxFileData.Imported,
                                    Printed = dataModelTaskFile.AuxFileData.Printed,
                                    SourceId = dataModelTaskFile.SourceId,
                                    Order = dataModelTaskFile.Order,
                                    AuxSubType = dataModelTaskFile.AuxFileData.AuxSubType,
                                    CreatedAt = dataModelTaskFile.AuxFileData.CreatedAt,
                                    ClientCreatedAt = dataModelTaskFile.AuxFileData.ClientCreatedAt,
                                };

                    return link;
                });

            // The aux data goes through the registered AuxFileData map, so that map must exist
            // before this map runs; registration order in this constructor ensures it.
            Mapper.CreateMap<TaskFile, FileData>((TaskFile dataModelTaskFile, object[] objects) =>
                                                {
                                                    // A null AuxFileData gives null AuxiliaryData, so
                                                    // this map, unlike the LinkData and Link maps, also
                                                    // accepts audio files. Version, MessageId and Order
                                                    // are not set on FileData.
                                                    var fileData = new FileData 
                                                                        {
                                                                            Id = dataModelTaskFile.Id,
                                                                            Type = dataModelTaskFile.Type,
                                                                            OwnerId = dataModelTaskFile.OwnerId,
                                                                            SourceId = dataModelTaskFile.SourceId,
                                                                            AuxiliaryData = dataModelTaskFile.AuxFileData != null
                                                                                ? dataModelTaskFile.AuxFileData.Map<Data.Model.AuxFileData, TalraLio.Services.Common.Model.AuxFileData>()
                                                                                : null
                                                                                
                                                                        };
                                                    return fileData;
                                                });

            // A file from the service has no local path yet, and its action starts as None. A
            // missing source falls back to the default file source.
            Mapper.CreateMap<FileData, ModelTaskFile>((FileData fileData, object[] objects) =>
                                                    {
                                                        // Version is read from LastestVersion. A non-null
                                                        // SourceId from the service is kept as sent.
                                                        var modelTaskFile = new ModelTaskFile
                                                                                {
                                                                                    FilePath = null,
                                                                                    Id = fileData.Id,
                                                                                    Action = TaskFileAction.None,
                                                                                    Type = fileData.Type,
                                                                                    Version = fileData.LastestVersion,
                                                                                    OwnerId = fileData.OwnerId,
                                                                                    SourceId = fileData.SourceId ?? FileSources.DefaultFileSourceId
                                                                                };
                                                        // The eight aux fields are copied into a new
                                                        // AuxiliaryFile; without aux data the property stays
                                                        // unset. MessageId is not filled from FileData.
                                                        if (fileData.AuxiliaryData != null)
                                                        {
                                                            modelTaskFile.AuxiliaryFile = new Model.AuxiliaryFile
                                                                                              {
                                                                                                  Description =
                                                                                                      fileData.AuxiliaryData
                                                                                                      .Description,
                                                                                                  Type =
                                                                                                      fileData.AuxiliaryData
                                                                                                      .Type,
                                                                                                  Name =
                                                                                                      fileData.AuxiliaryData
                                                                                                      .Name,
                                                                                                  Imported =
                                                                                                      fileData.AuxiliaryData
                                                                                                      .Imported,
                                                                                                  Printed =
                                                                                                      fileData.AuxiliaryData
                                                                                                      .Printed,
                                                                                                  CreatedAt =
                                                                                                      fileData.AuxiliaryData
                                                                                                      .CreatedAt,
                                                                                                  ClientCreatedAt =
                                                                                                      fileData.AuxiliaryData
                                                                                                      .ClientCreatedAt,
                                                                                                  AuxSubType =
                                                                                                      fileData.AuxiliaryData
                                                                                                      .AuxSubType,
                                                                                              };
                                                        }
                                                        return modelTaskFile;
                                                    });

            // Only the header is copied. Steps and states come through their own maps.
            Mapper.CreateMap<TalraLio.Services.Common.Model.Workflow, Workflow>((TalraLio.Services.Common.Model.Workflow workflow, object[] args) =>
                                    {
                                        var modelWorkflow = new Workflow
                                                                {
                                                                    Caption = workflow.Caption,
                                                                    Description = workflow.Description,
                                                                    IconId = workflow.IconId,
                                                                    Id = workflow.Id,
                                                                    Name = workflow.Name,
                                                                    SortOrder = workflow.SortOrder,
                                                                };

                                        return modelWorkflow;
                                    });

            Mapper.CreateMap<TalraLio.Services.Common.Model.WorkflowStep, WorkflowStep>((TalraLio.Services.Common.Model.WorkflowStep workflowStep, object[] args) =>
                                    {
                                        // The service step's Id is stored as WorkflowId, so on the
                                        // service side Id names the owning workflow while StepId
                                        // names the step. Only TextId is kept; the step-to-view
                                        // map later reads the display text from LanguageText,
                                        // which has to be loaded for that to work.
                                        var modelWorkflowStep = new WorkflowStep
                                                                    {
                                                                        StepId = workflowStep.StepId,
                                                                        WorkflowId = workflowStep.Id,
                                                                        IsInitial = workflowStep.IsInitial,
                                                                        TextId = workflowStep.TextId,
                                                                        Options = workflowStep.Options,
                                                                    };
                                        return modelWorkflowStep;
                                    });

            Mapper.CreateMap<TalraLio.Services.Common.Model.WorkflowStepState, WorkflowState>((TalraLio.Services.Common.Model.WorkflowStepState workflowStepState, object[] args) =>
                                    {
                                        // Follows the same pattern as the step map: the service Id
                                        // becomes WorkflowId, StepId ties the state to its step,
                                        // and only TextId is kept for the name.
                                        var workflowData = new WorkflowState
                                                               {
                                                                   StateId = workflowStepState.StateId,
                                                                   WorkflowId = workflowStepState.Id,
                                                                   SortOrder = workflowStepState.SortOrder,
                                                                   StepId = workflowStepState.StepId,
                                                                   TextId = workflowStepState.TextId
                                                               };
                                        return workflowData;
                                    });

            Mapper.CreateMap<Workflow, Model.Workflow>((Workflow workflow, object[] args) =>
                                    {
                                        // Header fields are copied first; steps follow only when
                                        // WorkflowSteps is loaded.
                                        var modelWorkflow = new Model.Workflow
                                                                {
                                                                    Caption = workflow.Caption,
                                                                    Description = workflow.Description,
                                                                    IconId = workflow.IconId,
                                                                    Id = workflow.Id,
                                                                    Name = workflow.Name,
                                                                    SortOrder = workflow.SortOrder
                                                                };
                                        // A null WorkflowSteps leaves the view's steps unset
                                        // instead of empty. Each loaded step goes through the step
                                        // map below, which also maps that step's states.
                                        if (workflow.WorkflowSteps != null)
                                        {
                                            modelWorkflow.WorkflowSteps = new List<Model.WorkflowStep>();
                                            foreach (var workflowStep in workflow.WorkflowSteps)
                                            {
                                                modelWorkflow.WorkflowSteps.Add(workflowStep.Map<WorkflowStep, Model.WorkflowStep>());
                                            }
                                        }

                                        return modelWorkflow;
                                    });

            Mapper.CreateMap<WorkflowStep, Model.WorkflowStep>(
                (WorkflowStep workflowStep, object[] args) =>
                    {
                        // LanguageText is dereferenced without a check, so a step loaded without
                        // its text throws NullReferenceException here. IsInitial and Options are
                        // copied as stored.
                        var modelWorkflowStep = new Model.WorkflowStep
                                                    {
                                                        StepId = workflowStep.StepId,
                                                        IsInitial = workflowStep.IsInitial,
                                                        DisplayName = workflowStep.LanguageText.Text,
                                                        WorkflowId = workflowStep.WorkflowId,
                                                        Options = workflowStep.Options,
                                                    };
                        // States are mapped only when the collection is loaded; a null collection
                        // leaves WorkflowStates unset.
                        if (workflowStep.WorkflowStepStates != null)
                        {
                            modelWorkflowStep.WorkflowStates = new List<Model.WorkflowState>();
                            foreach (var workflowStates in workflowStep.WorkflowStepStates)
                            {
                                modelWorkflowStep.WorkflowStates.Add(workflowStates.Map<WorkflowState, Model.WorkflowState>());
                            }
                        }

                        return modelWorkflowStep;
                    });

            Mapper.CreateMap<WorkflowState, Model.WorkflowState>((WorkflowState workflowStepState, object[] args) =>
                                    {
                                        // DisplayName again comes from LanguageText.Text with no
                                        // null check, so each state must be loaded together with
                                        // its text.
                                        var modelWorkflowStepState = new Model.WorkflowState
                                                                         {
                                                                             StateId = workflowStepState.StateId,
                                                                             StepId = workflowStepState.StepId,
                                                                             DisplayName =
                                                                                 workflowStepState.LanguageText.Text,
                                                                             WorkflowId = workflowStepState.WorkflowId,
                                                                             SortOrder = workflowStepState.SortOrder
                                                                         };

                                        return modelWorkflowStepState;
                                    });

            Mapper.CreateMap<EmailInboxMapping, Model.EmailInboxMapping>((EmailInboxMapping emailInboxMapping, object[] objects) =>
                                      {
                                          // Four fields are copied one to one into a new view
                                          // object.
                                          var modelEmailInboxMapping = new Model.EmailInboxMapping
                                                                        {
                                                                            Id = emailInboxMapping.Id,
                                                                            EmailAddress = emailInboxMapping.EmailAddress,
                                                                            WorkflowGuid = emailInboxMapping.WorkflowGuid,
                                                                            WorkTypeGuid = emailInboxMapping.WorkTypeGuid
                                                                        };
                                          return modelEmailInboxMapping;
                                      });

            Mapper.CreateMap<TalraLio.Services.Common.Model.SiteDetails, TalraLio.Client.API.Model.SiteData>((TalraLio.Services.Common.Model.SiteDetails siteDetails, object[] args) =>
                {
                    // A null input gives a null result instead of an empty SiteData.
                    if (siteDetails == null)
                    {
                        return null;
                    }

                    // Only EncryptionMode and SiteId are set. InstrumentationKey and SiteType keep
                    // their defaults for this source, while the SiteResponse map below fills them.
                    var result = new TalraLio.Client.API.Model.SiteData
                    {
                        EncryptionMode = siteDetails.EncryptionMode,
                        SiteId = siteDetails.SiteId                    
                    };
                    return result;
                });

            Mapper.CreateMap<TalraLio.Rest.Client.Org.Models.SiteResponse, TalraLio.Client.API.Model.SiteData>((TalraLio.Rest.Client.Org.Models.SiteResponse siteResponse, object[] args) =>
                {
                    if (siteResponse == null)
                    {
                        return null;
                    }

                    // EncryptionMode and SiteType are cast to int, so both site sources fill the
                    // same int fields of SiteData.
                    var result = new TalraLio.Client.API.Model.SiteData
                    {
                        SiteId = siteResponse.EncryptionKey,
                        InstrumentationKey = siteResponse.InstrumentationKey,
                        EncryptionMode = (int)siteResponse.EncryptionMode,
                        SiteType = (int)siteResponse.SiteType
                    };
                    return result;
                });
    }

        /// <summary>
        /// Always returns a list, empty for null input, so the task record's DeadlineEntries is
        /// never null after mapping.
        /// </summary>
        private static ICollection<Data.Model.DeadlineInformation> ConvertDeadlineInfoToEntries(IEnumerable<DeadlineInformation> serviceTaskDeadlineInformation)
        {
            var deadlineInformations = new List<TalraLio.Client.API.Data.Model.DeadlineInformation>();
            // Because the task-to-service map sends null for an empty list, a null from the
            // service and an empty list both end as an empty DeadlineEntries.
            if (serviceTaskDeadlineInformation != null)
            {
                foreach (var deadlineInformation in serviceTaskDeadlineInformation)
                {
                    // InvokedAction and SuppliedReason are stored as InvokedActionId and
                    // SuppliedReasonId; the other seven fields keep their names.
                    deadlineInformations.Add(new Data.Model.DeadlineInformation()
                    {
                        TaskId = deadlineInformation.TaskId,
                        ChangeIndex = deadlineInformation.ChangeIndex,
                        Comment = deadlineInformation.Comment,
                        RequiredBy = deadlineInformation.RequiredBy,
                        StateId = deadlineInformation.StateId,
                        InvokedActionId = deadlineInformation.InvokedAction,
                        SuppliedReasonId = deadlineInformation.SuppliedReason,
                        DeliveryDate = deadlineInformation.DeliveryDate,
                        Override = deadlineInformation.Override
                    });
                }
            }

            return deadlineInformations;
        }

        /// <summary>
        /// Reads settingsGraphItem directly, so it needs a non-null argument; the GraphItem map
        /// tests for null before calling it.
        /// </summary>
        private static Model.SettingsGraphItem ConvertSettingsGraphItem(Data.Model.SettingsGraphItem settingsGraphItem)
        {
            var result = new Model.SettingsGraphItem
                         {
                             GroupId = settingsGraphItem.GroupId,
                             Id = settingsGraphItem.Id,
                             Name = settingsGraphItem.Name,
                             SortOrder = settingsGraphItem.SortOrder
                         };
            return result;
        }

        /// <summary>
        /// Like its twin above, it needs a non-null argument, which the GraphItem reverse map
        /// checks before calling.
        /// </summary>
        private static Data.Model.SettingsGraphItem ConvertDataSettingsGraphItem(Model.SettingsGraphItem settingsGraphItem)
        {
            var result = new Data.Model.SettingsGraphItem
            {
                Id = settingsGraphItem.Id,
                GroupId = settingsGraphItem.GroupId,
                Name = settingsGraphItem.Name,
                SortOrder = settingsGraphItem.SortOrder
            };
            return result;
        }

        /// <summary>
        /// Each view points back at the report being built, both by id and by reference. That
        /// report's Id must therefore be set before this is called, as it is in the ReportGraph
        /// map.
        /// </summary>
        private static ICollection<Data.Model.GraphView> ConvertGraphViews(IEnumerable<TalraLio.Services.Common.Model.GraphView> remoteGraphViews, Data.Model.ReportGraph dataReportGraph)
        {
            var views = new List<Data.Model.GraphView>();
            // Views, GraphItems and KeyValues are enumerated without null checks. The service must
            // send empty lists rather than null at each level.
            foreach (var serviceGraphView in remoteGraphViews)
            {
                var dataGraphView = new Data.Model.GraphView();
                dataGraphView.Id = serviceGraphView.Id;
                dataGraphView.Name = serviceGraphView.Name;
                dataGraphView.Order = serviceGraphView.Order;
                dataGraphView.ReportId = dataReportGraph.Id;
                dataGraphView.ReportGraph = dataReportGraph;
                dataGraphView.ContentType = serviceGraphView.ContentType;
                dataGraphView.Total = serviceGraphView.Total;
                // ConvertGraphItems sets no view id or reference on the items, so unlike the
                // views, the items do not point back at their parent.
                dataGraphView.GraphItems = ConvertGraphItems(serviceGraphView.GraphItems);
                views.Add(dataGraphView);
            }
            return views;
        }

        private static ICollection<Data.Model.GraphItem> ConvertGraphItems(IEnumerable<TalraLio.Services.Common.Model.GraphItem> remoteGraphItems)
        {
            var graphItems = new List<Data.Model.GraphItem>();
            foreach (var remoteGraphItem in remoteGraphItems)
            {
                var item = new Data.Model.GraphItem();
                // The service item's Id goes into GroupId, and the GraphItem view map later reads
                // GroupId as the view Id, so a view shows the service id. The record's own Id
                // stays at its default, and the service Type is stored as GraphItemType.
                item.GroupId = remoteGraphItem.Id;
                item.Name = remoteGraphItem.Name;
                item.SortOrder = remoteGraphItem.SortOrder;
                item.GraphItemType = remoteGraphItem.Type;
                item.KeyValues = ConvertKeyValues(remoteGraphItem.KeyValues);
                graphItems.Add(item);
            }
            return graphItems;
        }


        private static ICollection<Data.Model.GraphKeyValue> ConvertKeyValues(List<TalraLio.Services.Common.Model.GraphKeyValue> remoteKeyValues)
        {
            var keyValues = new List<Data.Model.GraphKeyValue>();
            // The key-value Type is not copied here, so it keeps its default in the stored record.
            foreach (var remoteKeyValue in remoteKeyValues)
            {
                // Each key value is a new object that holds only KeyId, KeyName and Value; an
                // empty service list gives an empty list.
                var dataKeyValue = new Data.Model.GraphKeyValue();
                dataKeyValue.KeyId = remoteKeyValue.KeyId;
                dataKeyValue.KeyName = remoteKeyValue.KeyName;
                dataKeyValue.Value = remoteKeyValue.Value;
                keyValues.Add(dataKeyValue);
            }
            return keyValues;
        }

        /// <summary>
        /// Rebuilds a client-local timestamp from a wall-clock time and a separate offset in
        /// minutes. For example, 09:00 with offset 60 gives 09:00+01:00, which is 08:00 UTC.
        /// </summary>
        private static DateTimeOffset ConvertToDateTimeOffset(DateTime time, int? offset)
        {
            // The kind is reset to Unspecified because the DateTimeOffset constructor throws when
            // a Utc-kind time is paired with a nonzero offset, or a Local-kind time with an offset
            // different from the machine's own.
            time = DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
            // When no offset was stored, the machine's current offset is used. The result then
            // depends on where and when the code runs, and a row saved in another zone or season
            // is read with the wrong offset.
            if (offset == null)
            {
                offset = (int)DateTimeOffset.Now.Offset.TotalMinutes;
            }
            // TimeSpan.FromMinutes builds the offset. DateTimeOffset accepts only whole-minute
            // offsets between -14 and +14 hours, so a stored value such as 900 minutes, which is
            // 15 hours, makes the constructor throw ArgumentOutOfRangeException.
            return new DateTimeOffset(time, TimeSpan.FromMinutes((double)offset));
        }

        /// <summary>
        /// The body is empty on purpose. Calling it only forces the static constructor to run, so
        /// every map exists before the first Map call instead of being built lazily in the middle
        /// of other work.
        /// </summary>
        public static void Initialise()
        {
        }
    }
}
