/*
 * Contract for building IFormField instances from a FormControl, either alone or wired to a Prism
 * IEventAggregator.
 */
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.Interfaces.DesignerInterfaces
{
    public interface IFieldDesignerBuilder
    {
        IFormField CreateField(FormControl formControl);
        IFormField CreateFormFieldObject(FormControl formControl, IEventAggregator eventAggregator);
    }
}
