/*
 * Sort direction, serialized by member name; Ascending is 0 and the default.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public enum SortDirection
    {
        [EnumMember]
        Ascending,
        [EnumMember]
        Descending
    }
}
