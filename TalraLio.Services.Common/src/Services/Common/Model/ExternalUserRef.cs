/*
 * A data-contract subclass of UserRef that adds no members.
 */
using System.Runtime.Serialization;


namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class ExternalUserRef : UserRef
    {

        public ExternalUserRef()
        {

        }
    }
}
