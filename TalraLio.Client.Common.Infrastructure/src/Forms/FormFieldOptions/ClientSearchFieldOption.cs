/*
 * Form field option for a client whose SelectedValue always mirrors FullName.
 */
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

namespace TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions
{
    public class ClientSearchFieldOption : FormFieldOption
    {
        public virtual string FullName { get; set; }
        public string ClientId { get; set; }
        public string SearchTerm { get; set; }
        public string SelectedValue => FullName;
        
        public override bool Equals(object obj)
        {
            var other = obj as ClientSearchFieldOption;

            // Two options are equal when FullName and ClientId both match; SearchTerm is ignored.
            return other != null && FullName == other.FullName && ClientId == other.ClientId;
        }
    }
}
