/*
 * Queues update jobs for tasks on a job manager and drives them by the session's connection. A
 * registered session's status and state changes set the shared _connected flag, starting
 * processing when connected and pausing the job manager otherwise. CommitTask and CommitTasks add
 * one job per task and then call Process, which signals the job manager when connected or asks the
 * session to reconnect. Errors reported by the job manager can move the session into a
 * credentials-required state or disconnect it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Replication.JobHandling;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Services
{
    internal class UpdateService : IUpdateService
    {
        private readonly IJobManager _jobManager;
        private ISession _session;
        /// <summary>
        /// Starts false, so until a Connected or Active state or a Connected status arrives,
        /// Process only asks the session to reconnect.
        /// </summary>
        private bool _connected;

        private void OnSessionStateChanged(State sessionState)
        {
            switch (sessionState)
            {
                // Connected and Active both count as connected; every other state pauses the job
                // manager until a connected state returns.
                case State.Connected:
                case State.Active:
                    _connected = true;
                    Process();
                    break;
                default:
                    _connected = false;
                    _jobManager.Pause();
                    break;
            }
        }

        public UpdateService(IJobManager jobManager)
        {
            _jobManager = jobManager;
            _jobManager.OnError += OnProcessingError;
        }

        private void OnConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            if (args.ConnectionStatus == ConnectionStatus.Connected)
            {
                _connected = true;
                Process();
            }
            else
            {
                _connected = false;
                _jobManager.Pause();
            }
        }

        public void CommitTask(Task task, TaskJobType jobType)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            switch (jobType)
            {
                case TaskJobType.Update:
                    // A task is batched when any of its files is not itself FilesMain, has an
                    // auxiliary file of type FilesMain or FormsMain, and has any action other than
                    // DeleteFile. For example, a file whose auxiliary is FormsMain and which is
                    // not being deleted gives Batch, while a task with no such file gets Now.
                    bool hasPatchFile = task.Files.Any(x => x.Type != (int)TalraLioFolderType.FilesMain &&
                                                             (x.AuxiliaryFile?.Type == (int)TalraLioFolderType.FilesMain ||
                                                              x.AuxiliaryFile?.Type == (int)TalraLioFolderType.FormsMain) &&
                                                             x.Action != TalraLioFileAction.DeleteFile);
                    UpdateTaskJob taskJob = new UpdateTaskJob
                    {
                        Id = task.Id,
                        Priority = hasPatchFile
                            ? JobPriority.Batch
                            : JobPriority.Now
                    };

                    _jobManager.AddJob(taskJob);
                    break;
                case TaskJobType.Delete:
                    // Delete queues no job, but Process below still runs.
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(jobType), jobType, null);
            }

            Process();
        }

        public void CommitTasks(IEnumerable<Task> tasks, TaskJobType jobType)
        {
            switch (jobType)
            {
                case TaskJobType.Update:

                    // Same priority rule as CommitTask, applied to each task; Process is called
                    // once after the whole batch is queued.
                    foreach (Task task in tasks)
                    {
                        bool hasPatchFile = task.Files.Any(x => x.Type != (int)TalraLioFolderType.FilesMain &&
                                                                 (x.AuxiliaryFile?.Type == (int)TalraLioFolderType.FilesMain ||
                                                                  x.AuxiliaryFile?.Type == (int)TalraLioFolderType.FormsMain) &&
                                                                 x.Action != TalraLioFileAction.DeleteFile);
                        UpdateTaskJob taskJob = new UpdateTaskJob
                        {
                            Id = task.Id,
                            Priority = hasPatchFile
                                ? JobPriority.Batch
                                : JobPriority.Now
                        };

                        _jobManager.AddJob(taskJob);
                    }

                    break;
                case TaskJobType.Delete:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(jobType), jobType, null);
            }

            Process();
        }

        public void Process()
        {
            if (!_connected)
            {
                // With no registered session this does nothing, and the queued jobs stay with the
                // job manager.
                _session?.Reconnect();
            }
            else
            {
                _jobManager.Signal();
            }
        }
 
        public bool HasPendingUpdate(Guid jobId)
        {
            return _jobManager.DoesJobExist(jobId);
        }

        public bool CancelUpdate(Guid jobId)
        {
            return _jobManager.CancelJob(jobId);
        }

        public void Shutdown()
        {
            _jobManager.Shutdown();
        }

        public void Register(ISession session)
        {
            _session = session;

            if (_session == null)
            {
                return;
            }

            _session.ConnectionStatusChanged += OnConnectionStatusChanged;
            _session.StateChanged += OnSessionStateChanged;
        }

        private void OnProcessingError(Exception ex)
        {
            // Only ApiException errors are acted on; any other exception from the job manager is
            // ignored here.
            if (!(ex is ApiException apiEx))
            {
                return;
            }

            ISessionContext context = (ISessionContext) _session;

            switch (apiEx.ErrorCode)
            {
                // An InvalidCredentials error moves the session to RequireCredentials with reason
                // PasswordExpired unless it is already in that state, so repeated errors do not
                // re-enter it.
                case ErrorCode.InvalidCredentials
                    when context.State != State.RequireCredentials:
                    context.ChangeState(new RequireCredentialsState(context,
                        ConnectionStatusChangeReason.PasswordExpired));
                    break;
                // NoConnection disconnects only a session that is Active or Connected; in other
                // states, and for other error codes, nothing changes.
                case ErrorCode.NoConnection 
                    when context.State == State.Active
                         || context.State == State.Connected:
                    context.Disconnect(true);
                    break;
            }
        }
    }
}
