/*
 * WS2007HttpBinding for HTTPS in which the client authenticates by sending the custom AD user-name
 * token as a signed and encrypted endpoint supporting token instead of a built-in message
 * credential. The constructor fixes transport-with-message-credential mode, no secure conversation
 * and no standard credential type. CreateSecurityBindingElement refuses to build if any of those
 * settings were changed afterwards. The resulting TransportSecurityBindingElement copies the
 * configured algorithm suite, requires timestamps, turns replay detection off on both sides and
 * ties ReconnectTransportOnFailure to whether reliable sessions are enabled.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using TalraLio.Services.Common.ServiceModel.Security.Tokens;
using SecurityMode = System.ServiceModel.SecurityMode;

namespace TalraLio.Services.Common.ServiceModel
{
    public class ADUserNameWS2007HttpBinding : WS2007HttpBinding
    {
        public ADUserNameWS2007HttpBinding()
            : base(SecurityMode.TransportWithMessageCredential)
        {
            Security.Message.EstablishSecurityContext = false;
            Security.Message.NegotiateServiceCredential = true;
            // None keeps WCF from adding its own credential token; the AD user-name token is added
            // as a supporting token in CreateSecurityBindingElement instead.
            Security.Message.ClientCredentialType = MessageCredentialType.None;
        }

        protected override SecurityBindingElement CreateMessageSecurity()
        {
            // Passes the current reliable-session setting and a fixed WS-Security 1.1 / WS-Trust
            // 1.3 message security version.
            return CreateSecurityBindingElement(ReliableSession.Enabled, MessageSecurityVersion.WSSecurity11WSTrust13WSSecureConversation13WSSecurityPolicy12BasicSecurityProfile10);
        }

        internal SecurityBindingElement CreateSecurityBindingElement(bool isReliableSession, MessageSecurityVersion version)
        {
            // All three checks guard settings that a caller can change through the public Security
            // property after construction; each throws NotSupportedException rather than building
            // a mismatched element.
            if (Security.Mode != SecurityMode.TransportWithMessageCredential)
            {
                throw new NotSupportedException("ADUserNameWS2007HttpBinding must use TransportWithMessageCredential");
            }

            if (Security.Message.EstablishSecurityContext)
            {
                throw new NotSupportedException("ADUserNameWS2007HttpBinding does not support Secure Conversation");
            }

            if (Security.Message.ClientCredentialType != MessageCredentialType.None)
            {
                throw new NotSupportedException("ADUserNameWS2007HttpBinding should not include a standard credential type");
            }

            // The AD user-name parameters go in SignedEncrypted, so the token is sent signed and
            // encrypted with the message; replay detection is off on both client and service.
            var binding = new TransportSecurityBindingElement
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
                // With reliable sessions on, both sides reconnect the transport on failure so the
                // session can continue over a new connection.
                binding.LocalServiceSettings.ReconnectTransportOnFailure = true;
                binding.LocalClientSettings.ReconnectTransportOnFailure = true;
            }

            return binding;
        }
    }
}
