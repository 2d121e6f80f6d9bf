namespace TalraLio.Client.Forms.Factory
{
    using Client.Forms.Factory.Interfaces;
    using Client.Forms.Interfaces;
    using static NetCommon.Forms;
    using Microsoft.Practices.Prism.PubSubEvents;
    using ViewModels.DesignerTemplatesViewModel;

    /// <summary>
    ///     Single valued field factory implementation
    /// </summary>
    public class SingleValueFieldFactory : ISingleValueFieldFactory
    {
        readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleValueFieldFactory" /> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        public SingleValueFieldFactory(IEventAggregator eventAggregator)
        {            
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Gets the single value control field.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public ISingleValueControlField GetSingleValueControlField(ControlType type)
        {
            // AttachmentPageCount is the only control type with its own field; every other type
            // falls through to the general single-value field.
            if (ControlType.AttachmentPageCount == type)
                return new AttachmentPageCountField(_eventAggregator);

            // Each call returns a new instance, so fields never share state even when built for
            // the same control type.
            return new SingleValueItemControlsFieldOptions(_eventAggregator);
        }
    }
}
