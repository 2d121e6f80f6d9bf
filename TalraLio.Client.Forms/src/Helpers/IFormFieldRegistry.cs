/*
 * Registers form fields by type and retrieves them, optionally by name.
 */
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.Helpers
{
    public interface IFormFieldRegistry
    {
        void Register<T>(IFormField field) where T : IFormField;
        T Retrieve<T>(string fieldName = null) where T : IFormField;
    }
}
