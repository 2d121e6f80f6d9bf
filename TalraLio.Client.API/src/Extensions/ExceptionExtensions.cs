/*
 * Translates exceptions from the service and HTTP layers into the client's own exception types and
 * error codes. ToApiException sorts an exception by type into an ApiException or a lock exception.
 * For a plain fault it uses GetAuthenticateResult to read an XML authentication failure from the
 * message. ToFileException maps a Refit HTTP failure for a task file onto a FileException chosen
 * by status code.
 */
using System;
using System.ServiceModel;
using System.Xml;
using TalraLio.Client.API.Common.Logging;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Replication;
using TalraLio.Client.API.Wrappers;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Services.Common.Faults;
using Refit;
using ILogger = TalraLio.Client.API.Logging.ILogger;

namespace TalraLio.Client.API.Extensions
{
    public static class ExceptionExtensions
    {
        public static ApiException ToApiException(this Exception ex, string message, ILogger logger = null)
        {
            // Logging happens before any conversion, so an exception that is already an
            // ApiException is still logged.
            if (logger != null)
            {
                logger.Error(ex, message);
            }

            var errorCode = ErrorCode.BigDAMError;
            var translatedMessage = message;

            // An existing ApiException is returned unchanged, and the message argument is ignored
            // for it.
            if (ex is ApiException apiException)
            {
                return apiException;
            }

            if (ex is EndpointNotFoundException)
            {
                errorCode = ErrorCode.EndpointNotFound;
            }
            else if (ex is System.ServiceModel.Security.SecurityAccessDeniedException || ex is System.ServiceModel.Security.SecurityNegotiationException)
            {
                errorCode = ErrorCode.SecurityAccessDenied;
            }
            else if (ex is FaultException<ServiceFault> fault)
            {
                var code = fault.Detail.ErrorCode;
                // A numeric code not defined in ErrorCode leaves the default code in place;
                // GetErrorCode below applies the same rule.
                if (Enum.IsDefined(typeof(ErrorCode), code))
                {
                    errorCode = (ErrorCode)code;
                }
            }
            else if (ex is FaultException<LockFault> lockFaultEx)
            {
                return new LockException(lockFaultEx.Detail.User.DisplayName);
            }
            else if (ex is FaultException<TalraLio.Services.Common.Faults.v2.LockFault> lockFaultExV2)
            {
                return new LockException2(
                    (ErrorCode)lockFaultExV2.Detail.ErrorCode,
                    lockFaultExV2.Detail.Task.Lock.UserName);
            }
            else if (ex is FaultException)
            {
                // This branch is reached only for faults without a matched detail type, because
                // FaultException<T> derives from FaultException and the typed checks above must
                // run first. An authentication failure that names unknown project access becomes
                // NotAuthorizedForProject.
                var authFailure = ex.GetAuthenticateResult();
                if (authFailure == AuthenticateResult.UnknownAccessToProject)
                {
                    errorCode = ErrorCode.NotAuthorizedForProject;
                }
            }

            return new ApiException(errorCode, translatedMessage);
        }

        public static ErrorCode GetErrorCode(this FaultException<ServiceFault> ex)
        {
            if (Enum.IsDefined(typeof(ErrorCode), ex.Detail.ErrorCode))
            {
                return (ErrorCode)ex.Detail.ErrorCode;
            }

            return ErrorCode.BigDAMError;
        }

        public static AuthenticateResult GetAuthenticateResult(this Exception ex)
        {
            AuthenticateResult result = AuthenticateResult.Failed;
            try
            {
                // Any message that is not a deserialisable AuthenticationFailure leaves the result
                // at Failed. An XmlException during parsing is swallowed with the same outcome.
                if (!string.IsNullOrEmpty(ex.Message) && XmlUtilities.CanDeserialise<AuthenticationFailure>(ex.Message))
                {
                    AuthenticationFailure authenticationFailure = XmlUtilities.Deserialise<AuthenticationFailure>(ex.Message);
                    // The error code is matched to AuthenticateResult by member name, ignoring
                    // case. If no name matches, TryParse sets result to the enum's zero value.
                    Enum.TryParse(authenticationFailure.ErrorCode.ToString(), ignoreCase: true, out result);
                }
            }
            catch (XmlException)
            {
            }

            return result;
        }

        public static FileException ToFileException(this Refit.ApiException exception, TaskFile file, ErrorCode fallbackErrorCode = ErrorCode.FileTransferFailed)
        {
            const string fallbackMessage = "Unknown error occurred.";

            ProblemDetails? problemDetails;
            // Problem details come from the validation exception's parsed content when present,
            // and otherwise from the exception itself through ToProblemDetails.
            if (exception is ValidationApiException validationApiException &&
                validationApiException.Content is not null)
            {
                problemDetails = validationApiException.Content;
            }
            else
            {
                problemDetails = exception.ToProblemDetails();
            }

            var message = !string.IsNullOrWhiteSpace(exception.Message) ? exception.Message : fallbackMessage;

            if (problemDetails is not null)
            {
                // When problem details exist, their Detail replaces the exception message,
                // whatever its value.
                message = problemDetails.Detail;
            }

            // For example, a 415 response gives FileExtensionNotAllowed, while a 500 response with
            // the default fallback gives FileTransferFailed.
            return exception.StatusCode switch
            {
                System.Net.HttpStatusCode.NotFound => new FileException(file, ErrorCode.FileMissing, message),
                System.Net.HttpStatusCode.UnsupportedMediaType => new FileException(file, ErrorCode.FileExtensionNotAllowed, message),
                System.Net.HttpStatusCode.ServiceUnavailable => new FileException(file, ErrorCode.EndpointNotFound, message),
                _ => new FileException(file, fallbackErrorCode, message)
            };
        }
    }
}
