using System;
using System.ServiceModel;

namespace TalraLio.Core
{
    /// <summary>
    /// Codes are grouped into numbered bands, for example 100s for users and 400s for tasks; add a
    /// new code inside its band and never renumber an existing one.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Success is 0, so a default ErrorCode value reads as success.
        /// </summary>
        Success = 0,
        Unspecified = 1,
        InternalServerError = 2,
        ServerUnavailable = 3,
        LocationDoesNotExist = 4,
        SqlTimeoutError = 5,
        SqlDeadlockError = 6,
        CommunicationFailure = 7,
        SpnRegistrationFailed = 8,
        SpnRegistrationSuccessful = 9,
        STSUnavailable = 10,
        SqlInvalidObjectName = 11,

        /// <summary>
        /// The user band skips 126; leave the gap rather than filling it, since a number may
        /// already have been sent.
        /// </summary>
        UserDoesNotExist = 100,
        UserDisplayNameNotUnique = 101,
        UserLogonNameNotUnique = 102,
        UserRelationshipDoesNotExist = 103,
        UserNotLoggedOn = 104,
        SecretaryHasNoAssignedAuthors = 105,
        UserCannotBeDeleted = 106,
        UserHasOustandingTasks = 107,
        UserHasOustandingFolders = 108,
        UserHasOutstandingGroups = 109,
        UserHasOutstandingFiles = 110,
        UserIsCurrentlyLoggedIn = 111,
        UserEmailIsInvalid = 112,
        UserEmailAlreadyInUse = 113,
        UserIncorrectType = 114,
        ServiceUserMissingCertificateAccount = 115,
        UserAlreadyExists = 116,
        UserOutOfDate = 117,
        InvalidUserAccount = 118,
        InvalidUserDepartment = 119,
        InvalidUserTemplate = 120,
        NoMobileAccount = 121,
        InvalidOffice = 122,
        InvalidUserGroup = 123,
        InvalidUser = 124,
        InvalidUserId = 125,
        InvalidUserSearchCondition = 127,
        InvalidUserDisplayName = 128,
        ServiceUserTypeIsInvalid = 129,
        PasswordExpired = 130,
        NewPasswordRequired = 131,
        PasswordFailedComplexity = 132,
        InvalidCompanyDept = 133,
        InvalidCompanyDeptPermissions = 134,
        ServiceUserDoesNotExist = 135,
        OpenIdClientDoesNotExist = 136,
        UserRelationshipIsInvalid = 137,

        /// <summary>
        /// Department codes run from 200.
        /// </summary>
        DepartmentDoesNotExist = 200,
        InvalidDepartmentPermissions = 201,
        DepartmentAlreadyExists = 202,
        DepartmentAndParentDepartmentMustBeInSameCompany = 203,
        ParentDepartmentDoesNotExist = 204,
        ParentDepartmentMustBeRootCompanyFolder = 205,
        DepartmentAndViewNotInSameCompany = 206,
        SiteModeShouldBeMultiHosted = 207,
        DepartmentVersionIncompatible = 208,
        // Workflow
        WorkflowsUnavailable = 300,
        WorkflowMissing = 301,
        WorkflowHasNoInitialStep = 302,
        WorkflowStepMissing = 303,
        WorkflowStepExistsWithStepType = 304,
        WorkflowStepTypeMissing = 305,
        WorkflowStateTypeMissing = 306,
        WorkflowStatesUnavailable = 307,
        WorkflowStepNoStateForOptionType = 308,

        // Tasks, Task Splitting and Merging
        TaskAlreadyExists = 400,
        TaskDoesNotExist = 401,
        TaskLocked = 402,
        TaskConfidential = 403,
        TaskUnlockFailed = 404,
        TaskRetryFailed = 405,
        TaskRecallLocked = 406,
        TaskRecallNotOwned = 407,
        TaskLockValidationFailed = 408,
        TaskStatisticsInvalid = 409,
        TaskInvalid = 410,
        TaskTypeInvalid = 411,
        TaskCannotBeSubmittedOnBehalfOfByAuthor = 412,
        TaskAuthorInvalid = 413,
        TaskUpdateCannotBeCancelled = 414,
        TaskProfilingSourceUnavailable = 415,
        SecurityNotConfigured = 416,
        TaskStepHasErrorMessage = 417,
        TaskStateInvalid = 418,
        TaskCreationFailed = 419,
        TaskDeleteFailed = 420,
        TaskCannotOverrideSubmittedBy = 421,
        TaskAuthorCannotSubmitOnBehalfOf = 423,
        TaskSplitIdNotSupplied = 424,
        TaskTypeAndWorkTypeDoNotMatch = 425,
        TaskFormAndWorkTypeFormDoNotMatch = 426,
        TaskSubmittedByInvalid = 435,
        TaskNotVisible = 436,
        TaskSearchTypeNotSpecified = 437,
        ExternalReferenceMissing = 438,
        ExternalTaskAlreadyExists = 439,
        ExternalAuthorNotFound = 440,
        ExternalSubmittedByUserNotFound = 441,
        /// <summary>
        /// Kept so stored value 442 still maps to a name; do not reuse 442.
        /// </summary>
        [Obsolete("no longer in use")]
        TaskLockedToServiceProvider = 442,
        ExternalReferenceExternalTypeMissing = 444,
        ExternalFormNotFound = 445,
        DefaultDeadlineRuleSetNotFound = 446,
        AudioDownloadFailed = 447,
        CannotSplitTriageTask = 448,
        UncompletedSubtasksStatus = 449,
        TaskSessionInvalid = 450,
        TaskAwaitingSplit = 451,
        TaskSessionMissing = 452,
        MultipleTaskSessionsForSplit = 453,
        /// <summary>
        /// Kept so stored value 454 still maps to a name; do not reuse 454.
        /// </summary>
        [Obsolete("no longer in use")]
        CannotSplitServiceProviderGatewayTask = 454,
        TaskRecallInvalid = 455,
        TaskSplitAlreadyProcessed = 456,
        TaskRequiresEnhancedVoiceEnabled = 457,
        CannotSplitVoiceTaskOnDesignerForm = 458,
        TaskLockedForSplit = 459,
        CustomFormTaskWhenEnhancedDisabled = 460,
        TaskSplitStartingPositionIncorrect = 461,
        TaskSplitStartingPositionMissing = 462,
        TaskSplitLengthMissing = 463,
        TaskSplitOverlapMissing = 464,
        TaskSplitCancelRequested = 465,
        CancellingSplitFailed = 466,
        FailingSplitFailed = 467,
        DeadlineManagementWorkTypeWhenEnhancedDisabled = 468,
        TaskSplitRequiresEnhancedVoiceEnabled = 469,
        TaskCannotDetermineNextStep = 470,
        TaskNotOnExpectedStepType = 471,
        TaskHasBeenMerged = 472,
        TasksNotRelated = 473,
        CannotPreviewMergedTask = 474,
        CannotOpenMergedTask = 475,
        TaskStateHasBeenChanged = 476,
        LockDoesNotExist = 477,
        CannotMergeTask = 478,
        CannotMergeTaskWhichHasBeenSkipped = 479,
        TaskIsArchived = 480,
        CannotPreviewSplitTask = 481,

        /// <summary>
        /// Codes from 556 to 571 follow the task band directly and mix licensing, security and
        /// token failures.
        /// </summary>
        UserNotAuthorised = 556,
        CompanyIncorrect = 557,
        SecurityDetailsNotFound = 558,
        InsufficientLicenses = 559,
        FeatureNotSupported = 560,
        FeatureNotLicensed = 561,
        CompanyNotFound = 562,

        ClientSecurityError = 563,
        AuthorityUrlNotConfigured = 564,
        AuthorityUrlInvalid = 565,

        ApplicationNotLicensed = 566,

        SiteIdCouldNotBeRetrieved = 567,

        RefreshTokenInvalid = 568,
        RefreshTokenUnavailable = 569,

        UserDoesNotOwnResource = 570,
        UnsupportedVersion = 571,
        // Priorities
        PriorityMissing = 600,
        PrioritiesUnavailable = 601,
        DefaultPriorityUnspecified = 602,
        RequiredByMissing = 603,

        // File upload
        UnsupportedFileType = 801,
        UploadAlreadyInProgress = 802,
        UploadNotInProgress = 803,
        InconsistentFileTypes = 804,
        IncorrectSessionId = 805,
        SessionDoesNotExist = 806,
        FilestoreNotSpecified = 807,
        FileDuplicatedInSession = 808,
        CannotOpenFile = 809,
        CannotReadFile = 810,
        AuxiliaryDataInvalid = 811,
        CannotUploadLink = 812,
        AuxFileTypeDuplicated = 813,
        AuxFileTypeNotAllowed = 814,
        AuxFileExtensionMissing = 815,
        AuxFilePathInvalid = 816,

        // File transfer/locking
        AuxFileNameInvalid = 817,
        FileNotFound = 818,
        FileReadError = 819,
        FileWriteError = 820,
        FileTypeInvalid = 821,
        FileTransferCancelled = 822,
        AudioFileMissing = 823,

        // File delete
        DeleteAccessToFileDenied = 824,
        FileDoesNotBelongToTask = 825,
        FileConversionFailure = 826,
        FileUnsupportedFormat = 827,
        CannotDetachFile = 828,
        SessionCreatedByDifferentUser = 829,
        CannotCopyAttachment = 830,
        FileUploadFailed = 831,
        FileDownloadFailed = 832,

        MaxTaskFilesCountExceeded = 833,
        TaskFileVersionError = 834,

        // Report
        DataSourceDoesNotExist = 900,
        DataSourceSettingsInvalid = 901,
        DataSourceMissingMandatorySettings = 902,
        DataSourceTypeIsInvalid = 903,

        /// <summary>
        /// Report codes start at 1000, separate from the data source codes at 900.
        /// </summary>
        ReportDoesNotExist = 1000,

        // Configuration
        ConfigurationReadError = 1100,
        ConfigurationWriteError = 1101,

        // Security
        InvalidSecurity = 1201,

        // Settings
        SettingAlreadyExists = 1300,
        SettingInvalidType = 1301,

        // Forms
        FormNameNotUnique = 1400,
        FormDoesNotExist = 1401,
        FormLocked = 1402,
        FormTemplateDoesNotExist = 1403,
        FormTemplateDeleteFailed = 1404,
        CannotDeleteDefaultProfilingForm = 1405,
        FormComponentVersionInCompatible = 1406,
        NoFormLock = 1407,
        FormTemplateAlreadyExists = 1408,
        FormTemplateNameNotUnique = 1409,
        FormDeleteFailed = 1410,

        // Profiling
        ProfilingSourceIdAlreadySet = 1500,
        UserDoesNotHaveProfilingRight = 1501,

        // OLE Integration
        ApplicationNotSupported = 1600,
        ApplicationNotInstalled = 1601,
        ApplicationNotRunning = 1602,
        UserCannotCreateDictations = 1603,
        ApplicationFailedToLaunch = 1604,
        ApplicationNotInitialised = 1605,
        LogonTimeout = 1606,
        TaskAlreadyOpen = 1607,
        AudioError = 1608,

        // Folders/Template folders
        FolderDoesNotExist = 1700,
        SourceFolderSameAsTarget = 1701,
        FolderTypeInvalid = 1702,
        ObjectNotInFolder = 1703,
        FolderNotValid = 1704,

        // Paging
        InvalidPageIndex = 1800,
        InvalidPageSize = 1801,
        SearchTypeNotSpecified = 1802,

        /// <summary>
        /// Activity and work hours codes share the 1900 band.
        /// </summary>
        ActivityDoesNotExist = 1900,
        ActivityConflict = 1901,
        ActivityOutOfDate = 1902,

        ActivityClassOutOfDate = 1903,
        ActivityClassDoesNotExist = 1904,
        ActivityClassAlreadyExists = 1905,
        InvaildActivityCall = 1906,
        InvalidUserWorkHours = 1907,
        UserWorkHoursConflict = 1908,
        UserSettingsAlreadyExists = 1909,
        UserSettingsDoesNotExist = 1910,
        ActivityClassInUse = 1911,
        ActivityClassDeleted = 1912,

        /// <summary>
        /// Bands 2100 and 2400 are not used here.
        /// </summary>
        DeviceManagerNotInitialised = 2000,

        OfficeOutOfDate = 2200,
        OfficeAddFailed = 2201,
        OfficeUpdateFailed = 2202,
        OfficeDeleteFailed = 2203,
        OfficeUnavailable = 2204,
        OfficeNotEmpty = 2205,
        OfficeDoesNotExist = 2206,
        OfficeAlreadyExists = 2207,
        OfficeInvalid = 2208,
        OfficeNotUnique = 2209,

        // Extended Properties
        ExtendedPropertyValueDoesNotExist = 2300,
        ExtendedPropertyValueAlreadyExists = 2301,

        // iManage
        ImanageServerNotConfigured = 2501,
        ImanageLogonFailure = 2502,
        ImanageSelectWorkspaceFailure = 2503,
        ImanageWorkspaceNotSelected = 2504,
        ImanageSelectAuthorFailure = 2505,
        ImanageInvalidUsernameOrPassword = 2506,
        ImanageSelectDocumentTypeFailure = 2507,

        // Form WorkType
        NoWorkTypesAssociatedWithForm = 2600,
        MultipleWorkTypesAssociatedWithForm = 2601,
        WorkTypeDoesNotExist = 2602,
        WorkTypeUnavailable = 2603,
        WorkTypeFormNotMapped = 2604,
        WorkTypeIsDisabled = 2605,
        FavouriteWorkTypeRequiresContextOfUserId = 2606,

        // Email Inbox Mapping
        EmailInboxMappingDoesNotHaveId = 2700,
        EmailInboxMappingDoesNotExist = 2701,
        EmailInboxMappingAlreadyExists = 2702,
        EmailInboxMappingWorkTypeDoesNotExist = 2703,
        EmailInboxMappingWorkTypeIsDisabled = 2704,
        EmailInboxMappingWorkflowDoesNotExist = 2705,
        EmailInboxMappingsUnavailable = 2706,

        // Work Hours
        InvalidShiftHours = 2800,

        // Service Notification
        ServiceNotificationDoesNotExist = 2900,
        ServiceNotificationAlreadyExists = 2901,
        ServiceNotificationOutOfDate = 2902,

        // Scheduled Job
        JobDoesNotExist = 3000,
        JobDisabled = 3001,
        JobAlreadyRunning = 3002,
        JobAlreadyRunOrRescheduled = 3003,
        JobScheduleTimeIsInFuture = 3004,
        JobScheduleUpdateFailure = 3005,

        // Audit
        NoExistingAuditRecord = 3100,
        InvalidTimestamp = 3101,

        // Service Settings
        ServiceTypeInvalid = 4000,
        ServiceSettingsDoesNotExist = 4001,
        ServiceSettingsInvalid = 4002,
        ServiceDoesNotExist = 4003,
        ServiceEndpointDoesNotExist = 4004,

        // Domains
        DomainAlreadyExists = 4100,
        TenantNotFound = 4101,
        DomainInvalid = 4102,
        InvalidAuthenticationSettings = 4103,
        MultipleTenantProvidersFound = 4104,
        NoTenantProvidersFound = 4105,
        IdentityProviderNotFound = 4106,
        IdentityProviderIsDisabled = 4107,
        TenantProviderIsDisabled = 4108,
        SynchronisationFailed = 4109
    }
}
