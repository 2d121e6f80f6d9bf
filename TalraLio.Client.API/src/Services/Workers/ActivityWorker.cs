/*
 * Records user activities in the local database and forwards stored ones to the hub service. Each
 * new activity is saved locally first. Then, if the session is active, every stored activity is
 * converted to the service model, sent in one batch and deleted locally. Both steps catch and log
 * their own exceptions and never throw, so a failed send leaves activities stored for the next
 * submit.
 */
using AutoMapper;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Services.Common.Interfaces;
using System;
using System.Linq;
using TalraLio.Client.API.Logging;
using UserActivity = TalraLio.Services.Common.Model.UserActivity;

namespace TalraLio.Client.API.Services.Workers
{
    internal class ActivityWorker : WorkerBase<Data.Model.UserActivity, Model.UserActivity>, IActivityWorker
    {
        readonly IHubServiceProvider _hubServiceProvider;
        private readonly ILogger _logger;

        internal ActivityWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider, IHubServiceProvider hubServiceProvider, ILogger logger)
            : base(uowProvider, converterProvider)
        {
            _hubServiceProvider = hubServiceProvider;
            _logger = logger;
        }

        /// <summary>
        /// Returns without submitting when the local save failed. When the session is not Active,
        /// the activity stays stored until a later call to SubmitLocalActivities.
        /// </summary>
        public void SubmitActivity(Model.UserActivity activity, ISessionInfo sessionInfo)
        {
            if (!AddLocalActivity(activity))
                return;

            // Sends every stored activity, not just this one, so anything left from earlier failed
            // or offline submits goes out as well.
            if (sessionInfo.State == State.Active)
            {
                SubmitLocalActivities();
            }
        }

        public void SubmitLocalActivities()
        {
            try
            {
                using (var uow = UowProvider.GetUnitOfWork(treatAsWriteable: true, isReadOnly: false))
                {
                    var repository = uow.GetRepository<Data.Model.UserActivity>();

                    var activities = repository.GetAll();

                    if (activities.Any())
                    {
                        var list =
                            activities.Select(DataToApiModel)
                                .ToList();
                        var eList = list.Select(Convert).ToList();

                        // The hub call comes before the delete. If it throws, the catch below
                        // runs, the unit of work is not saved and the activities stay stored for a
                        // retry.
                        _hubServiceProvider.GetInstance().AddActivities(eList);

                        repository.DeleteAll(activities);
                        uow.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers such as SubmitActivity cannot tell
                // whether the send succeeded.
                _logger.Error(ex, "Could not submit activities to TalraLio services");
            }
        }

        /// <summary>
        /// Saves one activity in its own writable unit of work. It returns false, after logging,
        /// when the save throws, and true otherwise.
        /// </summary>
        bool AddLocalActivity(Model.UserActivity activity)
        {
            var ok = true;

            try
            {
                using (var uow = UowProvider.GetUnitOfWork(treatAsWriteable: true, isReadOnly: false))
                {
                    var repository = uow.GetRepository<Data.Model.UserActivity>();
                    repository.Add(ApiToDataModel(activity));
                    uow.Save();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Could not save activity to local database");
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Copies each field of the API model into the service-layer UserActivity.
        /// </summary>
        static UserActivity Convert(Model.UserActivity activity)
        {
            return new UserActivity
            {
                Id = activity.Id,
                ClientInstanceId = activity.ClientInstanceId,
                UserId = activity.UserId,
                Action = activity.Action,
                ActionDate = activity.ActionDate,
                ApplicationId = activity.ApplicationId,
                SessionId = activity.SessionId
            };
        }
    }
}
