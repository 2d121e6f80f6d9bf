/*
 * Turns a raw synchronisation message into a header and a content set. GetHeader reads the
 * attributes of the root Update element with an XmlReader, converts each to a typed value, and has
 * the validator check them before it builds a SyncHeader. GetContent deserializes the whole body
 * through one shared XmlSerializer, lets the validator prune the items, and copies what remains
 * into a SyncContent. When the body fails only because an element repeats an attribute, the text
 * is repaired at the reported position and parsed again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using TalraLio.Client.API.Comms.Session.Helper;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Synchronisation.Collections;
using TalraLio.Client.API.Synchronisation.Helpers;
using TalraLio.NetCommon;


namespace TalraLio.Client.API.Synchronisation
{
    internal class MessageParser : IMessageParser
    {
        /// <summary>
        /// Built once in the constructor for XmlMessageContent and reused by every GetContent call.
        /// </summary>
        private readonly XmlSerializer _serializer;
        private readonly IMessageValidator _validator;
        private readonly IXmlAttributeRepairer _xmlRepairer;
        private readonly ILogger _logger;


        public MessageParser(IMessageValidator validator, IXmlAttributeRepairer xmlRepairer, ILogger logger)
        {
            if (validator == null)
            {
                throw new ArgumentNullException(nameof(validator));
            }

            _validator = validator;
            _xmlRepairer = xmlRepairer;
            _logger = logger;
            
            _serializer = XmlSerializer.FromTypes(new[] { typeof(XmlMessageContent) })[0];
        }

        public SyncHeader GetHeader(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentException(nameof(message));
            }

            // Stays null unless the first node read is an element named Update; in that case null
            // is returned without validation.
            MessageHeader header = null;

            using (var reader = XmlReader.Create(new StringReader(message)))
            {
                reader.Read();

                if (reader.Name == "Update")
                {
                    if (!reader.HasAttributes)
                    {
                        throw new XmlException("The update element does not have any attributes");
                    }

                    header = new MessageHeader();

                    // Attributes not named below are ignored. A named attribute that is absent
                    // leaves its header field null, for the validator to reject.
                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        switch (reader.Name)
                        {
                            case "User":
                                // parse as Guid must succeed, if not then invalid message      
                                try
                                {
                                    header.UserId = new Guid(reader.Value);
                                }
                                catch (Exception)
                                {
                                    // Each parse failure is replaced by an XmlException naming the
                                    // bad attribute; the original exception is not kept as an
                                    // inner exception.
                                    throw new XmlException("UserId format invalid");
                                }
                                break;

                            case "Timestamp":
                                // parse as hex long must succeed, if not then invalid message                                    
                                try
                                {
                                    // The first two characters are skipped as a prefix and the
                                    // rest is read as hexadecimal, so "0x1A" gives 26. A value
                                    // shorter than two characters makes Substring throw, and that
                                    // also becomes the format error.
                                    header.Timestamp = long.Parse(reader.Value.Substring(2), NumberStyles.HexNumber);
                                }
                                catch (Exception)
                                {
                                    throw new XmlException("Timestamp format invalid");
                                }
                                break;

                            case "LastResync":
                                // parse as long (OLE date) must succeed, if not then invalid message
                                try
                                {
                                    // The value is read as an OLE Automation date: the whole part
                                    // counts days and the fraction is the time of day, so a
                                    // fraction of .5 is noon.
                                    header.LastResync = DateTime.FromOADate(reader.Value.ParseToUkDouble());
                                }
                                catch (Exception)
                                {
                                    throw new XmlException("LastResync format invalid");
                                }
                                break;

                            case "LastFullRefresh":
                                // parse as long (OLE date) must succeed, if not then invalid message
                                if (!string.IsNullOrEmpty(reader.Value))
                                {
                                    try
                                    {
                                        header.LastFullRefresh = DateTime.FromOADate(reader.Value.ParseToUkDouble());
                                    }
                                    catch (Exception)
                                    {
                                        throw new XmlException("LastFullRefresh format invalid");
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            if (header == null)
            {
                return null;
            }

            // The validator is expected to throw for missing required values. Any value still null
            // makes its .Value read below throw InvalidOperationException.
            _validator.ValidateHeader(header, message);

            return new SyncHeader { UserId = header.UserId.Value, Timestamp = header.Timestamp.Value, LastResync = header.LastResync.Value, LastFullRefresh = header.LastFullRefresh};
        }

        public SyncContent GetContent(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentException(nameof(message));
            }

            var content = new SyncContent();

            // On the first pass this is false and the message is read through ServerTextReader.
            // After a repair it is true, and the message already holds that reader's output, so a
            // plain StringReader is used and the text does not pass through ServerTextReader a
            // second time.
            var updateMessage = false;
            MessageContent childContent;

            do
            {
                try
                {
                    using (TextReader textReader = updateMessage
                        ? (TextReader)new StringReader(message)
                        : (TextReader)new ServerTextReader(message))
                    using (var xmlReader = new ServerXmlTextReader(textReader))
                    {
                        childContent = new MessageContent((XmlMessageContent)_serializer.Deserialize(xmlReader));

                        // Validation may remove items from childContent before they are copied, so
                        // rejected tasks, folders and user rights never reach the result. Copying
                        // starts only after Deserialize succeeds, so a failed pass adds nothing to
                        // content.
                        _validator.ValidateContent(childContent, message);

                        childContent.Tasks.ForEach(x => content.Tasks.Add(x));
                        childContent.Folders.ForEach(x => content.Folders.Add(x));
                        childContent.LanguagesText.ForEach(x => content.LanguagesText.Add(x));
                        childContent.FolderObjects.ForEach(x => content.FolderObjects.Add(x));
                        childContent.Columns.ForEach(x => content.Columns.Add(x));
                        childContent.UserRights.ForEach(x => content.UserRights.Add(x));
                        childContent.Priorities.ForEach(x => content.Priorities.Add(x));
                    }
                    // Breaking out here is the only way to reach the return; every other path
                    // either retries or rethrows.
                    break;
                }
                catch (InvalidOperationException ex)
                {
                    // XmlSerializer reports a parse error as an InvalidOperationException whose
                    // inner exception is the XmlException, and that inner exception carries the
                    // line and position used for the repair.
                    var xmlException = ex.InnerException as XmlException;

                    if (xmlException != null && IsDuplicateAttribute(xmlException))
                    {
                        // The text is read again through the same reader type as the failing pass,
                        // so the line and position from the exception point into exactly this
                        // text.
                        using (TextReader textReader = updateMessage
                            ? (TextReader)new StringReader(message)
                            : (TextReader)new ServerTextReader(message))
                        {
                            string xml = textReader.ReadToEnd();
                            message = _xmlRepairer.RemoveDuplicateAttributeAt(xml, xmlException.LineNumber, xmlException.LinePosition);
                        }

                        _logger.Warn(ex);
                        // A pass can only report the first duplicate the reader meets, so the loop
                        // repeats until a pass deserializes or fails for some other reason.
                        updateMessage = true;
                    }
                    else
                    {
                        _logger.Error(ex);
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                    throw;
                }
            }
            while (true);

            return content;
        }

        private bool IsDuplicateAttribute(XmlException exception)
        {
            // Reads the non-public instance field res of XmlException by reflection and compares
            // it with the resource key for a duplicate attribute name. If the running framework
            // has no such field the result is false, so the error is treated as not repairable and
            // rethrown.
            FieldInfo fieldInfo = typeof(XmlException).GetField("res", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fieldInfo != null)
            {
                string res = (string)fieldInfo.GetValue(exception);
                return (res == "Xml_DupAttributeName");
            }

            return false;
        }
    }
}
