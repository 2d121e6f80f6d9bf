namespace TalraLio.Client.API.Comms.Session.Helper.TextReaders
{
    /// <summary>
    /// text reader for when the reader is reading an element name.
    /// </summary>
    internal class InElementNameTextReader : TextReaderBase
    {
        protected override char OnSpace(ref int index, ref int subIndex, ref string xml, ref XmlPosition positionState)
        {
            positionState = XmlPosition.InElement;
            return this.ReadNextChar(ref index, ref xml);
        }
    }
}
