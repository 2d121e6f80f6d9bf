/*
 * Registers the AutoMapper conversions between the REST clients' responses, the services' models,
 * the cached data models and this API's models, for users, tasks, form templates, work types,
 * offices, contact details and healthcare actioned-by requests. TypeMapper adds this profile and
 * validates it before use. Maps built with MemberList.None skip the unmapped-member check, while
 * the rest must match every destination member or fail validation. ReverseMap registers the
 * opposite direction too.
 */
using TalraLio.Client.API.Data.Model.Staff;
using TalraLio.Client.API.Mapping;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Org.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DataModel = TalraLio.Client.API.Data.Model;
using Model = TalraLio.Client.API.Model;
using ServicesModel = TalraLio.Services.Common.Model;
using TalraLio.Rest.Client.Tasks.Models;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Healthcare.Models;

namespace TalraLio.Client.API.Mapper
{
    public partial class AutoMapperProfile : Profile
    {
        public AutoMapperProfile()
        {
            // Site type is stored as an int: a clinician-only user gets (int)UserSiteType.Clinical
            // and any other gets (int)UserSiteType.Admin. Emails are flattened to a list of
            // address strings.
            CreateMap<UserResponse, DataModel.User>(MemberList.None)
                .ForMember(d => d.Roles, o => o.MapFrom(s => s.Roles.ToLocalModel()))
                .ForMember(d => d.UserSiteType, o => o.MapFrom(s => s.Flags.IsClinicianOnly ? (int)UserSiteType.Clinical : (int)UserSiteType.Admin))
                .ForMember(d => d.UserEmails, o => o.MapFrom(s => s.Emails.Select(x => x.Address).ToList()))
                .ReverseMap();

            // OfficeId is null when the response has no office, and each relationship becomes a
            // UserRelationship that carries only the related user's Id, in UserId.
            CreateMap<UserResponse, Model.User>(MemberList.None)
                .ForMember(d => d.UserEmails, o => o.MapFrom(s => s.Emails.Select(x => x.Address).ToList()))
                .ForMember(d => d.OfficeId, o => o.MapFrom(s => s.Office != null ? s.Office.Id : (Guid?)null))
                .ForMember(d => d.UserGuid, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Relationships, o => o.MapFrom(s => s.UserRelationships.Select(x => new Model.UserRelationship { UserId = x.Id }).ToList()))
                .ReverseMap();

            // Created is made local, wrapped with the local offset, then shifted to an offset of
            // SourceTimezone minutes, so the instant is unchanged. For example, 12:00 UTC with
            // SourceTimezone 120 becomes 14:00 +02:00.
            CreateMap<ServicesModel.v2.Task, Model.Task>(MemberList.None)
                .ForMember(d => d.Status, o =>
                {
                    // With a TaskState the status takes its id and name. Without one, only Id is
                    // set, from State, and DisplayName keeps its default.
                    o.MapFrom(s => s.TaskState != null
                        ? new Model.Status { Id = s.TaskState.Id, DisplayName = s.TaskState.Name }
                        : new Model.Status { Id = s.State });
                })
                .ForMember(d => d.LockedBy, o => o.MapFrom(s => s.Lock != null ? s.Lock.UserId : null))
                .ForMember(d => d.Created, o => o.MapFrom(s => new DateTimeOffset(s.Created.ToLocalTime()).ToOffset(TimeSpan.FromMinutes(s.SourceTimezone))))
                .ForMember(d => d.Priority, o =>
                {
                    // The priority is filled from PriorityRef only when Priority has a value, and
                    // otherwise it is null. A missing escalate type becomes its type's default.
                    // Custom attributes become a dictionary keyed by name, and a repeated name
                    // makes ToDictionary throw.
                    o.MapFrom(s => s.Priority.HasValue
                        ? new Model.Priority
                        {
                            Id = s.PriorityRef.Id,
                            DisplayName = s.PriorityRef.Name,
                            EscalateType = s.PriorityRef.Type.GetValueOrDefault(),
                            Colour = s.PriorityRef.Colour
                        }
                        : null as Model.Priority);
                })
                .ForMember(d => d.EscalateIndicator, o => o.MapFrom(s => new EscalateIndicator {Id = s.EscalateIndicator}))
                .ForMember(d => d.CustomAttributes,
                    o => o.MapFrom(s => s.CustomAttributes != null
                        ? s.CustomAttributes.ToDictionary(x => x.AttributeName, x => x.AttributeValue)
                        : null))
                .ReverseMap();

            // Attributes become a name-to-value dictionary, and two with the same name make
            // ToDictionary throw an ArgumentException.
            CreateMap<ServicesModel.FormTemplate, Model.FormTemplate>()
                .ForMember(d => d.FormTemplateAttributes, o => o.MapFrom(s => s.FormTemplateAttributes.ToDictionary(attribute => attribute.Name, attribute => attribute.Value)))
                .ReverseMap();

            // A copy of a cache row: the before and after snapshots of an update (its collections are new lists
            // of the same items).
            CreateMap<DataModel.Task, DataModel.Task>(MemberList.None);

            // Work types of the REST API: the default workflow and priority are the work type's routing, the
            // default effort is in minutes (as the cache keeps it), the current form instance is its form's.
            CreateMap<TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType, Model.Profiling.WorkType>(MemberList.None)
                .ForMember(d => d.CurrentFormInstanceId, o => o.MapFrom(s => s.Form != null ? s.Form.InstanceId : (Guid?)null))
                .ForMember(d => d.IWR, o => o.MapFrom(s => new Model.Profiling.IntelligentWorkRouting
                {
                    DefaultPriorityId = s.Priority != null ? s.Priority.Id : Guid.Empty,
                    DefaultPriorityName = s.Priority != null ? s.Priority.Name : null,
                    DefaultWorkflowId = s.Workflow != null ? s.Workflow.Id : Guid.Empty,
                    DefaultWorkflowName = s.Workflow != null ? s.Workflow.Name : null
                }))
                .ForMember(d => d.DefaultEffort, o => o.MapFrom(s => TimeSpan.FromMinutes(s.DefaultEffort ?? 0)));
            // No custom rules, so every destination member needs a same-named source member to
            // pass validation.
            CreateMap<TalraLio.Rest.Client.Tasks.Models.Config.EmailInboxMapping, Model.EmailInboxMapping>();

            // A user's contact details as the org API gives them (the user maps above carry them).
            CreateMap<ContactInfoResponse, Model.ContactInfo>().ReverseMap();

            // A cached user and the API's user: the same person under other names for its ids.
            CreateMap<DataModel.User, Model.User>(MemberList.None)
                .ForMember(d => d.UserGuid, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.DepartmentId, o => o.MapFrom(s => s.DepartmentGuid))
                .ReverseMap();

            // Service offices become cache rows without member checks, and cache rows become API
            // offices with full checks.
            CreateMap<ServicesModel.Office, DataModel.Office>(MemberList.None);
            CreateMap<DataModel.Office, Model.Office>();

            // One actioned-by record feeds three request types, each filled by matching member
            // names.
            CreateMap<HealthcareTaskActionedBy, LastActionedByAddRequest>();
            CreateMap<HealthcareTaskActionedBy, LastActionedByDeleteRequest>();
            CreateMap<HealthcareTaskActionedBy, LastActionedBySplitRequest>();
        }
    }
}
