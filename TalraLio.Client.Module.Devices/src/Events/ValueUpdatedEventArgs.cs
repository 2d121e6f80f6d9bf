/*
 * Read-only record of a grid edit: changed field, owning task view model and change flag.
 */
using TalraLio.Client.Module.Devices.ViewModel;

namespace TalraLio.Client.Module.Devices.Events
{
    public class ValueUpdatedEventArgs
    {
        public ValueUpdatedEventArgs(string field, IPortableTaskViewModel portableTask, bool valueChanged)
        {
            // Setters are private, so values stay as given here.
            Field = field;
            PortableTask = portableTask;
            ValueChanged = valueChanged;
        }
        public string Field { get; private set; }
        public bool ValueChanged { get; private set; }
        public IPortableTaskViewModel PortableTask { get; private set; }
    }
}
