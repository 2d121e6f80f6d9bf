namespace TalraLio.Client.API.Comms.Session.Helper.TextReaders
{
    /// <summary>
    /// text reader for when the reader is reading an element.
    /// </summary>
    internal class InElementTextReader : TextReaderBase
    {
        protected override char OnDefault(ref int index, ref string xml, ref XmlPosition positionState)
        {
            positionState = XmlPosition.InAttributeName;
            return this.ReadNextChar(ref index, ref xml);
        }
    }
}
