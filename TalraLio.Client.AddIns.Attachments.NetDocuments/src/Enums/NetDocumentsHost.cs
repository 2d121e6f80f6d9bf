/*
 * Regions chosen by the configuration's numeric region value; zero has no member.
 */
namespace TalraLio.Client.AddIns.Attachments.NetDocuments.Enums
{
    internal enum NetDocumentsHost : byte
    {
        Eu = 1,
        Au = 2,
        Vault = 3,
        Preview = 4
    }
}
