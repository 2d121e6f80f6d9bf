/*
 * Handles characters in an attribute name and applies the escaping that
 * ServerXmlTextHelper.UnescapeAttributeName undoes. '_' is written as "__" and a space is written
 * as "_1", one character per call. A space, or a run of spaces, directly before '=' passes through
 * unchanged. '=' ends the name and moves to InElement.
 */
namespace TalraLio.Client.API.Comms.Session.Helper.TextReaders
{
    /// <summary>
    /// text reader for when the reader is reading an attribute name.
    /// </summary>
    internal class InAttributeNameTextReader : TextReaderBase
    {
        private const string EscapedUnderscore = "__";
        private const string EscapedSpace = "_1";

        protected override char OnUnderscore(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            // For example, "a_b" reads as 'a', '_', '_', 'b'. index passes the source '_' only
            // after the second '_' is emitted.
            return this.ReadSubstring(InAttributeNameTextReader.EscapedUnderscore, ref index, ref subIndex);
        }

        protected override char OnSpace(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            // if there is more than one space...
            var offset = index + 1;

            // Lookahead only happens at the start of an escape (subIndex 0); while "_1" is half
            // written, the space is already known to be escaped.
            while (subIndex == 0 && xml[offset] == ' ')
            {
                offset++;
            }

            // For example, with "id =", the space is followed by '=', so a plain space is emitted
            // and the name keeps no escape.
            if (subIndex == 0 && xml[offset] == '=')
            {
                // just output the 1 space...
                return this.ReadNextChar(ref index, ref xml);
            }

            // For example, with "first name=", the space becomes '_' then '1', giving
            // "first_1name" to the XML parser.
            return this.ReadSubstring(InAttributeNameTextReader.EscapedSpace, ref index, ref subIndex);
        }

        protected override char OnEquals(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            // The state only switches when it is currently InAttributeName; any other state is
            // left as it is.
            if (positionState == XmlPosition.InAttributeName)
            {
                positionState = XmlPosition.InElement;
            }

            return this.ReadNextChar(ref index, ref xml);
        }
    }
}
