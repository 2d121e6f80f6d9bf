/*
 * Builds one form field from an API FormControl definition.
 */
using TalraLio.Client.API.Model;

using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms
{
    public interface IFieldBuilder
    {
        IFormField CreateField(FormControl formControl);
    }
}
