/*
 * Answers questions about the logged-in user from the session. It lazily loads and caches a User,
 * and works out creation and search permissions from rights and role flags on every property read.
 * An app setting chooses whether the User is built from session claims or fetched from the user
 * service. Rights checks log any exception and return false, while the author-search role check
 * lets exceptions through. InvalidateCurrentUser forces the next CurrentUser read to reload.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.NetCommon;
using System;
using System.Threading.Tasks;
using TalraLio.Client.API.Model;
using static TalraLio.NetCommon.PelriRo;
using User = TalraLio.Client.API.Model.User;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Manager for retrieving information about the current user.        
    /// </summary>
    public class CurrentUserManager : ICurrentUserManager
    {
        public const string OpenIdConnectAppSetting = "UseOpenIdConnect";

        private readonly ISession _session;
        private readonly IUserService _userService;
        private readonly IUserRightService _userRightService;
        private readonly bool _usingOpenIdConnect;
        private readonly ILoggerService _logger;
        private User _currentUser;

        public CurrentUserManager(ISession session, IConfigEditor configEditor)
        {
            // Only session is null-checked; a null configEditor fails with NullReferenceException
            // on the setting read.
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _userService = session.GetService<IUserService>();
            _userRightService = session.GetService<IUserRightService>();
            _usingOpenIdConnect = configEditor.GetAppSetting(OpenIdConnectAppSetting, true);
            _logger = session.GetService<ILoggerService>();
        }

        public User CurrentUser
        {
            get
            {
                // Null means the user has not been loaded yet or was invalidated; a null result is
                // not cached, so the next read tries again.
                if (_currentUser == null)
                {
                    // Blocks the calling thread until the load completes; the result then stays
                    // cached until InvalidateCurrentUser runs.
                    _currentUser = GetCurrentUserAsync().GetAwaiter().GetResult();
                }

                return _currentUser;
            }
        }

        private async Task<User> GetCurrentUserAsync()
        {
            var userInfo = _session.SessionInfo.UserInfo;
            // When the session has no user info, the result is null, and CurrentUser leaves it
            // uncached.
            if (userInfo == null)
            {
                return null;
            }

            if (_usingOpenIdConnect)
            {
                // Builds the User from session claims with no service call; the role enum is
                // stored as its int value in Type.
                return new User
                {
                    UserGuid = userInfo.UserId,
                    DisplayName = userInfo.DisplayName,
                    Type = (int)userInfo.UserRole
                };
            }
            else
            {
                return await _userService.GetCurrentUserAsync(false);
            }
        }
        
        public void InvalidateCurrentUser()
        {
            _currentUser = null;
        }
        
        public bool UserCanCreateVoiceTasks
        {
            get
            {
                return GetCanUserCreateVoiceTasks();
            }
        }

        public bool UserCanCreateAmbientSession
        {
            get
            {
                return GetCanUserCreateAmbientSession();
            }
        }

        private bool GetCanUserCreateAmbientSession()
        {
            try
            {
                // Requires the voice-task permission plus the ambient scribe right.
                // GetCanUserCreateVoiceTasks catches its own errors, so this handler only sees
                // failures from the second check.
                return UserCanCreateVoiceTasks && _userRightService.UserHasRight(UserRights.EnableCortiAmbientScribe);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex,
                    "Getting UserCanCreateAmbientSession rights failed.");
                return false;
            }
        }

        private bool GetCanUserCreateVoiceTasks()
        {
            try
            {
                // Voice tasks are allowed with the FileNew right, or for a secretary whose rights
                // pass UserHasSubsetOfRights for ImportOnBehalfOfRights; the role check runs only
                // without FileNew.
                return _userRightService.UserHasRight(UserRights.FileNew) || IsSecretaryWithImportRight();
            }
            catch (Exception ex)
            {
                _logger.Warn(ex,
                    "Getting UserCanCreateVoiceTasks rights failed.");
                // Any failure, including a null UserInfo in the secretary check, is logged and
                // treated as no permission.
                return false;
            }
        }

        private bool IsSecretaryWithImportRight()
        {
            return _session.SessionInfo.UserInfo.UserRole.HasFlag(UserRole.Secretary) && _userRightService.UserHasSubsetOfRights(ImportOnBehalfOfRights);
        }
       
        public bool UserCanCreateNowTasks
        {
            get
            {
                return GetCanUserCreateNowTasks();
            }
        }

        private bool GetCanUserCreateNowTasks()
        {
            try
            {
                // Passes the three Now-task rights to UserHasSubsetOfRights, which decides how
                // many must be held.
                return _userRightService.UserHasSubsetOfRights(CreateNowTaskRights);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex,
                    "Getting UserCreateNowTasks rights failed.");
                return false;
            }
        }
        
        /// <summary>
        /// Is the current user either a secretary or NOT a fee earner?
        /// Used to determine whether or not a user can search for authors.
        /// </summary>
        public bool UserCanSearchForAuthors
        {
            get
            {
                return DoesUserHaveSecretaryRoleOrDoesntHaveFeeEarnerRole();
            }
        }

        /// <summary>
        /// Determines whether the current user has the Secretary role OR does not has the FeeEarner role
        /// </summary>
        /// <returns>true if secretary or no fee earner, otherwise false</returns>
        private bool DoesUserHaveSecretaryRoleOrDoesntHaveFeeEarnerRole()
        {
            // Unlike the rights checks, nothing here catches exceptions, so a null UserInfo throws
            // to the caller.
            var userRole = _session.SessionInfo.UserInfo.UserRole;
            bool isSecretary = userRole.HasFlag(UserRole.Secretary);
            bool isFeeEarner = userRole.HasFlag(UserRole.FeeEarner);
            // Secretary alone, both roles, or neither role gives true; only fee earner without
            // secretary gives false.
            return isSecretary || !isFeeEarner;
        }

        private static Guid[] CreateNowTaskRights => new[] {
            UserRights.CreateTaskOnBehalfOf,
            UserRights.CreateNowTaskOnBehalfOfAllUsers,
            UserRights.CreateNowTask
        };
        
        private static Guid[] ImportOnBehalfOfRights => new[] {
            UserRights.FileImport,
            UserRights.SubmitOnBehalfOf,
            UserRights.ImportVoiceTasksOnBehalfOfAnyUser
        };
    }
}
