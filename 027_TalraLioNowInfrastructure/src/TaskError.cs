namespace TalraLio.Now.Infrastructure
{
    /// <summary>
    /// Values follow declaration order, so inserting or reordering members renumbers every member
    /// after them.
    /// </summary>
    public enum TaskError
    {
        /// <summary>
        /// Success is 0, so default(TaskError) and any unset field read as Success.
        /// </summary>
        Success,
        General,
        FatalError,
        NoPermissionsToCreate,
        NoPermissionsOnBehalf,
        SecretaryOffline,
        FormNotAvailable,
        SingleAttachmentError,
        MultipleAttachmentsError,
        UnableToOpenTask,
        TaskChanged,
        TitleInvalid,
        DueByInvalid,
        DueByWarning,
        FailedToSubmitDraft,
        TaskDeleteFailed,
        TaskSaveFailed,
        TaskCreateFailed,
        FormTemplateDuplicateName,
        UserDoesNotExist,
        DeadlineInformationNotMatched,
        SubmittedByEmpty,
        MandatoryFieldMissingCantEdit,
        UnableToPreviewTask,
        PreviewTriage,

        // Errors the task module (066) reports; appended so the values above stay as they are.
        DriverChange,
        GeneralPreviewErrorMessage,
        GeneralOpenErrorMessage,

        // 035 pebble: its names for the offline and no-permission errors (TaskErrorLookup's cases).
        NoConnection = SecretaryOffline,
        NoPermission = NoPermissionsToCreate,
    }
}
