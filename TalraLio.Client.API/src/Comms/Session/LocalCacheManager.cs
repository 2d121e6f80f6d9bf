/*
 * Keeps a local user cache that lets a client sign in without reaching the server. Storage is
 * delegated to the local DB manager, and credential handling to a manager created for each
 * credentials object. InitialiseLocalCache takes the lock file and ReleaseLock drops it.
 * UpdateUserData and UpdateSiteData write the user and site records, and LogonOffline later reads
 * the user record and checks the credentials against it. A locale-changed flag is set from
 * UpdateLocalCache, read through HasLocaleChanged, and cleared by ClearUserData, ReleaseLock and
 * ClearLocaleChanged.
 */
using TalraLio.Client.API.Credentials;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Connection;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Core.Authentication;
using TalraLio.Core.Credentials;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Org.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UserRole = TalraLio.NetCommon.UserRole;

namespace TalraLio.Client.API.Comms.Session
{
	internal class LocalCacheManager : ILocalCacheManager
	{
		/// <summary>
		/// True when the last UpdateLocalCache call reported a locale change; it stays true until
		/// one of the clearing methods runs.
		/// </summary>
		private bool _localeChanged;
		private readonly ILocalDBManager _localDbManager;
		private readonly IUserCachePathManager _userCachePathManager;
		private readonly IDatabaseLockFileManager _lockFileManager;
		private readonly ICredentialsManagerFactory _credentialsManagerFactory;
		private readonly ILogger _logger;

		public LocalCacheManager(
			ILocalDBManager localDbManager,
			IUserCachePathManager userCachePathManager,
			IDatabaseLockFileManager lockFileManager,
			ICredentialsManagerFactory credentialsManagerFactory,
			ILogger logger)
		{
			_localDbManager = localDbManager ?? throw new ArgumentNullException(nameof(localDbManager));
			_userCachePathManager = userCachePathManager ?? throw new ArgumentNullException(nameof(userCachePathManager));
			_lockFileManager = lockFileManager ?? throw new ArgumentNullException(nameof(lockFileManager));
			_credentialsManagerFactory = credentialsManagerFactory ?? throw new ArgumentNullException(nameof(credentialsManagerFactory));
			_logger = logger?.ForContext(typeof(LocalCacheManager)) ?? throw new ArgumentNullException(nameof(logger));
		}

		public void ClearUserData(string username, ICredentials credentials)
		{
			var user = _localDbManager.GetUserData(username);
			// The credential manager strips its stored credential data from the user record, and
			// the record is then saved back.
			var credManager = _credentialsManagerFactory.Create(credentials);
			credManager.ClearUserData(credentials, user);
			_localDbManager.UpdateUserData(user);
			_localeChanged = false;
		}

		public SiteData GetSiteData()
			=> _localDbManager.GetSiteData();

		public SyncTimestamps GetSyncTimestamps()
			=> _localDbManager.GetSyncTimestamps();

		public UserData GetUserData(string userName)
			=> _localDbManager.GetUserData(userName);

		public UserData GetUserData(Guid userId)
			=> _localDbManager.GetUserData(userId);

		public void InitialiseLocalCache(ICredentials credential)
		{
			// The cache path manager is given the username before the lock file is created. A
			// failed lock ends the login with LockFileFailure.
			_userCachePathManager.SetUsername(credential.UserName);

			if (!_lockFileManager.CreateLock())
			{
				throw new AuthenticationException(AuthenticationResult.LockFileFailure);
			}
		}

		public UserInfo LogonOffline(ICredentials credentials, int locale)
		{
			var user = _localDbManager.GetUserData(credentials.UserName.ToLower());

			// A missing cached user or missing sync timestamps leaves nothing to sign in against.
			// That case is reported as a lost connection rather than as bad credentials.
			if (user == null || _localDbManager.GetSyncTimestamps() == null)
			{
				throw new DisconnectedException();
			}

			// The credential manager checks the supplied credentials against the cached record.
			var credManager = _credentialsManagerFactory.Create(credentials);
			if (!credManager.Validate(credentials, user))
			{
				// Something wrong with credentials, so don't allow offline login
				throw new AuthenticationException(AuthenticationResult.InvalidCredentials);
			}

			var userInfo = new UserInfo
			{
				UserId = user.UserGuid,
				// Login may have been attempted with a domain-qualified name, so take the username part only
				UserName = user.UserId.Split('\\').Last().TrimEnd(),
				ClientId = user.ClientInstanceId,
				UserRole = (UserRole)user.UserType,
				CompanyId = user.CompanyGuid,
				Locale = locale
			};

			return userInfo;
		}

		public void ReleaseLock()
		{
			_lockFileManager.DeleteLock();
			// Dropping the lock also forgets any pending locale change.
			_localeChanged = false;
		}

		public void UpdateLocalLicenceStates(List<ClientApplicationLicenceState> applicationLicenceStates)
		{
			try
			{
				_localDbManager.UpdateLicenceState(applicationLicenceStates);
			}
			catch (Exception ex)
			{
				// The failure is logged here and then rethrown with its original stack trace.
				_logger.Error(ex, "Could not update local client application licences");
				throw;
			}
		}

		public void UpdateUserData(UserData userData)
		{
			_localDbManager.UpdateUserData(userData);
		}

		public Guid UpdateUserData(ICredentials credentials, UserInfo userInfo)
		{
			// An unknown user gets a new record with a fresh ClientInstanceId. An existing record
			// keeps its id and all other fields; only Locale is overwritten before the credential
			// manager updates the record.
			var userData = _localDbManager.GetUserData(credentials.UserName) ?? new UserData
			{
				UserId = credentials.UserName,
				UserGuid = userInfo.UserId,
				UserType = (int)userInfo.UserRole,
				CompanyGuid = userInfo.CompanyId,
				ClientInstanceId = Guid.NewGuid()
			};

			userData.Locale = userInfo.Locale;

			var credManager = _credentialsManagerFactory.Create(credentials);
			credManager.UpdateUserData(credentials, userData);

			// The DB manager reports through the out parameter whether the locale changed, and
			// that value becomes the HasLocaleChanged result.
			_localDbManager.UpdateLocalCache(userData, out _localeChanged);

			return userData.ClientInstanceId;
		}

		public bool HasLocaleChanged()
			=> _localeChanged;

		public void ClearLocaleChanged()
			=> _localeChanged = false;

		public void UpdateSiteData(ICredentials credentials, Guid? companyId, SiteResponse siteDetails)
		{
			if (credentials is null)
			{
				throw new ArgumentNullException(nameof(credentials));
			}

			if (siteDetails is null)
			{
				throw new ArgumentNullException(nameof(siteDetails));
			}

			// Enum values from the response are stored as ints, and the given company id is stored
			// next to the instrumentation key.
			_localDbManager.UpdateSiteData(new SiteData
			{
				SiteId = siteDetails.EncryptionKey,
				SiteMode = (int)siteDetails.SiteMode,
				EncryptionMode = (int)siteDetails.EncryptionMode,
				InstrumentationKey = siteDetails.InstrumentationKey,
				InstrumentationCompanyId = companyId,
				SiteType = (int)siteDetails.SiteType,
				HealthcareApiUrl = siteDetails.HealthcareApiUrl,
				HealthcareUiUrl = siteDetails.HealthcareUiUrl,
			});
		}
	}
}
