using System.ComponentModel;

namespace TalraLio.Client.Forms.Interfaces
{
    /// <summary>
    /// Field holding one typed value with error lookup by property name.
    /// </summary>
    public interface ISingleItemFieldViewModel<T> : IFormField
    {
       T CurrentValue { get; set; }

        //
        // Summary:
        //     Gets the error message for the property with the given name.
        string this[string columnName] { get; }
        event PropertyChangedEventHandler PropertyChanged;
    }
}
