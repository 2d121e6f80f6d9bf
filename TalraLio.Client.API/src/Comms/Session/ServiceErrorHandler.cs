/*
 * Turns exceptions from service calls into session actions on the ISessionContext given to
 * SetSessionContext. That call must come first, because every action goes through the context. An
 * unreachable endpoint or a session-not-found fault disconnects the session. Otherwise the handler
 * looks for a fault whose message is an AuthenticationFailure: an expired password moves the
 * session to RequireCredentials, and a disabled account disconnects it. All other exceptions are
 * ignored.
 */
namespace TalraLio.Client.API.Comms.Session
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Security;
    using TalraLio.Services.Common.Faults;
    using TalraLio.Client.API.Common.Logging;
    using TalraLio.Client.API.Comms.Session.States;
    using TalraLio.Client.API.Logging;
    using TalraLio.Client.API.Properties;
    using TalraLio.Client.API.Wrappers;
    using TalraLio.Core;
    using TalraLio.Services.Factory;

    class ServiceErrorHandler : IClientServiceErrorHandler, IServiceErrorHandler
    {
        private ISessionContext _context;

        public void SetSessionContext(ISessionContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public void HandleException(Exception ex)
        {

            switch (ex)
            {
                case EndpointNotFoundException _:
                    // An unreachable endpoint disconnects with false, while a session-not-found
                    // fault disconnects with true.
                    _context.Disconnect(false);
                    return;

                case FaultException<ServiceFault> faultException when faultException?.Detail.ErrorCode == ServiceFaultCode.SessionNotFound:
                    _context.Disconnect(true);
                    return;
            }

            // For a message security exception we are interested in the inner exception.
            var messageSecEx = ex as MessageSecurityException;
            // Takes the fault from inside a MessageSecurityException, or else the exception itself
            // if it is a FaultException. Anything else is ignored.
            var fe = messageSecEx?.InnerException as FaultException ?? ex as FaultException;
            if (fe is null)
            {
                return;
            }

            //Act on the authentication fault code.
            try
            {
                if (!XmlUtilities.CanDeserialise<AuthenticationFailure>(fe.Message))
                {
                    return;
                }

                AuthenticationFailure failure = XmlUtilities.Deserialise<AuthenticationFailure>(fe.Message);

                if (failure == null)
                {
                    return;
                }

                // Converts the error code through its string form, ignoring case. A code with no
                // matching AuthenticateResult is ignored.
                if (!Enum.TryParse(failure.ErrorCode.ToString(), true, out AuthenticateResult result))
                {
                    return;
                }

                switch (result)
                {
                    case AuthenticateResult.PasswordExpired:

                        // Skips the change when the state is already RequireCredentials, so
                        // repeated expiry faults do not create new state objects.
                        if (_context.State == States.State.RequireCredentials)
                        {
                            return;
                        }

                        _context.ChangeState(new RequireCredentialsState(_context, ConnectionStatusChangeReason.PasswordExpired));
                        break;

                    case AuthenticateResult.Disabled:
                        _context.Disconnect(true);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
