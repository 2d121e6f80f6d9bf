/*
 * Turns layout description items into WPF controls and appends them to a collection owned by the
 * caller. CreateControls walks the items, wraps the children of each layoutRow in a horizontal
 * StackPanel, and passes each selection or toggle to a combo box or check edit creator through
 * GetControl. Once the items are added, it sizes the controls in the collection and descends into
 * stack panels. Both creators share one static values dictionary, which the constructor sets from
 * the caller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using TalraLio.Common.Devices.Layout;

namespace TalraLio.Client.Module.Recorder.Helpers.ControlBuilders
{
    public class ControlFactory : IControlFactory
    {
        private readonly IControlCreator _comboboxCreator;
        private readonly IControlCreator _checkEditCreator;
        private readonly ICollection<object> _controls;

        public ControlFactory(ICollection<object> controls, IDictionary<string, object> values)
        {
            _controls = controls;
            _comboboxCreator = new ComboBoxCreator();
            _checkEditCreator = new CheckEditCreator();

            // Only the combo box creator is given the dictionary, but because the backing field is
            // static, the check edit creator writes into the same one.
            _comboboxCreator.Values = values;
        }

        /// <summary>
        /// Adds an upper-cased label that is bold, dim gray and has a bottom margin of 10. Headers
        /// are appended in call order, so call this before the controls the header should sit
        /// above.
        /// </summary>
        public void CreateHeader(string headerTitle)
        {
            var headerControl = new Label
            {
                Content = headerTitle.ToUpper()
            };

            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.Bold));
            style.Setters.Add(new Setter(Control.ForegroundProperty, Brushes.DimGray));
            style.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(0, 0, 0, 10)));

            headerControl.Style = style;

            _controls.Add(headerControl);
        }

        public void CreateControls(object[] items)
        {
            foreach (var i in items)
            {
                // The type comparison is exact, so only layoutRow itself becomes a row. Each row
                // adds a single StackPanel entry to _controls, holding one control per row item.
                if (i.GetType() == typeof(layoutRow))
                {
                    layoutRow row = (layoutRow)i;
                    var stackPanel = new StackPanel { Orientation = Orientation.Horizontal };
                    foreach (object rowItem in row.Items)
                    {
                        stackPanel.Children.Add(GetControl(rowItem));
                    }
                    _controls.Add(stackPanel);
                }
                else
                {
                    _controls.Add(GetControl(i));
                }
            }

            // Sizing runs over the whole collection, including headers and controls added by
            // earlier calls, not just the items added here.
            SetControlWidths(_controls);
        }

        private UIElement GetControl(object item)
        {
            UIElement control = null;
            // Selections go to the combo box creator and toggles go to the check edit creator. A
            // toggle passes itself as the single item so its default can be read. Any other type
            // returns null.
            if (item.GetType() == typeof(layoutSelection))
            {
                var selection = item as layoutSelection;
                control = _comboboxCreator.CreateControl(selection.id, selection.label, selection.item);
            }
            else if (item.GetType() == typeof(layoutRowSelection))
            {
                var selection = item as layoutRowSelection;
                control = _comboboxCreator.CreateControl(selection.id, selection.label, selection.item);
            }
            else if (item.GetType() == typeof(layoutToggle))
            {
                var toggle = item as layoutToggle;
                control = _checkEditCreator.CreateControl(toggle.id, toggle.label, new object[] { toggle });
            }
            else if (item.GetType() == typeof(layoutRowToggle))
            {
                var toggle = item as layoutRowToggle;
                control = _checkEditCreator.CreateControl(toggle.id, toggle.label, new object[] { toggle });
            }

            return control;
        }

        private void SetControlWidths(IEnumerable controls)
        {
            foreach (var control in controls)
            {
                // Runtime types are matched exactly. A ComboBox gets the combo box creator's
                // ControlWidth plus 50, and a TextBlock gets TextBlockWidth. Every other type,
                // such as Label or CheckEdit, keeps its size.
                if (control.GetType() == typeof(ComboBox))
                {
                    ((ComboBox)control).Width = _comboboxCreator.ControlWidth + 50; //Add some padding for the inner comboboxes.
                }
                else if (control.GetType() == typeof(TextBlock))
                {
                    ((TextBlock)control).Width = _comboboxCreator.TextBlockWidth;
                }
                else if (control.GetType() == typeof(StackPanel))
                {
                    var stackControls = ((StackPanel)control).Children;
                    // Recurses so that controls inside row panels are sized by the same rules.
                    SetControlWidths(stackControls);
                }
            }
        }
    }
}
