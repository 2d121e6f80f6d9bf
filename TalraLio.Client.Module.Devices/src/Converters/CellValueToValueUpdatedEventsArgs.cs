/*
 * Turns a grid cell-change event into a ValueUpdatedEventArgs carrying the edited field name, the
 * edited row's task view model and whether the value really changed.
 */
using TalraLio.Client.Module.Devices.Events;
using TalraLio.Client.Module.Devices.ViewModel;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Module.Devices.Converters
{
    [ExcludeFromCodeCoverage] //As we are unable to unit test this class because of the args object
    public class CellValueToValueUpdatedEventsArgs : IEventArgsConverter
    {
        public object Convert(object sender, object args)
        {
            CellValueChangedEventArgs cellEvents = args as CellValueChangedEventArgs;

            // Any other args type yields null rather than an exception.
            if (cellEvents is object)
            {
                IPortableTaskViewModel selectedRow = cellEvents.Cell.Row as IPortableTaskViewModel;
                string updatedField = cellEvents.Cell.Property;
                // Old and new values are compared as strings, so 5 and "5" count as unchanged, as
                // do null and null.
                bool valueChanged = cellEvents.Value?.ToString() != cellEvents.OldValue?.ToString();

                return new ValueUpdatedEventArgs(updatedField, selectedRow, valueChanged);
            }

            return null;
        }
    }
}
