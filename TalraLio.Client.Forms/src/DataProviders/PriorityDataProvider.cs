/*
 * Loads every priority from the priority service on a task started on the supplied scheduler and
 * publishes the result as form field options through DataReceived. Both parameterless and per-user
 * requests run the same full fetch. The service's list is ordered by Order, then mapped to
 * PriorityFormFieldOption. A failure during the fetch raises DataReceived with an empty list
 * instead of a result.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.Forms.DataProviders
{
   public class PriorityDataProvider : IPriorityDataProvider
   {
      /// <summary>
      /// Decides which thread runs the fetch and therefore which thread DataReceived handlers run
      /// on.
      /// </summary>
      private readonly TaskScheduler _taskScheduler;
      private readonly IPriorityService _priorityService;
 
      public event Action<IEnumerable<FormFieldOption>> DataReceived = c => { };

      public PriorityDataProvider(ISession session, TaskScheduler taskScheduler)
      {
         _taskScheduler = taskScheduler;
         _priorityService = session.GetService<IPriorityService>();
      }

      /// <summary>
      /// The ApiException catch only covers task start; server errors inside the task are caught
      /// there and reported as an empty list on the scheduler's thread.
      /// </summary>
      private void GetAll()
      {
         try
         {
            var task = new Task(() =>
            {
               try
               {
                  // Only the service call runs eagerly here; sorting and conversion are deferred,
                  // so they happen when a handler enumerates the sequence, and each enumeration
                  // builds new option objects.
                  DataReceived(
                     ConvertToFieldOptions(
                        _priorityService.GetAll()
                           .OrderBy(x => x.Order)));
               }
               catch (Exception)
               {
                  DataReceived(new List<FormFieldOption>());
               }
            });
            task.Start(_taskScheduler);
         }
         catch (ApiException)
         {
            DataReceived(new List<FormFieldOption>());
         }
      }

      /// <summary>
      /// Ordering comes from the earlier OrderBy on Order; SortOrder is fixed at 0, and Value holds
      /// the display name.
      /// </summary>
      private static IEnumerable<FormFieldOption> ConvertToFieldOptions(IEnumerable<Priority> priorities)
      {
         return priorities
            .Select(priority => new PriorityFormFieldOption
            {
               Colour = priority.Colour,
               EscalateType = (TalraLio.NetCommon.EscalateType)priority.EscalateType,
               Id = priority.Id,
               IsDefault = priority.IsDefault,
               DisplayName = priority.DisplayName,
               Value = priority.DisplayName,
               SortOrder = 0
            });
      }

      public void RequestData()
      {
         GetAll();
      }

      /// <summary>
      /// The userId is ignored, so every user gets the same priority list.
      /// </summary>
      public void RequestDataForUser(Guid userId)
      {
         GetAll();
      }

      /// <summary>
      /// Priorities have no parent field, so requests filtered by a parent value are rejected.
      /// </summary>
      public void RequestData(string parentValue)
      {
         throw new NotSupportedException();
      }
   }
}
