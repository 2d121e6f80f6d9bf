/*
 * Section header field whose content is a single string value.
 */
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    public interface ISectionHeaderFieldViewModel : IFormField
    {
        string CurrentValue { get; set; }
    }
}
