/*
 * Maps a COM extensibility result code to a localized resource message that describes a login
 * failure.
 */
using TalraLio.Client.AddIns.Attachments.NetDocuments.Properties;
using NetDocuments.Client.COM;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments.Exceptions
{
    [ExcludeFromCodeCoverage]
    public static class ExceptionHelper
    {
        /// <summary>
        /// General errors, missing authentication, missing desktop-client authentication and a
        /// signed-in user who is not the expected one each get their own text. Every other code
        /// falls back to DefaultError, so an unexpected value still yields a readable message.
        /// </summary>
        public static string GenerateLoginExceptionMessage(ExtensibilityResult extensibilityResult)
        {
            string errorMessage;
            switch (extensibilityResult)
            {
                case ExtensibilityResult.extGeneralError:
                    errorMessage = Resources.LoginError;
                    break;
                case ExtensibilityResult.extNotAuthenticated:
                    errorMessage = Resources.NotAuthenticated;
                    break;
                case ExtensibilityResult.extUserNotAuthenticated:
                    errorMessage = Resources.NdOfficeNotAuthenticated;
                    break;
                case ExtensibilityResult.extWrongUserAuthenticated:
                    errorMessage = Resources.NdExpectedUserError;
                    break;
                default:
                    errorMessage = Resources.DefaultError;
                    break;
            }

            return errorMessage;
        }
    }
}
