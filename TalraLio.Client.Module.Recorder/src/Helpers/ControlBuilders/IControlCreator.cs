using System.Collections.Generic;
using System.Windows;

namespace TalraLio.Client.Module.Recorder.Helpers.ControlBuilders
{
    /// <summary>
    /// Interface for a factory of controls controller by ControlFactory.
    /// </summary>
    /// <seealso cref="TalraLio.Client.Module.Recorder.Helpers.ControlBuilders.ControlFactory"/>.
    internal interface IControlCreator
    {
        /// <summary>
        /// Creates a new control from the factory.
        /// </summary>
        /// <param name="id">The Id of the control to create.</param>
        /// <param name="label">A label or identifier to produce the correct control.</param>
        /// <param name="item">An array containing any optional parameters.</param>
        /// <returns>The newly created control.</returns>
        UIElement CreateControl(string id, string label, object[] item = null);

        /// <summary>
        /// A dictionary of values used to populate controls such as number field defaults.
        /// </summary>
        IDictionary<string, object> Values { get; set; }
        
        /// <summary>
        /// The width (in dips) of value controls.
        /// </summary>
        double ControlWidth { get; }
        
        /// <summary>
        /// The width (in dips) labels.
        /// </summary>
        double TextBlockWidth { get; }
    }
}
