using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// This class represents the general information required about aq folder.
    /// </summary>
    [DataContract]
    public class FolderDataEx
    {
        ///<summary>
        ///The Guid of the folder.
        ///</summary>
        [DataMember]
        public Guid guid;
        ///<summary>
        ///The name of the folder.
        ///</summary>
        [DataMember]
        public string name;
        ///<summary>
        ///The description of the folder.
        ///</summary>
        [DataMember]
        public string description;

         /// <summary>
        /// Whether the folder is a user (Folder)
        /// </summary>
        [DataMember]
        public bool folderIsUser;
    }
}
