using Microsoft.Practices.Prism.PubSubEvents;
using Unity;

namespace TalraLio.Client.Forms.Helpers
{
    /// <summary>
    /// Payload of a field dragged from the designer toolbox onto a form section: the tag of the
    /// field to create (or "_Section", or the custom control prefix and id), the event aggregator
    /// and container the new field uses, and for custom controls the control's view model.
    /// </summary>
    public class DropData
    {
        public string fieldControlTag { get; set; }

        public IEventAggregator EventAggregator { get; set; }

        public IUnityContainer Container { get; set; }

        public object ExtendedData { get; set; }
    }
}
