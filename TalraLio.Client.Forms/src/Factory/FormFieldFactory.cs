/*
 * Supplies the view models for the fixed task fields shown alongside a form: work type and
 * workflow choices, priority with deadline, author, submitted-by and user form template searches,
 * read-only requester and profiling fields, effort and requested deadline. The choice, priority
 * and search fields are built afresh on every property read. The single-value, effort and deadline
 * fields are created on first read, and the same instance is then returned for the life of the
 * factory. Work type and workflow choices are backed by the injected work data provider, which
 * SetTaskOptions fills from task options. The priority field reuses and reconfigures the single
 * injected date picker.
 */
namespace TalraLio.Client.Forms.Factory
{
    using API;
    using API.Model;
    using API.Model.Profiling;
    using API.Services.Interfaces;
    using Client.Forms.DataProviders;
    using Client.Forms.DataProviders.Interfaces;
    using Client.Forms.Factory.Interfaces;
    using Client.Forms.Interfaces;
    using Client.Forms.ViewModels;
    using Client.Forms.ViewModels.DesignerTemplatesViewModel;
    using Client.Common.Infrastructure;
    using Client.Common.Infrastructure.Forms;
    using Client.Common.Infrastructure.FormFieldOptions;
    using Client.Common.Infrastructure.Interfaces;
    using Client.Common.Infrastructure.Presentation;
    using Client.Common.Infrastructure.Wrappers;
    using Client.Common.UI.DatePicker.Interfaces;
    using Client.Common.UI.DatePicker.Validation;
    using Client.Common.UI.DatePicker.Validation.ValidationRuleSets;
    using Client.Common.UI.DatePicker.ViewModel;
    using Client.Common.UI.UserSearch.ViewModel;
    using System;
    using System.Threading.Tasks;
    using static NetCommon.Forms;

    /// <summary>
    /// Creates the standard task form fields.
    /// Implementation for the IFormFieldFactory
    /// </summary>
    public class FormFieldFactory : IFormFieldFactory
    {
        #region Private members

        /// <summary>
        /// Cache for the lazily created fields exposed below; each stays null until its property is
        /// first read and is never cleared afterwards.
        /// </summary>
        private ISingleItemFieldViewModel<string> _submittedByField;
        private ISingleItemFieldViewModel<string> _requestedByField;
        private ISingleItemFieldViewModel<string> _authorJobTitleField;
        private ISingleItemFieldViewModel<string> _authorDepartmentField;

        private IOfficeViewModel _authorOfficeField;
        private ISingleItemFieldViewModel<string> _taskTitleField;
        private IEffortFieldViewModel _effortFieldViewModel;
        private IRequestedDeadlineSelectionViewModel _requestedDeadlineField;

        #endregion

        #region Constructors

        private readonly ICurrentUserManager _currentUserManager;

        private readonly IDateTimeWrapper _dateTimeWrapper;

        /// <summary>
        /// The same instance is handed to every priorities field this factory creates, and each
        /// creation sets its automation base again.
        /// </summary>
        private readonly IDatePickerViewModel _datePickerViewModel;

        private readonly ISession _session;


        /// <summary>
        /// Passed to the PriorityDataProvider created for each priorities field.
        /// </summary>
        private readonly TaskScheduler _taskScheduler;

        private readonly ISearchDataProviderFactory _searchDataProviderFactory;

        private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;

        /// <summary>
        /// Receives the work types and workflows set through SetTaskOptions; the work type and
        /// workflow data providers are constructed with this same instance.
        /// </summary>
        private readonly IWorkDataProvider _workDataProvider;

        /// <summary>
        /// Initialises a new instance of the <see cref="FormFieldFactory"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskScheduler">The task scheduler.</param>
        /// <param name="dateTimeWrapper">The date time wrapper.</param>
        /// <param name="datePickerViewModel">The date picker view model.</param>
        /// <param name="currentUserManager">The current user manager.</param>
        /// <param name="searchDataProviderFactory">A search data provider factory.</param>
        /// <param name="applicationDispatcherWrapper">The application dispatcher wrapper.</param>
        /// <param name="workDataProvider">The WorkData Provider.</param>
        /// <exception cref="System.ArgumentNullException">
        /// currentUserManager
        /// or
        /// session
        /// or
        /// taskScheduler
        /// or
        /// dateTimeWrapper
        /// or
        /// datePickerViewModel
        /// or
        /// applicationDispatcherWrapper
        /// or
        /// workDataProvider
        /// </exception>
        public FormFieldFactory(ISession session, TaskScheduler taskScheduler, IDateTimeWrapper dateTimeWrapper,
            IDatePickerViewModel datePickerViewModel, ICurrentUserManager currentUserManager,
            ISearchDataProviderFactory searchDataProviderFactory,   
            IApplicationDispatcherWrapper applicationDispatcherWrapper, IWorkDataProvider workDataProvider)
        {
            // Every dependency except searchDataProviderFactory is checked here; that one is first
            // used when an author, secretary or user form templates field is created.
            if (currentUserManager == null)
            {
                throw new System.ArgumentNullException("currentUserManager");
            }

            if (session == null)
            {
                throw new System.ArgumentNullException("session");
            }

            if (taskScheduler == null)
            {
                throw new System.ArgumentNullException("taskScheduler");
            }

            if (dateTimeWrapper == null)
            {
                throw new System.ArgumentNullException("dateTimeWrapper");
            }

            if (datePickerViewModel == null)
            {
                throw new System.ArgumentNullException("datePickerViewModel");
            }

            if (applicationDispatcherWrapper == null)
            {
                throw new System.ArgumentNullException("applicationDispatcherWrapper");
            }

            if (workDataProvider == null)
            {
                throw new System.ArgumentNullException("workDataProvider");
            }

            _currentUserManager = currentUserManager;
            _session = session;
            _taskScheduler = taskScheduler;
            _dateTimeWrapper = dateTimeWrapper;
            _datePickerViewModel = datePickerViewModel;
            _searchDataProviderFactory = searchDataProviderFactory;
            _applicationDispatcherWrapper = applicationDispatcherWrapper;
            _workDataProvider = workDataProvider;
        }

        #endregion

        /// <summary>
        /// Sets the task options.
        /// </summary>
        /// <param name="taskOptions">The task options.</param>
        public void SetTaskOptions(TaskOptions taskOptions)
        {
            // Only WorkTypes and Workflows are copied out of the options; taskOptions must not be
            // null.
            var workData = new WorkData
            {
                WorkTypes = taskOptions.WorkTypes,
                Workflows = taskOptions.Workflows
            };

            // Stored in the injected provider, the same one the work type and workflow data
            // providers are given.
            _workDataProvider.SetWorkData(workData);
        }

        #region IFormFieldFactory Members

        /// <summary>
        /// Each read returns a new field with a new data provider; two reads never give the same
        /// instance.
        /// </summary>
        public IMultipleChoiceFormField<WorkflowFormFieldOption> WorkFlowFormField => CreateWorkflowFormField();

        /// <summary>
        /// Passes true so the provider excludes voice work types;
        /// FormTemplatesSettingsWorkTypeFormField passes false and keeps them.
        /// </summary>
        public IMultipleChoiceFormField<WorkTypeFormFieldOption> NowWorkTypeFormField
            => CreateWorktypeFormField(true);

        public IMultipleChoiceFormField<WorkTypeFormFieldOption> FormTemplatesSettingsWorkTypeFormField 
            => CreateWorktypeFormField(false);

        /// <summary>
        /// A new field on each read, but every one is built around the shared injected date picker,
        /// so each read calls SetAutomationBase on that same picker again.
        /// </summary>
        public IPrioritiesFormField PrioritiesFormField => CreatePrioritesFormField();

        /// <summary>
        /// Author, submitted-by and user form template fields are new on each read, each with a new
        /// search view model over a new search data provider.
        /// </summary>
        public IUserFormField AuthorFormField => CreateAuthorFormField();

        public ISecretaryFormField OverrideSubmittedByField => CreateSecretaryFormField();

        public IUserFormField UserFormTemplatesField => CreateUserFormTemplatesFormField();

        /// <summary>
        /// Created on first read and cached in _requestedByField; later reads return that same
        /// instance.
        /// </summary>
        public ISingleItemFieldViewModel<string> RequestedByField => _requestedByField ?? (_requestedByField = GetRequestByFormField());

        /// <summary>
        ///     Gets the submitted by form field.
        /// </summary>
        /// <value>
        ///     The submitted by form field.
        /// </value>
        public ISingleItemFieldViewModel<string> SubmittedByField => _submittedByField ?? (_submittedByField = GetSubmittedByFormField());

        /// <summary>
        ///     Gets the author job title profiling field.
        /// </summary>
        /// <value>
        ///     The job title profiling field.
        /// </value>
        public ISingleItemFieldViewModel<string> AuthorJobTitleField => _authorJobTitleField ?? (_authorJobTitleField = GetAuthorJobTitleProfilingField());

        /// <summary>
        ///     Gets the author department profiling field.
        /// </summary>
        /// <value>
        ///     The author department profiling field.
        /// </value>
        public ISingleItemFieldViewModel<string> AuthorDepartmentField => _authorDepartmentField ?? (_authorDepartmentField = GetAuthorDepartmentProfilingField());

        /// <summary>
        ///     Gets the author office profiling field.
        /// </summary>
        /// <value>
        ///     The author office profiling field.
        /// </value>
        public IOfficeViewModel AuthorOfficeField => _authorOfficeField ?? (_authorOfficeField = GetAuthorOfficeProfilingField());

        /// <summary>
        ///     Gets the title profiling field.
        /// </summary>
        /// <value>
        ///     The title profiling field.
        /// </value>
        public ISingleItemFieldViewModel<string> TaskTitleField => _taskTitleField ?? (_taskTitleField = GetTitleProfilingField());
        
        /// <summary>
        /// Cached like the profiling fields; built with no dependencies.
        /// </summary>
        public IEffortFieldViewModel EffortField => _effortFieldViewModel ?? (_effortFieldViewModel = new EffortFieldViewModel());

        /// <summary>
        /// Cached on first read. Unlike the priorities field, it gets its own new
        /// DatePickerViewModel instead of the injected one, plus an EmptyDataProvider, so it shares
        /// no picker with the priorities field.
        /// </summary>
        public IRequestedDeadlineSelectionViewModel RequestedDeadlineField => _requestedDeadlineField ?? (_requestedDeadlineField =
                          new RequestedDeadlineSelectionViewModel(new EmptyDataProvider(),
                            new DatePickerViewModel(_dateTimeWrapper), _dateTimeWrapper)
                      {
                          FieldName = Properties.Resources.RequestedDeadline,
                          NullText = Properties.Resources.NoDeadline,
                          Type = ControlType.RequestedDeadline
                      });

        /// <summary>
        /// Handles only Readonly and SectionHeader, returning a new visible field for each; any
        /// other type yields null, so callers must check the result.
        /// </summary>
        public IFormField Create(ControlType type)
        {
            switch (type)
            {
                case ControlType.Readonly:
                    return new LabelViewModel()
                    {
                        Type = ControlType.Readonly,
                        Visible = true,
                        AutomationId = "taskcreation_readonly"
                    };
                case ControlType.SectionHeader:
                    return new SectionHeaderFieldViewModel()
                    {
                        Type = type,
                        Visible = true,
                        AutomationId = "taskcreation_sectionheader"
                    };
                default:
                    return null;
            }
        }
        #endregion

        #region Create Fields

        /// <summary>
        /// The work type field is marked as the first control; the workflow and priorities fields
        /// set IsFirstControl to false.
        /// </summary>
        private IMultipleChoiceFormField<WorkTypeFormFieldOption> CreateWorktypeFormField(bool excludeVoiceWorkTypes)
        {
            return new MultipleChoiceFieldViewModel<WorkTypeFormFieldOption>(new WorkTypeDataProvider(_workDataProvider, excludeVoiceWorkTypes))
            {
                AutomationId = "taskcreation_worktypecombo",
                FieldName = Properties.Resources.WorkType,
                IsFirstControl = true,
                Visible = true
            };
        }

        /// <summary>
        /// RequestedBy and SubmittedBy are Readonly-typed controls that stay visible and, unlike
        /// the profiling fields below, do not set IsReadOnly.
        /// </summary>
        private static ISingleItemFieldViewModel<string> GetRequestByFormField()
        {
            return new SingleItemFieldViewModel<string>(null)
            {
                AutomationId = "taskedit_RequestedBy",
                FieldName = Properties.Resources.RequestedBy,
                Visible = true,
                Type = ControlType.Readonly
            };
        }

        private static ISingleItemFieldViewModel<string> GetSubmittedByFormField()
        {
            return new SingleItemFieldViewModel<string>(null)
            {
                AutomationId = "taskedit_SubmittedBy",
                FieldName = Properties.Resources.SubmittedBy,
                Visible = true,
                Type = ControlType.Readonly
            };
        }

        /// <summary>
        /// Of the three author profiling fields, job title and office start hidden and department
        /// starts visible; all three set IsReadOnly.
        /// </summary>
        private static ISingleItemFieldViewModel<string> GetAuthorJobTitleProfilingField()
        {
            return new SingleItemFieldViewModel<string>(null)
            {
                AutomationId = "taskedit_JobTitle",
                FieldName = Properties.Resources.JobTitle,
                IsReadOnly = true,
                Visible = false,
                Type = ControlType.Readonly
            };
        }

        private static ISingleItemFieldViewModel<string> GetAuthorDepartmentProfilingField()
        {
            return new SingleItemFieldViewModel<string>(null)
            {
                AutomationId = "taskedit_Department",
                FieldName = Properties.Resources.Department,
                IsReadOnly = true,
                Visible = true,
                Type = ControlType.Readonly
            };
        }

        private static IOfficeViewModel GetAuthorOfficeProfilingField()
        {
            return new OfficeViewModel(null)
            {
                AutomationId = "taskedit_Office",
                FieldName = Properties.Resources.Office,
                IsReadOnly = true,
                Visible = false,
                Type = ControlType.Readonly
            };
        }

        /// <summary>
        /// Title is the only profiling field built as a Text control; it starts hidden and carries
        /// the title hint as InstructionText.
        /// </summary>
        private static ISingleItemFieldViewModel<string> GetTitleProfilingField()
        {
            return new TextFieldViewModel(null)
            {
                AutomationId = "taskedit_TaskTitle",
                FieldName = Properties.Resources.Title,
                Visible = false,
                Type = ControlType.Text,
                InstructionText = Common.Infrastructure.Properties.Resources.TitleHint
            };
        }

        private IMultipleChoiceFormField<WorkflowFormFieldOption> CreateWorkflowFormField()
        {
            return new MultipleChoiceFieldViewModel<WorkflowFormFieldOption>(new WorkflowDataProvider(_workDataProvider))
            {
                AutomationId = "taskcreation_workflowcombo",
                FieldName = Properties.Resources.Workflow,
                IsFirstControl = false,
                Visible = true
            };
        }

        /// <summary>
        /// Reconfigures the shared injected picker on every call. In the object initialiser,
        /// DatePicker = { ... } does not replace the DatePicker property; it sets DateTimeValidator
        /// on the object that property already returns, pairing the now/due-by rule set with the
        /// deadline rule set.
        /// </summary>
        private PrioritiesFieldViewModel CreatePrioritesFormField()
        {
            _datePickerViewModel.SetAutomationBase("datepicker");

            // Each field gets a new PriorityDataProvider built on the session and the injected
            // scheduler.
            return new PriorityDeadlineField(_datePickerViewModel, _dateTimeWrapper, new PriorityDataProvider(_session, _taskScheduler))
            {
                AutomationId = "taskcreation_priorityTypeCombo",
                FieldName = Properties.Resources.Priority,
                IsFirstControl = false,
                Visible = true,
                Type = ControlType.PriorityDeadline,
                DatePicker =
                {
                    DateTimeValidator = new DateTimeValidator
                    {
                        RuleSet = new TalraLioNowDueByValidationRuleSet(),
                        DeadlineValidationRuleSet = new DeadlineValidationRuleSet()
                    }
                }
            };
        }

        private AuthorFieldViewModel CreateAuthorFormField()
        {
            var searchProvider = new AuthorSearchViewModel(_searchDataProviderFactory.CreateAuthorProvider());

            // The user service is fetched from the session each time an author field is built, and
            // the current user manager is passed along with it.
            return new AuthorFieldViewModel(_session.GetService<IUserService>(),
                searchProvider,
                _currentUserManager)
            {
                AutomationId = "taskcreation_textbox_authorname",
                FieldName = Properties.Resources.AuthorName,
                Visible = true
            };
        }

        private SecretaryFieldViewModel CreateSecretaryFormField()
        {
            var searchProvider = new SecretarySearchViewModel(_searchDataProviderFactory.CreateSecretaryProvider());

            return new SecretaryFieldViewModel(searchProvider)
            {
                AutomationId = "taskcreation_textbox_secretaryname",
                FieldName = Properties.Resources.SubmittedBy,
                Visible = true,
            };
        }

        private UserFormTemplatesFieldViewModel CreateUserFormTemplatesFormField()
        {
            var searchProvider = new UserFormTemplatesSearchViewModel(_searchDataProviderFactory.CreateUserFormTemplatesProvider());

            // Unlike the author and secretary fields, this field sets no AutomationId and reuses
            // the AuthorName label.
            return new UserFormTemplatesFieldViewModel(searchProvider)
            {
                FieldName = Properties.Resources.AuthorName,
                Visible = true
            };
        }

        #endregion

    }
}
