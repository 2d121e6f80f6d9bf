/*
 * Logs in to the document service through a COM authorization context and turns its asynchronous
 * login callback into a blocking call. The constructor attaches LoginResultHandler to the
 * context's LoginResultEvent. LogIn starts a login only when the context is not yet authenticated.
 * It then waits on a static AutoResetEvent, which the handler sets after storing the result. The
 * stored result becomes success, an OperationCanceledException or an AddInException. Dispose
 * releases the COM object, after which LogIn throws ObjectDisposedException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;
using TalraLio.Client.AddIns.Common;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Exceptions;
using NetDocuments.Client.COM;
using NetDocuments.Client.COM.Interfaces;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    internal sealed class Authenticator : IDisposable
    {
        private const string Title = "ND Connector for TalraLio";
        /// <summary>
        /// Static, so one signal is shared by every Authenticator instance in the process.
        /// </summary>
        private static readonly AutoResetEvent AuthorizationContextAutoResetEvent = new AutoResetEvent(false);
        private IAuthorizationContext _authorizationContext;
        private ILoginEventArg _loginResult;
        private readonly string _pluginName;
        
        private bool _isDisposed;

        [ExcludeFromCodeCoverage]
        internal Authenticator(IAuthorizationContext authorizationContext, string pluginName)
        {
            _authorizationContext = authorizationContext;
            ((dynamic)authorizationContext).LoginResultEvent += new Action<object, ILoginEventArg>(LoginResultHandler);
            _pluginName = pluginName;
        }

        private void LoginResultHandler(object sender, ILoginEventArg loginEventArgument)
        {
            _loginResult = loginEventArgument;
            AuthorizationContextAutoResetEvent.Set();
        }

        internal void LogIn(string clientId, string clientSecret)
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(Authenticator));
            }
            if (!_authorizationContext.IsAuthenticated)
            {
                // Clears any leftover signal so that WaitOne below waits for this login's result
                // instead of returning at once.
                AuthorizationContextAutoResetEvent.Reset();
                _authorizationContext.Login(Title, clientId, clientSecret, null, true);
                // Blocks with no timeout until LoginResultHandler stores the outcome and sets the
                // event.
                AuthorizationContextAutoResetEvent.WaitOne();
            }
            // No login ran when the context was already authenticated, so no result was reported.
            var loginResult = _loginResult == null ? ExtensibilityResult.Success : (ExtensibilityResult)_loginResult.Result;
            if (loginResult != ExtensibilityResult.Success)
            {
                if (loginResult == ExtensibilityResult.OperationCanceled)
                {
                    throw new OperationCanceledException();                
                }
                // Any other failure code becomes an AddInException whose message is built from
                // that result.
                throw new AddInException(_pluginName, ExceptionHelper.GenerateLoginExceptionMessage(loginResult));
            }
        }

        [ExcludeFromCodeCoverage]
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (_authorizationContext != null && Marshal.IsComObject(_authorizationContext))
                {
                    Marshal.ReleaseComObject(_authorizationContext);
                    _authorizationContext = null;
                }
                _isDisposed = true;
            }
        }

        [ExcludeFromCodeCoverage]
        ~Authenticator()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
