/*
 * WS2007HttpBinding over HTTPS whose client authentication is chosen by an AuthenticationType
 * value. The constructor maps that value to the message credential type and sets no transport
 * client credential. When WCF builds the binding, CreateSecurityBindingElement uses the same value
 * to pick the security binding element. It then applies the configured algorithm suite,
 * timestamps, the message security version and the reconnect setting. Both switches throw
 * ArgumentOutOfRangeException for an unlisted value, so a new AuthenticationType member has to be
 * added to both. IssuedSecurityTokenParametersProvider uses this binding to reach the token
 * issuer.
 */
using System;
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;
using TalraLio.Services.Common.ServiceModel.Security.Tokens;
using SecurityMode = System.ServiceModel.SecurityMode;

namespace TalraLio.Services.Common.ServiceModel
{
    public class CustomWS2007HttpBinding : WS2007HttpBinding
    {
        /// <summary>
        /// Read-only after construction, so changing the authentication type means building a new
        /// binding.
        /// </summary>
        private readonly AuthenticationType _authenticationType;

        public CustomWS2007HttpBinding(AuthenticationType authenticationType)
            : base(SecurityMode.TransportWithMessageCredential)
        {
            _authenticationType = authenticationType;
            Security.Message.EstablishSecurityContext = false;
            Security.Message.NegotiateServiceCredential = true;
            // Must agree with the element chosen in CreateSecurityBindingElement; for example,
            // UserName yields MessageCredentialType.UserName here and
            // CreateUserNameOverTransportBindingElement there.
            Security.Message.ClientCredentialType = GetClientCredentialType(_authenticationType);
            // The transport carries no client credential; the client is authenticated only by the
            // message-level token.
            Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
        }

        protected override SecurityBindingElement CreateMessageSecurity()
        {
            // The current reliable-session flag is passed on and decides the reconnect setting
            // applied to the element.
            return CreateSecurityBindingElement(ReliableSession.Enabled, MessageSecurityVersion.WSSecurity11WSTrust13WSSecureConversation13WSSecurityPolicy12BasicSecurityProfile10);
        }

        // Taken from WSHttpBindingBase.CreateMessageSecurity* functions
        internal SecurityBindingElement CreateSecurityBindingElement(bool isReliableSession, MessageSecurityVersion version)
        {
            if (Security.Mode != SecurityMode.TransportWithMessageCredential)
            {
                throw new NotSupportedException("CustomWS2007HttpBinding must use TransportWithMessageCredential");
            }

            // The security context setting can still be changed through Security after
            // construction, so it is checked each time the elements are built.
            if (Security.Message.EstablishSecurityContext)
            {
                throw new NotSupportedException("CustomWS2007HttpBinding does not support Secure Conversation");
            }

            SecurityBindingElement binding;
            switch (_authenticationType)
            {
                // UserNameActiveDirectory sends the custom AD user-name token as a signed and
                // encrypted supporting token; its message credential type is None because the
                // element itself adds the token.
                case AuthenticationType.UserNameActiveDirectory:
                    binding = CreateADUserNameOverTransportBindingElement();
                    break;
                case AuthenticationType.UserName:
                    binding = SecurityBindingElement.CreateUserNameOverTransportBindingElement();
                    break;
                case AuthenticationType.ActiveDirectory:
                    // ActiveDirectory uses SSPI negotiation over the transport, matching the
                    // MessageCredentialType.Windows set in the constructor.
                    binding = SecurityBindingElement.CreateSspiNegotiationOverTransportBindingElement();
                    break;
                case AuthenticationType.Certificate:
                    binding = SecurityBindingElement.CreateCertificateOverTransportBindingElement();
                    break;
                case AuthenticationType.TokenExchange:
                    // TokenExchange expects an issued token with a bearer key, so no proof key is
                    // attached; these parameters set no issuer address or issuer binding.
                    binding = SecurityBindingElement.CreateIssuedTokenOverTransportBindingElement(new IssuedSecurityTokenParameters
                    {
                        KeyType = SecurityKeyType.BearerKey
                    });
                    break;
                default:
                    // Reached only for an AuthenticationType value not listed above.
                    throw new ArgumentOutOfRangeException();
            }

            binding.DefaultAlgorithmSuite = Security.Message.AlgorithmSuite;

            // WSHttpBindingBase sets AddTimestamp to true
            binding.IncludeTimestamp = true;
            binding.MessageSecurityVersion = version;

            if (!isReliableSession)
            {
                // WCF bug in 3.0.  We fake the setting of ReconnectTransportOnFailure to false
                // Because WSHttpBindingBase applies the default ReconnectTransportOnFailure when reliable sessions are off
                binding.LocalServiceSettings.ReconnectTransportOnFailure = false;
                binding.LocalClientSettings.ReconnectTransportOnFailure = false;
            }
            else
            {
                binding.LocalServiceSettings.ReconnectTransportOnFailure = true;
                binding.LocalClientSettings.ReconnectTransportOnFailure = true;
            }

            return binding;
        }

        /// <summary>
        /// Builds the same element as ADUserNameWS2007HttpBinding: AD user-name parameters as a
        /// signed and encrypted endpoint supporting token, timestamps on, and replay detection off
        /// on both sides. It is public and static, so callers need no binding instance.
        /// </summary>
        public static SecurityBindingElement CreateADUserNameOverTransportBindingElement()
        {
            return new TransportSecurityBindingElement
            {
                EndpointSupportingTokenParameters =
                {
                    SignedEncrypted =
                    {
                        new ADUsernameTokenParameters()
                    }
                },
                IncludeTimestamp = true,
                LocalClientSettings = {DetectReplays = false},
                LocalServiceSettings = {DetectReplays = false}
            };
        }

        /// <summary>
        /// UserNameActiveDirectory and TokenExchange both return None because their tokens come
        /// from the element built in CreateSecurityBindingElement, not from a standard credential.
        /// </summary>
        private static MessageCredentialType GetClientCredentialType(AuthenticationType authType)
        {
            switch (authType)
            {
                case AuthenticationType.Certificate:
                    return MessageCredentialType.Certificate;
                case AuthenticationType.ActiveDirectory:
                    return MessageCredentialType.Windows;
                case AuthenticationType.UserNameActiveDirectory:
                    return MessageCredentialType.None;
                case AuthenticationType.UserName:
                    return MessageCredentialType.UserName;
                case AuthenticationType.TokenExchange:
                    return MessageCredentialType.None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
