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

        // Errors the task module (066) reports; appended so the values above stay as they are. Its failed
        // preview and open are the lookup's UnableToPreviewTask and UnableToOpenTask (caption and text).
        DriverChange,
        GeneralPreviewErrorMessage = UnableToPreviewTask,
        GeneralOpenErrorMessage = UnableToOpenTask,

        // 035 pebble: its names for the offline and no-permission errors (TaskErrorLookup's cases).
        NoConnection = SecretaryOffline,
        NoPermission = NoPermissionsToCreate,
    }
}
