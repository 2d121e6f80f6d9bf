/*
 * Direct File subtype that adds only an extension string. It carries none of the auxiliary name or
 * description fields.
 */
namespace TalraLio.Services.Common.Model.Files
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AudioFile : File
    {
        [DataMember]
        public string Extension
        {
            get;
            set;
        }
    }
}
