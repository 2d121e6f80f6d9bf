/*
 * Names five positions in XML markup, with None as zero.
 */
namespace TalraLio.Client.API.Comms.Session.Helper
{
    internal enum XmlPosition
    {
        None            = 0,
        InAttribute     = 1,
        InAttributeName = 2,
        InElement       = 3,
        InElementName   = 4
    }
}
