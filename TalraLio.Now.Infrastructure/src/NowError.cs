/*
 * Result codes for application operations, with Success as zero and every other member an error or
 * warning condition.
 */
namespace TalraLio.Now.Infrastructure
{
    public enum NowError
    {
        Success = 0,
        /// <summary>
        /// Members after Success are numbered implicitly from 1, e.g. General is 1 and
        /// OpenTriageInEnhancedNow is 24, so inserting a member shifts the values of all members
        /// after it.
        /// </summary>
        General,
        FatalError,
        NoPermissionsToCreate,
        NoPermissionsOnBehalf,
        SecretaryOffline,
        FormNotAvailable,
        SingleAttachmentError,
        MultipleAttachmentsError,
        TaskAlreadyOpen,
        UnableToOpenTask,
        TaskChanged,
        TitleInvalid,
        DueByInvalid,
        DueByWarning,
        FailedToSubmitDraft,
        TaskDeleteFailed,
        TaskSaveFailed,
        TaskCreateFailed,
        EncoreFormDuplicateName,
        UserDoesNotExist,
        DeadlineInformationNotMatched,
        SubmittedByEmpty,
        MandatoryFieldMissingCantEdit,
        OpenTriageInEnhancedNow
    }
}
