/*
 * Requests an issued token with a symmetric key from the security token service over a WS-Trust
 * channel. A MessageSecurityException whose inner fault carries an AuthenticationFailure with a
 * known code becomes an AuthenticateException. Every other failure is logged and rethrown
 * unchanged.
 */
using System;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.ServiceModel.Security;
using System.Xml;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Wrappers;
using TalraLio.Core;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Client.API.Tokens
{
    internal class WSTrustSecurityTokenProvider : ISecurityTokenProvider
    {
        private readonly IServiceFactory<IWSTrustChannelContract> _wsTrustChannelFactory;
        private readonly ILogger _logger;

        public WSTrustSecurityTokenProvider(IServiceFactory<IWSTrustChannelContract> wsTrustChannelFactory,
            ILogger logger)
        {
            _wsTrustChannelFactory = wsTrustChannelFactory;
            _logger = logger;
        }

        public SecurityToken GetSecurityToken()
        {
            // A new channel is created for each token request.
            var channel = _wsTrustChannelFactory.Create(false, false);
            try
            {
                return channel.Issue(new RequestSecurityToken
                {
                    RequestType = RequestTypes.Issue,
                    AppliesTo = new EndpointReference("http://talralio.com/"),
                    KeyType = KeyTypes.Symmetric
                });
            }
            catch (MessageSecurityException e)
            {
                var result = GetAuthenticateResult(e);

                if (result != null)
                {
                    // This path throws without logging; the original exception is kept as the
                    // inner exception.
                    throw new AuthenticateException((AuthenticateResult)result, e);
                }

                _logger.Error(e, "Failed to retrieve token from STS");
                throw;
            }
            catch(Exception e)
            {
                _logger.Error(e, "Failed to retrieve token from STS");
                throw;
            }
        }

        private AuthenticateResult? GetAuthenticateResult(MessageSecurityException e)
        {
            try
            {
                // Returns null in any of these cases: the inner exception is not a FaultException,
                // its message is not an AuthenticationFailure document, the code is not a named
                // AuthenticateResult value, or the XML cannot be read. The caller then logs and
                // rethrows the original exception.
                if (e.InnerException is System.ServiceModel.FaultException fE
                    && XmlUtilities.CanDeserialise<AuthenticationFailure>(fE.Message))
                {
                    var result = XmlUtilities.Deserialise<AuthenticationFailure>(fE.Message);
                    var value = result.ErrorCode;
                    if (Enum.IsDefined(typeof(AuthenticateResult), value))
                    {
                        return (AuthenticateResult)value;
                    }
                }
            }
            catch (XmlException)
            {
                // fail silently and return null
            }

            return null;
        }
    }
}
