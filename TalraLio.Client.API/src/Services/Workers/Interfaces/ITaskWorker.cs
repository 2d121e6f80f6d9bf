/*
 * Declares the task operations that sit on top of IWorkerBase, which pairs the data-layer task
 * with the client Model.Task. They cover creation, lookup, search and folder queries, cancel,
 * recall and retry, workflow option selection, and split, cancel-split and merge.
 */
using AutoMapper;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Constants;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Extensions;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Services.Providers.Interfaces;
using TalraLio.Client.API.Services.Wrappers;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.API.Wrappers;
using IDateTimeOffsetWrapper = TalraLio.Client.API.Wrappers.IDateTimeOffsetWrapper;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Model.Search;
using TalraLio.Services.Common.Model.v2;
using TalraLio.Services.Common.Model;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using NetTaskType = TalraLio.NetCommon.TaskType;
using ServiceTask = TalraLio.Services.Common.Model.v2.Task;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="TaskWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface ITaskWorker : IWorkerBase<Data.Model.Task, Model.Task>
    {
        /// <summary>
        /// Settable, so a worker's session can be replaced after the worker is created.
        /// </summary>
        ISessionInfo SessionInfo { get; set; }
        /// <summary>
        /// By the NetTaskType alias, taskType is NetCommon.TaskType, not the class of int constants
        /// with the same name in Services.Tasks.
        /// </summary>
        Model.Task SynchronousCreate(NetTaskType taskType, ITaskParameters taskParams);
        /// <summary>
        /// workflow and priority are required here; taskParams is optional and defaults to null.
        /// </summary>
        Model.Task Create(NetTaskType taskType, Model.Workflow workflow, Model.Priority priority, ITaskParameters taskParams = null);
        Model.Task Retrieve(Guid taskId);
        void Update(Model.Task task);
        Model.Task Delete(Guid taskId);
        void Cancel(Model.Task task);
        void Recall(Model.Task task);
        Model.Task Retry(Guid taskId);
        ICollection<Model.Task> RetryAllFailed();
        ICollection<Model.Task> GetTasksRequiringRecovery();
        /// <summary>
        /// total comes back through out alongside the collection, so the caller gets both from one
        /// call.
        /// </summary>
        ICollection<Model.Task> GetTasks(TaskSearchParams searchParams, out int total, bool useConverter = false);
        Model.Task Open(Guid taskId);
        Model.Task GetArchivedTask(Guid taskId, int? locale);
        Model.Task GetTask(Guid taskId);
        Model.Task Preview(Guid taskId, int locale);
        void Unlock(Guid taskId);
        void AddDestination(List<Guid> taskIds, Guid targetFolderId);
        /// <summary>
        /// eTag is passed in with the ids; ITaskServiceWrapper.TransitionStep takes the same
        /// arguments.
        /// </summary>
        void SelectOption(Guid taskId, Guid workflowId, Guid stepId, Guid optionId, string eTag);
        ICollection<Model.Task> RetrieveTasksInFolder(Guid folderId);
        ICollection<Model.Task> RetrieveTasksInFolderByState(Guid folderId, Guid taskState);
        /// <summary>
        /// Takes an IQueryable of ids rather than a materialised list, so the caller can compose
        /// the id query.
        /// </summary>
        ICollection<Model.Task> RetrieveByIds(IQueryable<Guid> taskIds);
        /// <summary>
        /// Returns a nullable id and takes eTag by value. ITaskServiceWrapper.Split, by contrast,
        /// returns a plain Guid and takes eTag by ref.
        /// </summary>
        Guid? Split(Guid taskId, TaskSplitInfo taskSplitInfo, string eTag);
        bool CancelSplit(Guid taskId, string eTag);
        bool Merge(Guid taskId, TaskMergeInfo taskMergeInfo);
    }
}
