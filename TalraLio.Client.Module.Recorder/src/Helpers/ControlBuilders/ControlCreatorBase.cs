/*
 * Base class for the settings control creators. It holds a values dictionary and width values, and
 * binds a control property to the settings indexer of the data context by setting id.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace TalraLio.Client.Module.Recorder.Helpers.ControlBuilders
{
    abstract class ControlCreatorBase : IControlCreator
    {
        /// <summary>
        /// The field is static, so every creator instance reads and writes one dictionary, and
        /// setting Values on any creator replaces it for all of them.
        /// </summary>
        static IDictionary<string, object> _values = new Dictionary<string, object>();

        protected double _controlWidth;
        protected static double _textBlockWidth;

        public abstract UIElement CreateControl(string id, string label, object[] item = null);

        public IDictionary<string, object> Values
        {
            get => _values;
            set => _values = value;
        }
        public double ControlWidth => _controlWidth;
        public double TextBlockWidth => _textBlockWidth;

        protected void AddBinding(DependencyObject control, string id, DependencyProperty property)
        {
            // The binding uses an indexer path: id "gain" binds to
            // CustomControlSettingValues[gain]. TwoWay with PropertyChanged pushes each edit back
            // to the source at once.
            Binding binding = new Binding("CustomControlSettingValues[" + id + "]")
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            BindingOperations.SetBinding(control, property, binding);
        }
    }
}
