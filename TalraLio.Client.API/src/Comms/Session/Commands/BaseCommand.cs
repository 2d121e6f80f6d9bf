/*
 * Base for session commands: subclasses give the message type, a fresh response object and the
 * command text, usually built from a name/value map by BuildCommand. IsSynchronous defaults to
 * true, so the session manager waits for a reply unless a command overrides it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using TalraLio.Client.API.Comms.Session.Responses;

namespace TalraLio.Client.API.Comms.Session.Commands
{
    internal abstract class BaseCommand : ICommand
    {
        public abstract string GetCommand();
        public abstract MessageType Type { get; }
        public abstract IResponse GetResponse();

        /// <summary>
        /// Writes one empty Request element with each map entry as a single-quoted attribute and no
        /// XML declaration; for example { Function: PasswordChallenge } gives a Request element
        /// whose Function attribute is 'PasswordChallenge'.
        /// </summary>
        protected string BuildCommand(Dictionary<string, string> commandParameters)
        {
            var sb = new StringBuilder();
            using (var xml = new XmlTextWriter(new StringWriter(sb)))
            {
                xml.QuoteChar = '\'';
                xml.WriteStartElement("Request");

                foreach (var parameter in commandParameters)
                {
                    xml.WriteAttributeString(parameter.Key, parameter.Value);
                }

                xml.WriteEndElement();
            }

            // Read only after the using block, because disposing the writer flushes its output
            // into the builder.
            return sb.ToString();
        }

        public virtual bool IsSynchronous()
        {
            return true;
        }
    }
}
