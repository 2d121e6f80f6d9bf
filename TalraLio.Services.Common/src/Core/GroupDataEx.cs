using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// This class represents the general information required about a group.
    /// </summary>
    [DataContract]
    public class GroupDataEx
    {
        ///<summary>
        ///The Guid of the group.
        ///</summary>
        [DataMember]
        public Guid guid;
        ///<summary>
        ///The display name of the group.
        ///</summary>
        [DataMember]
        public string name;
        ///<summary>
        ///The description of the group.
        ///</summary>
        [DataMember]
        public string description;
        ///<summary>
        ///The type of the group.
        ///</summary>
        [DataMember]
        public int type;  
        ///<summary>
        ///The department that the group belongs to.
        ///</summary>
        [DataMember]
        public string departmentName;
        ///<summary>
        ///The folders available to the group.
        ///</summary>
        [DataMember]
        public List<FolderDataEx> foldersCanSee;
        ///<summary>
        ///The child groups.
        ///</summary>
        [DataMember]
        public List<GroupDataEx> childGroups;
        ///<summary>
        ///The parent groups.
        ///</summary>
        [DataMember]
        public List<GroupDataEx> parentGroups;
        ///<summary>
        ///The rights that the group has.
        ///</summary>
        [DataMember]
        public List<GroupDataEx> rights;
    }
}
