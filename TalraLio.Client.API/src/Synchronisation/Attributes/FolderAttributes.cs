/*
 * String constants naming the attribute keys of a folder record, kept in one place so their
 * spelling stays consistent.
 */
namespace TalraLio.Client.API.Synchronisation.Attributes
{
    public class FolderAttributes
    {
        public const string type = "type";
        public const string parent = "parent";
        public const string guid = "guid";
        public const string visible = "visible";
        /// <summary>
        /// The constant is called order, but its value is "folderorder".
        /// </summary>
        public const string order = "folderorder";
        public const string name = "name";
        public const string userFolder = "UserFolder";
        public const string companyGuid = "companyguid";
        public const string owner = "owner";
    }
}
