/*
 * Error codes for the server, client and facade layers. Members up to WorkTypeOutOfDate have no
 * explicit value and count up from NoError = 0, so inserting or reordering a member there
 * renumbers every member after it. The last block has fixed values that stand apart from that
 * sequence.
 */
using System.ServiceModel;

namespace TalraLio.Core
{
    public enum BhErrorCode
    {
        NoError = 0,
        InternalServerError,
        InternalClientError,
        InternalFacadeError,
        CommunicationError,
        AuthenticationRejected,
        AuthenticationAccountLocked,
        AuthenticationInvalidGroupMembership,
        TaskSubmissionFailed,
        TaskLocked,
        WorkflowsUnavailable,
        MaximumFileSizeExceeded,
        FilePathUnavailable,
        ErrorSingleRecorderInstance,
        CertificateError,
        WorkflowStepCouldNotBeFound,
        UnableToPerformOperationOffline,
        RecorderMustBeOpenedInPlaybackOnlyMode,
        LocalDatabaseAccessFailure,
        TitleRequiredToSend,
        LocalFileNotFoundForUpload,
        TaskUnavailable,
        ServerTooBusy,
        AudioConversionError,
        FileTypeIsNotAllowed,
        FileIsOwnedByAnotherUser,
        LicenseNotFound,
        LicenseExpired,
        ServerNotLicensed,
        MaxLicensedServersExceeded,
        FileNotFound,
        MessageSecurityFailure,
        NoWorkAdminsRemaining,
        AuthenticationAccountSuspended,
        AuthenticationAccountCancelled,
        AuthenticationAccountTrialExpired,
        UploadAlreadyInProgress,
        TaskCurrentlyUploading,
        InvalidPasswordChangeRequest,
        ExpiredPasswordChangeRequest,
        TemplateFileNotFound,
        TranscriptionException,
        InvalidTemplate,
        DocumentOutOfDate,
        SelectOptionFailed,
        UnableToAddDocumentToPrintJob,
        UploadNotInProgress,
        FileTransferFailed,
        FileTransferNotInitiated,
        FileTransferAlreadyInitiated,
        FileReadError,
        TaskAlreadyExists,
        InvalidWorkingDirectory,
        FileValidationFailed,
        FileAlreadyExists,
        WorkTypeDoesNotExist,
        WorkTypeOutOfDate,

        /// <summary>
        /// Explicit values start here; WorkTypeOutOfDate, the last implicit member, is 56.
        /// </summary>
        UserDoesNotExist = 99950004,

        DepartmentDoesNotExist = 99950005,

        UserLogonNameNotUnique = 99950009,

        UserDisplayNameNotUnique = 99950023,

        DepartmentNameNotUnique = 99950044,

        InsufficientLicenses = 99950050
    }
}
