using System;
using System.IO;
using System.Text;
using System.Xml;

namespace TalraLio.Client.API.Comms.Session.Helper
{
    /// <summary>
    /// Presents the escaped attribute names from the server in their unescaped form; element names
    /// are returned unchanged.
    /// </summary>
    public class ServerXmlTextReader : XmlTextReader
    {
        public ServerXmlTextReader(TextReader reader) : base(reader)
        {
        }

        public override string LocalName
        {
            get
            {
                if (NodeType == XmlNodeType.Attribute)
                {
                    return ServerXmlTextHelper.UnescapeAttributeName(base.LocalName);
                }
                return base.LocalName;
            }
        }

        public override string Name
        {
            get
            {
                if (NodeType == XmlNodeType.Attribute)
                {
                    return ServerXmlTextHelper.UnescapeAttributeName(base.Name);
                }
                return base.Name;
            }
        }
    }

    /// <summary>
    /// Reverses the server's attribute-name escaping.
    /// </summary>
    public static class ServerXmlTextHelper
    {
        /// <summary>
        /// Unescapes an escaped attribute name received from the backend.
        /// 
        /// When the backend has to send the name of an attribute that us invalid within Xml, it escapes the content.
        /// - All underscores are double underscored
        /// - All spaces are replaced by “_1”.
        /// 
        /// Escaping the Attribute name like this is required as the Xml Attribute names coming from the backend can contain
        /// Spaces or other prohibited characters.
        /// </summary>
        public static string UnescapeAttributeName(string attributeName)
        {
            if (attributeName == null)
            {
                throw new ArgumentNullException(nameof(attributeName));
            }

            const char marker = '_';

            // Scanning starts at the first underscore; names without one are returned as is.
            if (attributeName.Length > 0)
            {
                int index = attributeName.IndexOf(marker.ToString(), StringComparison.InvariantCulture);

                if (index != -1)
                {
                    var replaced = false;
                    var builder = new StringBuilder(attributeName);

                    // An underscore sets a pending flag; the next character decides: "_1" becomes
                    // a space and "__" becomes one underscore. Any other character keeps both,
                    // e.g. "a_b" stays "a_b", and "first_1name__x" becomes "first name_x". i--
                    // makes up for the removed character.
                    for (var i = index; i < builder.Length; i++)
                    {
                        if (replaced)
                        {
                            switch (builder[i])
                            {
                                case '1':
                                    builder[i - 1] = ' ';
                                    builder.Remove(i--, 1);
                                    break;

                                case marker:
                                    builder.Remove(i--, 1);
                                    break;
                            }

                            replaced = false;
                        }
                        else if (builder[i] == marker)
                        {
                            replaced = true;
                        }
                    }

                    attributeName = builder.ToString();
                }
            }

            return attributeName;
        }
    }

    /// <summary>
    /// Base class for text reader.
    /// </summary>
    internal abstract class TextReaderBase
    {
        protected const string XmlDoubleQuote = "&quot;";
        protected const string XmlSingleQuote = "&apos;";
        protected const string XmlLessThan = "&lt;";
        protected const string XmlGreaterThan = "&gt;";
        protected const string XmlAmpersand = "&amp;";

        /// <summary>
        /// Returns true when a \x escape decodes to a character that is not valid in XML; output
        /// then stays -1 and the caller moves on to the next character. At end of input output
        /// stays -1, which marks end of stream for TextReader.
        /// </summary>
        internal bool UnescapeNextCharacter(ref string xml, ref int index, ref int subIndex, ref XmlPosition positionState, ref int output)
        {
            output = -1;

            bool xmlChar = false;

            if (index != xml.Length)
            {
                switch(xml[index])
                {
                    case '\\':
                        // need to handle the escape character...
                        if (index != xml.Length)
                        {
                            switch(xml[index+1]) // advance past '\'...
                            {
                                case '\\': // escaped '\'
                                    output = '\\';
                                    index += 2; // advance past '\\'...
                                    break;
                                case '"': // escape '"'
                                    // Escaped quotes are emitted as the &quot; or &apos; entity
                                    // across several calls; the increment of 2 moves past both
                                    // source characters once the entity is finished.
                                    output = this.ReadSubstring(TextReaderBase.XmlDoubleQuote, ref index, ref subIndex, 2);
                                    break;
                                case '\'': // escaped single quote/apostrophe
                                    output = this.ReadSubstring(TextReaderBase.XmlSingleQuote, ref index, ref subIndex, 2);
                                    break;
                                case 'n': // new line
                                    output = '\n';
                                    index += 2; // advance past '\n'...
                                    break;
                                case 'r':  // return
                                    output = '\r';
                                    index += 2; // advance past '\r'...
                                    break;
                                case 'f':
                                    output = '\f';
                                    index += 2; // advance past '\f'...
                                    break;
                                case 't':
                                    output = '\t';
                                    index += 2; // advance past '\t'...
                                    break;
                                case 'x':   // hex escape sequence...

                                    // Advance past escape and x
                                    // safe to increment as whilst evaluating we did not advance...
                                    index += 2; 

                                    if (index != xml.Length)
                                    {
                                        // convert 'xn' to an int...
                                        int startIndex = index++;

                                        if (index != xml.Length)
                                        {
                                            int charValue = System.Convert.ToInt32(xml.Substring(startIndex, 2), 16);

                                            // verify that the value is a valid xml char not a neccesarily a valid .net char, i.e
                                            // check that it doesn't need to be escaped within the context of our xml...

                                            if (System.Xml.XmlConvert.IsXmlChar((char)charValue))
                                            {
                                                output = charValue;
                                            }
                                            else
                                            {
                                                // The output is not valid xml => we treat the output as invalid.
                                                xmlChar = true;
                                            }
                                        }
                                    }

                                    // move index beyond the hex character...
                                    index = index + 1;
                                    break;
                                default:
                                    output = xml[index+1]; // just escaped character
                                    index += 2; // advance past 'char'...
                                    break;
                            }
                        }
                        break;

                    case '\'':
                        output = this.OnSingleQuote(ref index, ref xml, ref positionState);
                        break;

                    case '<':
                        output = this.OnLessThan(ref index, ref subIndex, ref xml, ref positionState);
                        break;

                    case '>':
                        output = this.OnGreaterThan(ref index, ref subIndex, ref xml, ref positionState);
                        break;

                    case '&':
                        output = this.OnAmpersand(ref index, ref subIndex, ref xml, ref positionState);
                        break;

                    case '_':
                        // output '_' and move to the next character...
                        output = this.OnUnderscore(ref index, ref subIndex, ref xml, ref positionState);
                        break;

                    case ' ':
                        // output ' ' and move to the next character...
                        output = this.OnSpace(ref index, ref subIndex, ref xml, ref positionState);
                        break;

                    case '=':
                        // output '=' and move to the next character...
                        output = this.OnEquals(ref index, ref subIndex, ref xml, ref positionState);
                        break;

                    default:
                        output = this.OnDefault(ref index, ref xml, ref positionState);
                        break;
                }
            }

            return xmlChar;
        }

        protected virtual char OnDefault(ref int index, ref string xml, ref XmlPosition positionState)
        {
            return this.ReadNextChar(ref index, ref xml); 
        }

        protected virtual char OnSingleQuote(ref int index, ref string xml, ref XmlPosition positionState)
        {
            // output ''' and move to the next character...
            positionState = XmlPosition.InAttribute;
            return this.ReadNextChar(ref index, ref xml);
        }

        protected virtual char OnLessThan(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            // output '<' and move to the next character...
            positionState = XmlPosition.InElementName;
            return this.ReadNextChar(ref index, ref xml); 
        }

        protected virtual char OnGreaterThan(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            // output '>' and move to the next character...
            return this.ReadNextChar(ref index, ref xml); 
        }

        protected virtual char OnAmpersand(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            // output '&' and move to the next character...
            return this.ReadNextChar(ref index, ref xml); 
        }

        protected virtual char OnUnderscore(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            // output '_' and move to the next character...
            return this.ReadNextChar(ref index, ref xml); 
        }

        protected virtual char OnSpace(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            // output ' ' and move to the next character...
            return this.ReadNextChar(ref index, ref xml); 
        }

        protected virtual char OnEquals(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            // output '=' and move to the next character...
            return this.ReadNextChar(ref index, ref xml); 
        }

        /// <summary>
        /// index advances by one per call, so a call at end of input throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        protected char ReadNextChar(ref int index, ref string xml)
        {
            return xml[index++];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        protected char ReadSubstring(string substring, ref int index, ref int subIndex, int indexIncrement = 1)
        {
            char output = substring[subIndex];

            if (subIndex < substring.Length-1)
            {
                subIndex = subIndex + 1;
            }
            else
            {
                subIndex = 0;
                index = index + indexIncrement;
            }

            return output;
        }
    }
}
