/*
 * Handles characters inside an attribute value, which ServerTextReader reaches through its
 * position state. A single quote closes the value and returns to InElement. The characters <, >
 * and & are re-escaped as &lt;, &gt; and &amp;, one character per call, with subIndex tracking
 * progress through the entity.
 */
namespace TalraLio.Client.API.Comms.Session.Helper
{
    /// <summary>
    /// text reader for when the reader is reading within an xml attribute.
    /// </summary>
    internal class InAttributeTextReader : TextReaderBase
    {
        /// <summary>
        /// Unlike the base class, which enters InAttribute on a quote, here the quote is emitted
        /// and the state goes back to InElement.
        /// </summary>
        protected override char OnSingleQuote(ref int index, ref string xml, ref XmlPosition positionState)
        {
            positionState = XmlPosition.InElement;
            return this.ReadNextChar(ref index, ref xml);
        }

        /// <summary>
        /// For example, '&lt;' comes out as '&amp;', 'l', 't', ';' over four calls. index moves
        /// past the '&lt;' only after the ';', because ReadSubstring defaults to an increment of 1.
        /// </summary>
        protected override char OnLessThan(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            return this.ReadSubstring(XmlLessThan, ref index, ref subIndex);
        }

        protected override char OnGreaterThan(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            return this.ReadSubstring(XmlGreaterThan, ref index, ref subIndex);
        }

        protected override char OnAmpersand(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            return this.ReadSubstring(XmlAmpersand, ref index, ref subIndex);
        }
    }
}
