/*
 * String constants naming the object and source folder attribute keys of a folder object record.
 */
namespace TalraLio.Client.API.Synchronisation.Attributes
{
    public class FolderObjectAttributes
    {
        public const string objectGuid = "objectguid";
        public const string sourceFolderGuid = "sourcefolderGuid";
    }
}
