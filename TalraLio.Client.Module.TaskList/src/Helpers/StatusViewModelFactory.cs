/*
 * Builds the status view model shown for a task, choosing between a synthetic system-processing
 * status, the speech recognition transcription status and the task's own status. A task counts as
 * locked by the system when its locker is one of a fixed set of server users or a service user
 * fetched from the user service, or when the locker's name contains the speech recognition service
 * name. Service user ids are fetched on first need while the session is connected, and then cached
 * for the factory's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Client.Module.TaskList.Constants;
using TalraLio.Client.Module.TaskList.Properties;
using TalraLio.Client.Module.TaskList.ViewModel;
using TalraLio.Devices.Detection.Extensions;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Org.Queries;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class StatusViewModelFactory : IStatusViewModelFactory
    {
        /// <summary>
        /// Null until the first successful fetch; never reset afterwards.
        /// </summary>
        private HashSet<Guid> _serviceUsersIds;

        private readonly ISession _session;
        private readonly ILoggerService _logger;

        public StatusViewModelFactory(ISession session)
        {
            _session = session;
            _logger = session.GetService<ILoggerService>();
        }

        // The session reports Active once it is up (not only Connected).
        private bool IsSessionConnected => _session.SessionInfo.State == API.Comms.Session.States.State.Connected ||
                                           _session.SessionInfo.State == API.Comms.Session.States.State.Active ||
                                           _session.SessionInfo.State == API.Comms.Session.States.State.PartialConnection;

        /// <summary>
        /// Disconnected sessions and failed lookups return a fresh empty set without caching it, so
        /// the next access tries again; only a successful fetch is stored.
        /// </summary>
        private HashSet<Guid> ServiceUsersIds
        {
            get
            {
                try
                {
                    if (_serviceUsersIds != null)
                    {
                        return _serviceUsersIds;
                    }

                    if (!IsSessionConnected)
                    {
                        return new HashSet<Guid>();
                    }

                    var userApiService = _session.GetService<API.Services.Interfaces.IUserService>();

                    var query = new PagedUserQueryParameter
                    {
                        UserTypes = new[] { UserType.Service.ToString() },
                        Limit = 1000
                    };

                    // Blocks the calling thread until the user service answers; a single query of
                    // up to 1000 service users is read.
                    var users = userApiService.GetUsersAsync(query).GetAwaiter().GetResult();

                    var ids = users.Items.Select(x => x.UserGuid);

                    _serviceUsersIds = new HashSet<Guid>(ids);

                    return _serviceUsersIds;
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so callers see the failure as no service
                    // users.
                    _logger.Error(ex);
                }

                return new HashSet<Guid>();
            }
        }

        public IStatusViewModel Create(API.Model.Task task)
        {
            StatusViewModel vm = null;

            // With neither status set, no view model is built and null is returned.
            if (task.Status != null || task.TranscriptionStatus != null)
            {
                // An in-progress task held by the system is shown as system processing; because of
                // the short-circuit, the locker checks run only for in-progress tasks.
                if (task.Status != null && task.Status.Id == PelriRo.DictationState.InProgress &&
                    (LockedBySystem(task.LockedBy) || LockedBySpeechRec(task.LockedByName)))
                {
                    vm = new StatusViewModel(new global::TalraLio.Client.API.Model.Status
                    {
                        Id = StatusViewModel.SystemProcessing,
                        DisplayName = Resources.SystemProcessing,
                        IconPath = StatusViewModel.SystemProcessingIcon
                    });

                    // Both tooltip setters run in turn; when the name matches the speech
                    // recognition service, the second overwrites any tooltip chosen from the
                    // locker id.
                    SetSystemProcessingToolTip(vm, task.LockedBy);
                    SetSystemProcessingToolTipFromDisplayName(vm, task.LockedByName);
                }
                else if ((task.Status != null && task.Status.Id == PelriRo.DictationState.Pending && task.TranscriptionStatus != null &&
                          ShouldDisplayTranscriptionStatus(task.TranscriptionStatus)) ||
                         (task.Status == null && ShouldDisplayTranscriptionStatus(task.TranscriptionStatus)))
                {
                    // This mutates the task's own transcription status object, replacing its
                    // display name.
                    PopulateTranscriptionStatusDisplayName(task.TranscriptionStatus);
                    vm = new StatusViewModel(task.TranscriptionStatus);
                }
                else
                {
                    vm = new StatusViewModel(task.Status);
                }
            }

            return vm;
        }

        private static bool ShouldDisplayTranscriptionStatus(API.Model.Status transcriptionStatus)
        {
            return transcriptionStatus.Id == PelriRo.Icons.SRProofReading ||
                   transcriptionStatus.Id == PelriRo.Icons.SRSpeechRecognition ||
                   transcriptionStatus.Id == PelriRo.Icons.SRFailed;
        }

        private bool LockedBySystem(Guid? lockedBy)
        {
            if (!lockedBy.HasValue)
            {
                return false;
            }

            // ServiceUsersIds is read before the fixed ids, so any locked task triggers the
            // service user lookup.
            return ServiceUsersIds.Contains(lockedBy.Value) || 
                   lockedBy == PelriRo.Users.TranscriptionServer ||
                   lockedBy == PelriRo.Users.Dict8Server ||
                   lockedBy == PelriRo.Users.ScribeTechServer ||
                   lockedBy == PelriRo.Users.WorkflowEscalateServer ||
                   lockedBy == PelriRo.Users.ExternalWorkflowServerUser ||
                   lockedBy == PelriRo.Users.TaskImportAuthor;
        }

        private static bool LockedBySpeechRec(string lockedByName)
        {
            // The match is a case-insensitive substring test, so a name that contains the service
            // name in lower case still matches.
            return !string.IsNullOrEmpty(lockedByName) &&
                   lockedByName.Contains(TaskListConstants.TalraLioSpeechRecognitionService, StringComparison.InvariantCultureIgnoreCase);
        }

        private void PopulateTranscriptionStatusDisplayName(API.Model.Status status)
        {
            // The name is reset first, so an unknown id ends with an empty display name rather
            // than a stale one.
            status.DisplayName = string.Empty;

            if (status.Id == PelriRo.Icons.SRSpeechRecognition)
            {
                status.DisplayName = Resources.SRSpeechRecognition;
            }
            else if (status.Id == PelriRo.Icons.SRProofReading)
            {
                status.DisplayName = Resources.SRProofReading;
            }
            else if (status.Id == PelriRo.Icons.SRFailed)
            {
                status.DisplayName = Resources.SRFailed;
            }
        }

        /// <summary>
        /// A locker that matches none of these ids, such as a fetched service user, leaves the
        /// tooltip unset.
        /// </summary>
        private static void SetSystemProcessingToolTip(StatusViewModel vm, Guid? lockedBy)
        {
            if (lockedBy == PelriRo.Users.TranscriptionServer)
            {
                vm.ToolTip = Resources.TranscriptionServerTooltip;
            }
            else if (lockedBy == PelriRo.Users.Dict8Server)
            {
                vm.ToolTip = Resources.Dict8ServerTooltip;
            }
            else if (lockedBy == PelriRo.Users.ScribeTechServer)
            {
                vm.ToolTip = Resources.ScribeTechServerTooltip;
            }
            else if (lockedBy == PelriRo.Users.WorkflowEscalateServer ||
                     lockedBy == PelriRo.Users.ExternalWorkflowServerUser ||
                     lockedBy == PelriRo.Users.TaskImportAuthor)
            {
                vm.ToolTip = Resources.TalraLioServerTooltip;
            }
        }

        private static void SetSystemProcessingToolTipFromDisplayName(StatusViewModel vm, string lockedByName)
        {
            if (LockedBySpeechRec(lockedByName))
            {
                vm.ToolTip = Resources.TranscriptionServerTooltip;
            }
        }
    }
}
