/*
 * Gets a security token by sending a WS-Trust issue request through a proxy from an injected
 * service factory, optionally acting on behalf of another token. GetToken and GetSecurityToken
 * return the same issued token. Failures that carry a serialised authentication failure become an
 * exception with a readable reason.
 */
using System;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Xml;
using TalraLio.Core;
using TalraLio.Services.Factory.Helpers;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Services.Factory
{
    public class TokenProvider : ISecurityTokenProvider
    {
        protected IServiceFactory<IWSTrustChannelContract> ServiceFactory { get; }
        /// <summary>
        /// Null when the single-argument constructor is used; requests then carry no ActAs element.
        /// </summary>
        private readonly SecurityToken _actAsToken;
        
        public TokenProvider(IServiceFactory<IWSTrustChannelContract> serviceFactory)
        {
            ServiceFactory = serviceFactory ?? throw new ArgumentNullException("serviceFactory");
        }

        public TokenProvider(IServiceFactory<IWSTrustChannelContract> serviceFactory, SecurityToken actAsToken)
            : this(serviceFactory)
        {
            _actAsToken = actAsToken ?? throw new ArgumentNullException("actAsToken");
        }

        public virtual object GetToken()
        {
            return GetSecurityToken();
        }

        public virtual SecurityToken GetSecurityToken()
        {
            // Asks for a symmetric-key token for a fixed relying-party address.
            var rst = new RequestSecurityToken
            {
                AppliesTo = new EndpointReference("http://talralio.com/"),
                RequestType = "http://schemas.microsoft.com/idfx/requesttype/issue",
                KeyType = "http://schemas.microsoft.com/idfx/keytype/symmetric"
            };
            
            if (_actAsToken != null)
            {
                rst.ActAs = new SecurityTokenElement(_actAsToken);
            }
            
            // Asks the factory for a proxy with keepAlive and autoReconnect both off.
            var channel = ServiceFactory.Create(false, false);
            try
            {
                return channel.Issue(rst);
            }
            catch (Exception ex)
            {
                // Only a MessageSecurityException wrapping a FaultException is inspected; anything
                // else is rethrown unchanged by the final throw, keeping its stack trace.
                var innerMessageSecurityException = ex as MessageSecurityException;
                if (innerMessageSecurityException != null && innerMessageSecurityException.InnerException is FaultException)
                {
                    var faultException = innerMessageSecurityException.InnerException as FaultException;

                    try
                    {
                        // The fault's message text is read as serialised AuthenticationFailure
                        // XML; an XmlException while reading it is swallowed, so the original
                        // exception is rethrown.
                        if (XmlUtilities.CanDeserialise<Core.AuthenticationFailure>(faultException.Message))
                        {
                            var failure = XmlUtilities.Deserialise<Core.AuthenticationFailure>(faultException.Message);
                            // The exception thrown from here is not an XmlException, so it escapes
                            // the inner catch and replaces the original exception.
                            ParseErrorCodeAndThrow((AuthenticateResult)failure.ErrorCode);
                        }
                    }
                    catch (XmlException)
                    { }
                }

                throw;
            }
        }

        /// <summary>
        /// Always throws. Example: Rejected gives "user authentication failed, invalid username or
        /// password."; any value without its own case uses the second format with the enum's name,
        /// or its number if no name matches.
        /// </summary>
        private void ParseErrorCodeAndThrow(AuthenticateResult errorCode)
        {
            string errorMessage = "user authentication failed, {0}.";
            switch (errorCode)
            {
                case AuthenticateResult.AccountLocked:
                    errorMessage = string.Format(errorMessage, "users account is locked");
                    break;
                case AuthenticateResult.Offline:
                    errorMessage = string.Format(errorMessage, "service is currently offline");
                    break;
                case AuthenticateResult.Rejected:
                    errorMessage = string.Format(errorMessage, "invalid username or password");
                    break;
                default:
                    errorMessage = string.Format("user authentication failed, authentication result: {0}", errorCode);
                    break;
            }
            throw new Exception(errorMessage);
        }
    }
}
