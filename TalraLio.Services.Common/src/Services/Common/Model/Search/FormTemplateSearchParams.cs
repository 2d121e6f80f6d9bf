/*
 * Paged search over form templates that adds a set of option flags, which are cleared to None on
 * construction.
 */
using System.Runtime.Serialization;
using TalraLio.Services.Common.Model.Search.Configuration;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class FormTemplateSearchParams : SearchParams<FormTemplateSearch>
    {
        public FormTemplateSearchParams(int page, int pageSize,
            ISearchPredicate<FormTemplateSearch> predicate = null) :
                base(page, pageSize, predicate as SearchPredicate<FormTemplateSearch>)
        {
            // Options writes through to OptionsInt, so this also sets the serialized integer.
            Options = FormTemplateSearchFlags.None;
        }
        
        [DataMember]
        public int OptionsInt { get; set; }

        /// <summary>
        /// Typed view over OptionsInt. Only the integer is a data member, so the flags travel as a
        /// number, and an unnamed bit combination survives the cast both ways.
        /// </summary>
        public FormTemplateSearchFlags Options
        {
            get { return (FormTemplateSearchFlags)OptionsInt; }
            set { OptionsInt = (int)value; }
        }
    }
}
