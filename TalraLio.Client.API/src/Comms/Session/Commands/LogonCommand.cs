/*
 * Builds the logon request: a PasswordChallenge Request carrying a fixed ConnectionType of 4 plus
 * the caller's locale number and version text. It is sent synchronously as a Logon message, and
 * the session manager loads the reply into the fresh LogonResponse returned by GetResponse.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Comms.Session.Responses;

namespace TalraLio.Client.API.Comms.Session.Commands
{
    internal class LogonCommand : BaseCommand
    {
        public string Version { get; set; }
        public int Locale { get; set; }

        public override MessageType Type => MessageType.Logon;

        public override IResponse GetResponse()
        {
            return new LogonResponse();
        }

        public override string GetCommand()
        {
            var commandParameters = new Dictionary<string, string>
            {
                { "Function", "PasswordChallenge" },
                { "ConnectionType", "4" },
                { "Locale", Locale.ToString() },
                { "Version", Version }
            };
            return BuildCommand(commandParameters);
        }
    }
}
