/*
 * Extends WorkType with a flag that marks it as a user's favourite.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class UserFavouriteWorkType : WorkType
    {
        [DataMember]
        public bool IsFavourite { get; set; }
    }
}
