/*
 * Base search contract with paging and a search term, which derived conditions extend; unknown
 * incoming members are kept in ExtensionData.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class SearchCondition : IExtensibleDataObject
    {
        [DataMember]
        public int PageSize { get; set; }

        [DataMember]
        public int PageNumber { get; set; }

        [DataMember]
        public string SearchDescription { get; set; }

        [DataMember]
        public string SearchTerm { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
