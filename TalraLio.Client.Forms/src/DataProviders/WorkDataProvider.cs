/*
 * Fetches work data for a user on a background task and reports it through WorkDataAvailable. Data
 * given to SetWorkData serves as a cache: once set, both request methods raise the event with it
 * at once instead of starting a task. Otherwise a lock and the state of the last task allow only
 * one fetch at a time, and a request made while one is running is dropped, not queued.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.DataProviders
{
   public class WorkDataProvider : IWorkDataProvider
   {
      private readonly IWorkDataService _workDataService;
      private readonly TaskScheduler _taskScheduler;
      private readonly ISession _session;
      /// <summary>
      /// The last started fetch, read and replaced only inside the lock.
      /// </summary>
      private Task _task;
      private readonly object _lock = new object();
      private WorkData _workData;

      #region Events

      public event Action<IEnumerable<FormFieldOption>> DataReceived;
      /// <summary>
      /// Defaults to an empty handler so it can be raised without a null check.
      /// </summary>
      public event Action<WorkData> WorkDataAvailable = c => { };

      #endregion

      #region Constructor

      public WorkDataProvider(ISession session, TaskScheduler taskScheduler)
      {
         if (session == null)
            throw new ArgumentNullException("session");
         if (taskScheduler == null)
            throw new ArgumentNullException("taskScheduler");

         _session = session;
         _workDataService = session.GetService<IWorkDataService>();
         _taskScheduler = taskScheduler;
      }
      #endregion

      #region Interface implementation

      public void RequestData()
      {
         if (_workData != null)
         {
            WorkDataAvailable(_workData);
            return;
         }
         // The check and the task start happen under one lock, so two callers cannot both start a
         // fetch.
         lock (_lock)
         {
            if (ShouldGetData())
            {
               _task = new Task(() =>
               {
                  GetUserWorkData(_session.UserId);
               });
               // Runs on the scheduler given to the constructor, and the service call and the
               // event run inside this task.
               _task.Start(_taskScheduler);
            }
         }
      }

      public void RequestDataForUser(Guid userId)
      {
         if (_workData != null)
         {
            WorkDataAvailable(_workData);
            return;
         }
         lock (_lock)
         {
            if (ShouldGetData())
            {
               _task = new Task(() =>
               {
                  GetUserWorkData(userId);
               });
               _task.Start(_taskScheduler);
            }
         }
      }

      #endregion

      #region Private Methods

      private void GetUserWorkData(Guid userId)
      {
         var workData = new WorkData();
         try
         {
            // An ApiException leaves an empty WorkData, which is still reported; the result is not
            // stored in _workData, so the next request fetches again.
            workData = _workDataService.GetUserWorkData(userId, true);
         }
         catch (ApiException) { }

         WorkDataAvailable(workData);
      }

      private bool ShouldGetData()
      {
         // Any finished task, whether completed, faulted or cancelled, allows a new one.
         return _task == null || _task.IsCompleted;
      }
      /// <summary>
      /// Parent-value requests are not supported and always throw.
      /// </summary>
      public void RequestData(string parentValue)
      {
         throw new NotSupportedException();
      }

      #endregion

      public void SetWorkData(WorkData workData)
      {
         _workData = workData;
      }
   }
}
