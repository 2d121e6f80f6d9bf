/*
 * Filled from a field through SetValues. The mandatory flags are nullable, so "not set" is
 * distinct from false.
 */
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface ISearchableClientMatterGroupViewModel
    {
        void SetValues(IFormField field);
        bool? IsClientMandatory { get; set; }
        bool? IsMatterMandatory { get; set; }
    }
}
