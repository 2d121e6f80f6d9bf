namespace TalraLio.Services.Common.Interfaces
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
    using System.ServiceModel;

    using TalraLio.Core;
	using TalraLio.Services.Common.Faults;
	using TalraLio.Services.Common.Model;
	using TalraLio.Services.Common.Model.Deadline;
	using TalraLio.Services.Common.Model.Search;
	using TalraLio.Services.Common.Model.v2;
	using Task = TalraLio.Services.Common.Model.v2.Task;
	using TalraLio.NetCommon;

	/// <summary>
	/// Defines services provided by the Hub.
	/// </summary>
	[ServiceContract(Namespace = "http://talralio.com/", SessionMode = SessionMode.Required)]
	public interface IHubService
	{
		/// <summary>Add activities to the user's daily TimeKeeps.</summary>
		/// <param name="userActivities">Activities to add.</param>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		[Obsolete("Unused Time Capture feature, empty shell retained for backwards compat.")]
		void AddActivities(IEnumerable<UserActivity> userActivities);

        /// <summary>Returns AudioSettings</summary>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        AudioSetting GetAudioSettings();

        /// <summary>Returns Office by its ID</summary>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Office GetOfficeById(Guid officeId);

        /// <summary>
        /// Returns a <see cref="SiteDetails"/> containing information to help navigate the user between each service.
        /// </summary>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        SiteDetails GetSiteDetails();

        /// <summary>returns the list of possible values from the datasource.</summary>
        /// <param name="dataSourceId">The ID of the datasource.</param>
        /// <returns>Array of data values.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        DataValue[] GetValues(Guid dataSourceId);

        /// <summary>
        /// returns the full list of field values for a specific <paramref name="formInstanceId"/> must exist in Hub.HF_EncoreInstances table AND must NOT be a template
        /// </summary>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Dictionary<Guid, DataValue[]> GetValuesForForm(Guid formInstanceId);


        /// <summary>returns the filtered list of possible values from the datasource.</summary>
        /// <param name="dataSourceId">The ID of the datasource.</param>
        /// <param name="searchCondition">The search conditions</param>
        /// <returns>Array of data values, out the total count.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        DataValue[] GetValuesFilter(Guid dataSourceId, SearchCondition searchCondition, out int totalCount);

        /// <summary>returns the filtered list of possible values from the datasource.</summary>
        /// <param name="dataSourceId">The ID of the datasource.</param>
        /// <param name="searchCondition">The search conditions</param>
        /// <returns>Array of data values, out the total count.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        DataValue[] GetValuesForParentFilter(Guid dataSourceId, SearchCondition searchCondition, out int totalCount, string parentValue);

        /// <summary>validates the parent and child have a valid association for a given mapped child-parent datafield</summary>
        /// <param name="parentSourceId">source ID of the parent data field</param>
        /// <param name="parentValue">value of the parent data field</param>
        /// <param name="childSourceId">source ID of the child data field</param>
        /// <param name="childValue">value of the child data field</param>
        /// <returns>parent child valid object with valid flag and parent ID</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        ParentChildValid ValidateParentChildValue(Guid parentSourceId, string parentValue, Guid childSourceId, string childValue);

        /// <summary>Validates a value agains a sourceId.</summary>
        /// <param name="sourceId">The ID of the datasource.</param>
        /// <param name="value">The value to validate.</param>
        /// <returns>True if valid, false if not.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        bool ValidateValue(Guid sourceId, string value);

        /// <summary>validates that a value is in a set permitted for a given datasource.
        /// uses all mappings for the datasource and looks for matching destination value</summary>
        /// <param name="sourceId">The ID of the datasource.</param>
        /// <param name="value">The value to validate.</param>
        /// <param name="parentValue">null if the destination is mapped</param>
        /// <returns>True if valid, false if not.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        bool ValidateValueForParent(Guid sourceId, string value, string parentValue);

        /// <summary>
        /// Retrieves the default ruleset.
        /// </summary>
        /// <returns>Default rule set; null if not defined.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        DeadlineRuleSet GetDefaultRuleSet();

        /// <summary>
        /// Retrieves the ruleset for the specified state identifier.
        /// </summary>
        /// <param name="stateId">The state id.</param>
        /// <returns>Rule set; null if not defined.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        DeadlineRuleSet GetRuleSetByStateId(int stateId);

        /// <summary>
        /// Returns all file types specified in the settings.
        /// </summary>
        /// <returns>A collection of strings representing file extensions, delimited with a '+'</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(IsInitiating = true)]
        IEnumerable<string> GetAllowedFileTypes();

        /// <summary>
        /// Retrieves the specified Encore Form.
        /// </summary>
        /// <param name="id">The encore form identifier.</param>
        /// <returns>Form; null if not found.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Form GetFormDefinitionById(Guid id);

        /// <summary>
        /// Retrieves the specified Encore Form for the specific instance.
        /// </summary>
        /// <param name="instance">The encore form instance identifier.</param>
        /// <returns>Form; null if not found.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Form GetFormDefinitionByInstance(Guid instance);

		/// <summary>
		/// Updates an existing form in the database.
		/// </summary>
		[OperationContract]
		void UpdateForm(Form form);

        /// <summary>
        /// Creates a new form in the database.
        /// </summary>
        /// <param name="form">The form to create.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void CreateForm(Form form);

        /// <summary>
        /// Creates a new form version from an existing one.
        /// </summary>
        /// <param name="form">The form to create.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void CreateNewFormVersion(Form form);

        /// <summary>
        /// Retrieves forms based on the provided Form Search Options.
        /// </summary>
        /// <param name="options">Form Search Options</param>
        /// <param name="total">[Out] the total number of forms available for the search criteria, for paging</param>
        /// <returns>Enumerable of Forms; empty if none.</returns>
        [OperationContract]
        IEnumerable<FormRef> GetForms(FormSearchOptions options, out int total);

		/// <summary>
		/// Returns true if form title is already exist, else false.
		/// </summary>
		/// <param name="formTitle">Form title to check</param>
		/// <param name="formId">The form identifier.</param>
		[OperationContract]
		bool IsFormTitleDuplicate(string formTitle, Guid formId);

        /// <summary>
        /// Saves the data values and the data source.
        /// </summary>
        /// <param name="dataValues">The data values.</param>
        /// <returns>ID of data source</returns>
        [OperationContract]
        Guid SaveDataValuesAndSource(ICollection<DataValue> dataValues);

        /// <summary>
        /// This method will set the status of the specified Encore form to deleted.
        /// </summary>
        /// <param name="formId">The encore form identifier.</param>
        [OperationContract]
        void DeleteForm(Guid formId);

		/// <summary>
		/// Attempts to lock the specified form, based on the user accessing the endpoint.
		/// </summary>
		/// <param name="formId">The identification of the form to request the lock for.</param>
        /// <returns>The form with <see cref="Form.IsLocked"/> and <see cref="Form.LockedBy"/>.</returns>
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(FormLockFault))]
		[OperationContract]
		Form LockForm(Guid formId);

		/// <summary>
		/// Unlocks a form for the current user, if they hold the lock.
		/// </summary>
		/// <param name="formId">The identifier of the form to unlock.</param>
        /// <returns>
        /// The unlocked Form. The form may not be locked;
        /// this can signify if the current user never had a lock, or that the form has since been deleted.
        /// </returns>
		[OperationContract]
		Form UnlockForm(Guid formId);

        /// <summary>
        /// Save the <see cref="FormTemplate" /> and delete all fields.
        /// </summary>
        /// <param name="encoreForm">The form to be saved.</param>
        /// <returns>Form template.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        FormTemplate SaveFormTemplate(FormTemplate encoreForm);

        /// <summary>
        /// Creates the form template.
        /// </summary>
        /// <param name="formTemplate">The form template.</param>
        /// <returns>The form template, with an ID.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        FormTemplate CreateFormTemplate(FormTemplate formTemplate);

        /// <summary>
        /// Updates <see cref="FormTemplate"/> instance.
        /// </summary>
        /// <param name="formTemplate">Instance of <see cref="FormTemplate"/> which has to be updated.</param>
        /// <returns> Updated instance of <see cref="FormTemplate"/></returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        FormTemplate UpdateFormTemplate(FormTemplate formTemplate);

        /// <summary>
        /// Checks whether form name is available or not.
        /// </summary>
        /// <param name="formName">Name of the form being checked.</param>
        /// <param name="authorGuid">Guid identifier of the Author.</param>
        /// <param name="worktypeId">WorkType Id.</param>
        /// <returns>true if form name is available (i.e, is not used in other 
        /// <see cref="FormTemplate">FormTemplates</see>), false if form name is not available.
        ///  </returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        bool IsFormTemplateNameAvailable(string formName, Guid authorGuid, Guid worktypeId);

        /// <summary>
        /// Gets the form template.
        /// </summary>
        /// <param name="formTemplateId">The form template identifier.</param>
        /// <returns>The found form template; null if not found.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        FormTemplate GetFormTemplate(Guid formTemplateId);

        /// <summary>
        /// Gets the form templates.
        /// </summary>
        /// <param name="searchParameters">The search parameters.</param>
        /// <param name="totalCount">The total count.</param>
        /// <returns>The form templates.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<FormTemplate> GetFormTemplates(FormTemplateSearchParams searchParameters, out int totalCount);

        /// <summary>
        /// <param name="formTemplateIds">The form template identifier.</param>
        /// </summary>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void DeleteFormTemplates(IEnumerable<Guid> formTemplateIds);

        /// <summary>
        /// Does duplicate form template exist except the current
        /// </summary>
        /// <param name="formTemplate">The FormTemplate</param>
        [OperationContract]
        bool DoesDuplicateFormTemplateExist(FormTemplate formTemplate);

        /// <summary>
        /// Retrieves all form template information associated to the given validation criteria.
        /// </summary>
        /// <param name="authorGuid">An author ID; may be empty to disregard.</param>
        /// <param name="worktypeId">A worktype ID; may be empty to disregard.</param>
        /// <param name="formId">A form ID; may be empty to disregard.</param>
        /// <returns>An enumeration of basic form template data.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<FormTemplateRef> GetFormTemplateInfo(Guid authorGuid, Guid worktypeId, Guid formId);

		/// <summary>
		/// Returns a list of custom controls
		/// </summary>
		/// <returns>A collection of CustomControl</returns>
		[OperationContract]
		IEnumerable<CustomControl> GetCustomControls();

        /// <summary>
        /// Retrieves the integration configuration for the given GUIDs.
        /// </summary>
        /// <param name="integrationIds">The integration identifiers to retrieve.</param>
        /// <returns>An enumeration of configurations; empty enumeration if none found.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<IntegrationConfig> GetIntegrationConfigurations(IEnumerable<Guid> integrationIds);

		/// <summary>
		/// Returns lisence state for the specified client applications 
		/// </summary>
		[OperationContract]
		IEnumerable<ClientApplicationLicenceState> CheckLicenceStateForModules(int[] clientApplicationIds);

		/// <summary>
		/// Returns the Priorities.
		/// </summary>
		/// <param name="searchParameters">Search parameters for filtering of the Priority List.</param>
		/// <param name="totalCount">The total number of results that match the search parameters.</param>
		/// <returns>Returns an enumerable of <see cref="Priority"/> Objects.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<Priority> GetPriorities(PrioritySearchParams searchParameters, out int totalCount);

		/// <summary>
		/// Gets the report graph.
		/// </summary>
		/// <param name="reportId">report Id</param>
		/// <param name="locale">The desired locale that is associated with these results.</param>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]                                      
		ReportGraph GetReportGraph(Guid reportId, int locale);

		/// <summary>
		/// Gets the reports graph with a date filter (previously <see cref="GetReportGraph"/>)
		/// </summary>
		/// <param name="reportId">report Id</param>
		/// <param name="startDate">start date</param>
		/// <param name="endDate">end date</param>
		/// <param name="locale">The desired locale that is associated with these results.</param>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		ReportGraph GetReportGraphEx(Guid reportId, DateTimeOffset startDate, DateTimeOffset endDate, int locale);

        /// <summary>
        /// Gets a ClientApplication's ConfigValue.  In most cases this is an Url, but it could be something else.
        /// </summary>
        /// <param name="key">The ConfigKey for what you are retrieving in ClientApplication.ConfigKey</param>
        [OperationContract]
        string GetServiceSetting(string key);

        /// <summary>
	    /// Gets a Task by TaskId
	    /// </summary>
	    /// <param name="taskId">TaskId of the task to get</param>
	    [FaultContract(typeof(ServiceFault))]
	    [OperationContract]
	    Task GetTask(Guid taskId);

		/// <summary>
		/// Gets a Task that is in the process of being created; does not save the object in the database.
		/// </summary>
		/// <param name="taskId">TaskId of the task to get</param>
		/// <param name="locale">Locale that is associated to the task's workflow</param>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		Task Preview(Guid taskId, int locale);

        /// <summary>
        /// Creates a new task with assigned priority, work types, notes, and attachment.
        /// </summary>
        /// <returns>The created <see cref="Task"/>.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "CreateWithParams")]
        Task Create(TaskCreationParams taskCreationParams);

        /// <summary>
        /// Persists a task to the underlying data source.
        /// </summary>
        /// <param name="task">Task to create.</param>
        /// <returns>The identifier of the created task.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Guid Create(Task task);

        /// <summary>
        /// Update a task which already exists in the underlying data source.
        /// </summary>
        /// <param name="task">Task to create.</param>
        /// <returns>The identifier of the updated task.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "UpdateTask")]
        Guid Update(Task task);

        /// <summary>
        /// Finalizes the task creation process.
        /// </summary>
        /// <param name="sessionId">The session identifier of the task to commit.</param>
        /// <returns>The task that was committed.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Task Commit(Guid sessionId);

        /// <summary>
        /// Locks the specified task.
        /// </summary>
        /// <param name="taskId">The task to lock.</param>
        /// <returns>The locked task.</returns>
        /// <remarks>
        /// Throws a lock fault if the task is already locked.
        /// </remarks>
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LockFault))]
        [OperationContract]
        Task Lock(Guid taskId);

        /// <summary>
        /// Unlocks the specified task if owned by the current user's context.
        /// </summary>
        /// <param name="taskId">The task to unlock.</param>
        /// <returns>The task that was unlocked.</returns>
        /// <remarks>
        /// Throws a lock fault if the task is owner by another user's context.
        /// </remarks>
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LockFault))]
        [OperationContract]
        Task Unlock(Guid taskId);

        /// <summary>
        /// Gets a list of tasks based on the search parameter
        /// </summary>
        /// <param name="searchParams">The parameter that is used for determining the result set.</param>
        /// <param name="total">[out] total number of records</param>
        /// <exception cref="ServiceFault">Indicates errors while retrieving the worktype.</exception>
        /// <returns>A list of Tasks available</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<Task> GetTasks(TaskSearchParams searchParams, out int total);

        /// <summary>
		/// Creates the split.
		/// </summary>
		/// <param name="parentTaskId">The parent task identifier.</param>
		/// <param name="task">The task.</param>
		[FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Guid CreateSplit(Guid parentTaskId, Task task);

        /// <summary>
        /// Updates the status of the parent task with a collection of other child task(s) as specified.
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="splitInfo">The split information.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Guid SplitTask(Guid taskId, TaskSplitInfo splitInfo);

        /// <summary>
        /// Recalls the tasks.
        /// </summary>
        /// <param name="taskIds">The task identifiers.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void RecallTasks(IEnumerable<Guid> taskIds);

        /// <summary>
        /// Set the Destination (workflow) for a task.
        /// </summary>
        /// <param name="taskIds">The task identifier.</param>
        /// <param name="targetFolderId">The target folder identifier.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void AddDestination(IEnumerable<Guid> taskIds, Guid targetFolderId);
        /// <summary>
        /// Selects the option.
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="workflowId">The workflow identifier.</param>
        /// <param name="stepId">The step identifier.</param>
        /// <param name="optionId">The option identifier.</param>
        /// <param name="notes">The notes.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Task SelectOption(Guid taskId, Guid workflowId, Guid stepId, Guid optionId, string notes);

	    /// <summary>
	    /// Cancels the split task.
	    /// </summary>
	    /// <param name="taskId">The task identifier.</param>
		[FaultContract(typeof(ServiceFault))]
        [OperationContract]
        bool CancelSplitTask(Guid taskId);

        /// <summary>
        /// Merges the task.
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="mergeInfo">The merge information.</param>
		[FaultContract(typeof(ServiceFault))]
        [OperationContract]
        bool MergeTask(Guid taskId, TaskMergeInfo mergeInfo);

        /// <summary>
        /// Gets the user by GUID
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        UserBase GetUser(Guid userId);

        /// <summary>
        /// Gets a list of users matching the search condition.
        /// </summary>
        /// <param name="userSearchCondition">different parameters for the user to determine the search</param>
        /// <param name="userSearchType">Process/Institute criteria to determine whether to get user whose feature is Process/Encore</param>
        /// <param name="totalCount">The total number of records in the database that match the given criteria.</param>
        /// <returns>An enumerable list of users</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "GetUsersBySearchCondition")]
        IEnumerable<UserBase> GetUsers(UserSearchCondition userSearchCondition, UserSearchType userSearchType, out int totalCount);

        /// <summary>
        /// Retrieves all users by their IDs.
        /// </summary>
        /// <param name="userIds">The user IDs to search.</param>
        /// <returns>The enumeration of users.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<UserBase> GetUsersById(IEnumerable<Guid> userIds);

        /// <summary>
        /// Retrieves a user's User object by their name.
        /// </summary>
        /// <param name="name">The user name.</param>
        /// <returns>The user, or null if not found.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        Model.User RetrieveUserByName(string name);

        /// <summary>
        /// Updates a user and their relationships in the database.
        /// </summary>
        /// <param name="user">Updated user to persist to the database.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "UpdateUser")]
        void Update(Model.User user);

        /// <summary>
        /// Updates user relationships in the database.
        /// </summary>
        /// <param name="userId">The unique identifier of the user.</param>
        /// <param name="relationships">Relationships to persist.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void UpdateRelationships(Guid userId, List<UserRelationship> relationships);

        /// <summary>
        /// Updates the user shift hours.
        /// </summary>
        /// <param name="userId">The user ID.</param>
        /// <param name="userShift">The user shift.</param>
        /// <param name="timezone">The user timezone.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void UpdateShiftHours(Guid userId, UserShift userShift, string timezone);

        /// <summary>
        /// Gets Users based on filter parameter.
        /// </summary>
        /// <param name="searchParameters">Filter to apply to fetching Users.</param>
        /// <param name="total">[Out] The total number of Users matching the search parameters.</param>
        /// <returns>A list of Users matching the given search parameters.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<Model.v2.User> GetUsers(UserSearchParams searchParameters, out int total);

        /// <summary>
        /// Gets all workflows for the User.
        /// </summary>
        /// <param name="userId">The user ID.</param>
        /// <returns>A collection of workflows.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<Workflow> GetUserWorkflows(Guid userId);

        /// <summary>
        /// Returns a list of workflows for the specified SearchParams
        /// </summary>
        /// <param name="searchParameters">The SearchParameters to use in constructing the result set.</param>
        /// <param name="totalCount">The total number of records in the database that match the given criteria.</param>
        /// <returns>WorkflowCollection</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<Workflow> GetWorkflows(WorkflowSearchParams searchParameters, out int totalCount);

        /// <summary>
        /// Retrieves work data for the specified user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        WorkData GetUserWorkData(Guid userId);

        /// <summary>
        /// Get work flow step states of a given step
        /// </summary>
        /// <param name="stepId">The id of the step for which states need to be retrieved</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<WorkflowStepState> GetWorkflowStepStates(Guid stepId);

        /// <summary>
        /// Returns a group of departments for the given search criteria.
        /// </summary>
        /// <param name="searchParameters">The SearchOptions based on which results are to be filtered and sorted.</param>
        /// <param name="totalCount">Total number of records matching the given criteria.</param>
        /// <returns>Collection of Department type objects.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<DepartmentRef> GetDepartments(DepartmentSearchParams searchParameters, out int totalCount);

        /// <summary>
        /// Returns a list of work types.
        /// </summary>
        /// <param name="userId">The user ID.</param>
        /// <exception cref="ServiceFault">Indicates errors while retrieving the worktype.</exception>
        /// <returns>The list of WorkTypeCollection</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "GetWorkTypesNoParams")]
        IEnumerable<WorkType> GetWorkTypes(Guid userId);

        /// <summary>
        /// Returns a list of worktypes based on the filter and sort criteria.
        /// </summary>
        /// <exception cref="ServiceFault">Indicates errors while retrieving the worktype.</exception>
        /// <returns>A list of WorkTypes available</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "GetWorkTypesCurrentUser")]
        IEnumerable<WorkType> GetWorkTypes();

        /// <summary>
        /// Returns a list of work types based on the input parameters.
        /// </summary>
        /// <param name="searchParameters">The SearchOptions to use in constructing the results.</param>
        /// <param name="totalCount">The total number of records in the database that match the given criteria.</param>
        /// <exception cref="ServiceFault">Indicates errors while retrieving the worktype.</exception>
        /// <returns>The list of WorkTypes available</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "GetWorkTypesByWorkTypeSearchParams")]
        IEnumerable<WorkType> GetWorkTypes(WorkTypeSearchParams searchParameters, out int totalCount);

		/// <summary>
		/// Gets work types recently used by an author.
		/// </summary>
		/// <param name="authorId">The author ID.</param>
		/// <param name="workTypeUsage">Type of Usage Corresponding to the worktype.</param>
		/// <param name="page">The 1-indexed page number.</param>
		/// <param name="pageSize">The number of records to return in the page.</param>
		/// <param name="markFavourites">True if worktype is to be marked as favourites based on the authorId provided else false</param>
		/// <param name="totalCount">[Out] Total number of records matching the filter criteria.</param>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<WorkType> GetRecentWorkTypes(Guid authorId, WorkTypeUsage workTypeUsage, int page, int pageSize, bool markFavourites, out int totalCount);

        /// <summary>
        /// Returns a collection of favourite workTypes.
        /// </summary>
        /// <param name="authorId">The author ID.</param>
		/// <param name="usage">Type of Usage Corresponding to the worktype.</param>
		/// <param name="page">The 1-indexed page number.</param>
        /// <param name="pageSize">The number of records to return in the page.</param>
        /// <param name="totalCount">[Out] Total number of records matching the filter criteria.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<WorkType> GetFavouriteWorkTypes(Guid authorId, WorkTypeUsage usage, int page, int pageSize, out int totalCount);

        /// <summary>
        /// Gets the suggested work types.
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="authorId">The author identifier.</param>
        /// <param name="usage">The usage type.</param>
        /// <param name="page">The 0-indexed page number.</param>
        /// <param name="pageSize">Page size.</param>
        /// <param name="markFavourites">Flag for marking as favourite</param>
        /// <param name="totalCount">[Out] Total number of records matching the filter criteria.</param>
        /// <returns>The Work Types.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<WorkType> GetSuggestedWorkTypes(Guid taskId, Guid authorId, WorkTypeUsage usage, int page, int pageSize, bool markFavourites, out int totalCount);

        /// <summary>
        /// Add a work type to the favourites of the passed author identifier assuming person is eligible.
        /// </summary>
        /// <param name="authorId">The author identifier.</param>
        /// <param name="workTypeId">The work type identifier.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void AddWorkTypeToFavourites(Guid authorId, Guid workTypeId);

        /// <summary>
        /// Remove a work type to the favourites of the passed author identifier.
        /// </summary>
        /// <param name="authorId">The author identifier.</param>
        /// <param name="workTypeId">The work type identifier.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void RemoveWorkTypeFromFavourites(Guid authorId, Guid workTypeId);

        /// <summary>
        /// Gets all the E-Mail Inbox Mappings in the system. Paged for efficiency of loading data considering (theoretically) unlimited <see cref="EmailInboxMapping"/>
        /// </summary>
        /// <param name="page">Page Number</param>
        /// <param name="pageSize">Number of records per page</param>
        /// <param name="totalCount">Total number of records containing all <see cref="EmailInboxMapping"/>s</param>
        /// <returns>Page of EMIs</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<EmailInboxMapping> GetEmailInboxMappings(int page, int pageSize, out int totalCount);

        /// <summary>
        /// Get a collection of metadata fields.
        /// </summary>
        /// <returns>Collection of metadata fields.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "GetDataFieldsNoParams")]
        IEnumerable<DataField> GetDataFields();

        /// <summary>
        /// Get a collection of metadata fields.
        /// </summary>
        /// <returns>Collection of metadata fields.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "GetDataFieldsByDataFieldSearchParams")]
        IEnumerable<DataField> GetDataFields(DataFieldSearchParams searchParameters, out int totalCount);
    }
}
