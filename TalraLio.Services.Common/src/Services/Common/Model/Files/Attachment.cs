/*
 * Auxiliary file that adds only an integer Type to the inherited name, description and timestamps.
 */
namespace TalraLio.Services.Common.Model.Files
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Attachment : AuxiliaryFile
    {
        [DataMember]
        public int Type
        {
            get;
            set;
        }
    }
}
