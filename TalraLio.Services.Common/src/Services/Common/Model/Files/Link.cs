namespace TalraLio.Services.Common.Model.Files
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Link : AuxiliaryFile
    {
        [DataMember]
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// A flag to indicated whether the link has been imported. Becomes redundant
        /// when file links are migrated to multiple formats.
        /// </summary>
        [DataMember]
        public bool Imported
        {
            get;
            set;
        }
    }
}
