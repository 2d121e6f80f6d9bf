/*
 * Declares the public contracts a client builds on. An IClientApplication describes the running
 * app and its modules, and an ISessionProvider creates an ISession from it, optionally with a
 * settings provider. The ISessionManager holds the current session, and an ISecurityTokenManager
 * is tied to a session through SetSession. A session serves IClientService instances through
 * GetService, carries user, session info and logger, and exposes logon, logoff, reconnect and
 * compatibility checks. It also raises connection status, recovery and state events.
 * ILoggerService is one such client service and offers the usual log levels plus a structured Log
 * entry point.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace TalraLio.Client.API
{
    public interface IApiContainer
    {
        T Resolve<T>();
    }

    /// <summary>
    /// Inside this namespace this IServiceProvider takes precedence over System.IServiceProvider,
    /// even with using System above, so code here that means the framework type must use its full
    /// name.
    /// </summary>
    public interface IServiceProvider
    {
        /// <summary>
        /// The constraint limits lookups to IClientService types, such as ILoggerService below.
        /// </summary>
        T GetService<T>() where T : TalraLio.Client.API.Services.Interfaces.IClientService;
    }

    public interface ISessionManager
    {
        void SetSession(ISession session);
        ISession GetSession();
    }

    public interface ISessionProvider
    {
        ISession CreateSession(IClientApplication application);
        ISession CreateSession(IClientApplication application, TalraLio.Services.Factory.Interfaces.ISettingsProvider settingsProvider);
    }

    /// <summary>
    /// A session is itself the service provider, so services are looked up through the session that
    /// owns them.
    /// </summary>
    public interface ISession : IServiceProvider
    {
        Guid UserId { get; }

        TalraLio.Client.API.Comms.Session.ISessionInfo SessionInfo { get; }

        TalraLio.Client.API.Logging.ILogger Logger { get; }

        // Authentication        
        TalraLio.Core.Authentication.AuthenticationResult Logon(TalraLio.Core.Credentials.ICredentials credentials, int locale);
        void LogOff();
        void LogOut();
        void Reconnect();
        TalraLio.Client.API.Services.Models.CompatibilityCheckResult PerformBackendCompatibilityCheck();

        event TalraLio.Client.API.ConnectionStatusChangedHandler ConnectionStatusChanged;
		event EventHandler<TalraLio.Client.API.Comms.Session.ConnectionRecoveryChangedArgs> ConnectionRecoveryChanged;
		event Action<TalraLio.Client.API.Comms.Session.States.State> StateChanged;

        TalraLio.Client.API.Services.Models.ClientSettings GetClientSettings();
    }

    /// <summary>
    /// Represents the Tokens of a session
    /// </summary>
    public interface ISecurityTokenManager : TalraLio.Services.Factory.Interfaces.ISecurityTokenProvider
    {
	    void SetSession(ISession session);        

	    event Action TokenRenewed;

		void StartTokenMonitor();
	    void StopTokenMonitor();
    }

    public interface IClientApplication
    {
        TalraLio.Client.API.Common.Constants.TalraLioApplication Application { get; }
        string Name { get; }
        string FullName { get; }
        string Version { get; }
        /// <summary>
        /// The collection is read-only to callers, so AddModule is the only member here that adds
        /// modules.
        /// </summary>
        System.Collections.Generic.IReadOnlyCollection<IClientModule> Modules { get; }
        void AddModule(IClientModule module);

        TalraLio.Api.Sync.Contracts.Sync.ClientVersion SemanticVersion { get; }
    }

    public interface IClientModule
    {
        TalraLio.Client.API.Constants.TalraLioModule Module { get; }
    }

    public interface ILoggerService : TalraLio.Client.API.Services.Interfaces.IClientService
    {
        void Debug(object obj);
        void Debug(string message);
        void Debug(Exception exception);
        void Debug(Exception exception, string message);
        void Info(object obj);
        void Info(string message);
        void Info(Exception exception);
        void Info(Exception exception, string message);
        void Warn(object obj);
        void Warn(string message);
        void Warn(Exception exception);
        void Warn(Exception exception, string message);
        void Error(object obj);
        void Error(string message);
        void Error(Exception exception);
        void Error(Exception exception, string message);
        void Fatal(object obj);
        void Fatal(string message);
        void Fatal(Exception exception);
        void Fatal(Exception exception, string message);
        /// <summary>
        /// Unlike the fixed-level methods above, this takes the level as a plain int and a
        /// dictionary of extra properties for the entry.
        /// </summary>
        void Log(int level, string message, IDictionary<string, object> extendedProperties);
    }
}
