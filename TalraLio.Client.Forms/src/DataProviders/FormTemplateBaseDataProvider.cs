/*
 * Loads the form templates available to an author for a work type and publishes them as field
 * options through the DataReceived event. RequestData starts GetFormTemplateInfo as a task on the
 * injected scheduler, then blocks on its Result and raises the event only for a non-null list. The
 * _task field holds that run and also decides whether a new one may start. GetFormTemplateInfo
 * queries the form template service with an author, work type and form filter and hands the rows
 * to ConvertToFieldOptions, which sorts them and prepends a blank option. Author starts as the
 * current user, and WorkType must be set before a request yields data.
 */
namespace TalraLio.Client.Forms.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using TalraLio.Client.API;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
    using TalraLio.Client.Common.Infrastructure.Forms;
    using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
    using TalraLio.Client.Common.Infrastructure.Interfaces;
    using TalraLio.Client.Forms.DataProviders.Interfaces;

    public class FormTemplateBaseDataProvider : IFormTemplateBaseDataProvider
    {
        private readonly IFormTemplateDataService _formTemplateDataService;
        private readonly TaskScheduler _taskScheduler;
        /// <summary>
        /// Last started lookup; it is null until the first RequestData call and is checked by
        /// ShouldGetData.
        /// </summary>
        private Task<IEnumerable<FormFieldOption>> _task;

        public FormTemplateBaseDataProvider(ISession session, TaskScheduler taskScheduler, ICurrentUserManager currentUserManager)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (taskScheduler == null)
            {
                throw new ArgumentNullException("taskScheduler");
            }

            if (currentUserManager == null)
            {
                throw new ArgumentNullException("currentUserManager");
            }

            this._formTemplateDataService = session.GetService<IFormTemplateDataService>();
            this._taskScheduler = taskScheduler;
            // Defaults the author to the signed-in user; callers may overwrite it through the
            // Author property.
            this.Author = currentUserManager.CurrentUser.UserGuid;
        }

        /// <summary>
        /// Initialised with an empty delegate, so raising it needs no null check when nobody has
        /// subscribed.
        /// </summary>
        public event Action<IEnumerable<FormFieldOption>> DataReceived = delegate { };

        public Guid Author { get; set; }

        public API.Model.Profiling.WorkType WorkType { get; set; }

        public void RequestData()
        {
            if (ShouldGetData())
            {
                this._task = new Task<IEnumerable<FormFieldOption>>(this.GetFormTemplateInfo);
                this._task.Start(this._taskScheduler);

                // Reading Result blocks until the task ends, so the event fires on the caller's
                // thread; exceptions other than ApiException come out of Result wrapped in an
                // AggregateException.
                if (this._task.Result != null)
                {
                    this.DataReceived(this._task.Result);
                }
            }
        }

        public void RequestDataForUser(Guid userId)
        {
        }

        public void RequestData(string parentValue)
        {
        }

        private static IEnumerable<FormFieldOption> ConvertToFieldOptions(IEnumerable<API.Model.FormTemplateRef> formTemplates)
        {
            // Every option gets SortOrder 1, so the final order comes from the alphabetical sort
            // on DisplayName.
            var fieldOptions = formTemplates.Select(x => new FormTemplateFormFieldOption(x) { Id = x.Id, DisplayName = x.FormTemplateName, SortOrder = 1 })
                                  .OrderBy(x => x.DisplayName)
                                  .ToList();

            // The blank entry is prepended only when at least one template exists; an empty result
            // stays an empty list.
            if (fieldOptions.Any())
            {
                fieldOptions.Insert(0, FormTemplateFormFieldOption.Blank);
            }

            return fieldOptions;
        }

        private bool ShouldGetData()
        {
            // A still-running task blocks further requests; any finished one, whether completed,
            // faulted or cancelled, allows a new one.
            return this._task == null || this._task.IsCompleted;
        }

        private IEnumerable<FormFieldOption> GetFormTemplateInfo()
        {
            try
            {
                // Returns null, which suppresses DataReceived, when WorkType or its FormId is
                // missing or when the author or form id is the empty Guid.
                if (this.WorkType?.FormId == null || this.Author == Guid.Empty || this.WorkType.FormId == Guid.Empty)
                {
                    return null;
                }

                // Example filter: "authorId eq <author guid> and workTypeId eq <work type id> and
                // formId eq <form id>"; the same three values are also passed as separate
                // arguments, and the async call is waited on synchronously.
                return ConvertToFieldOptions(this._formTemplateDataService.GetFormTemplateInfo(new TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters { Filter = $"authorId eq {Author} and workTypeId eq {this.WorkType.Id} and formId eq {this.WorkType.FormId.Value}" }, Author, this.WorkType.Id, this.WorkType.FormId.Value).GetAwaiter().GetResult().ToList());
            }
            catch (ApiException)
            {
                // A failed API call is handled like missing input: null is returned and no event
                // is raised.
                return null;
            }
        }
    }
}
