using TalraLio.Common.Devices.Layout;

namespace TalraLio.Client.Module.Recorder.Helpers.ControlBuilders
{
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Represents a creator class for combobox controls.
    /// </summary>
    internal class ComboBoxCreator : ControlCreatorBase
    {
        #region Methods

        /// <summary>
        /// Creates a combobox control.
        /// </summary>
        /// <param name="id">The combobox identifier.</param>
        /// <param name="label">The combobox label.</param>
        /// <param name="item">The combobox items.</param>
        /// <returns>The created combobox control.</returns>
        public override UIElement CreateControl(string id, string label, object[] item)
        {
            // The automation id is built from the control id, so two controls created with the
            // same id would share an automation id.
            ComboBox comboBox = new ComboBox();

            comboBox.SetValue(AutomationProperties.AutomationIdProperty, "audiocontrolsettings_combobox_" + id);
            // SelectedValue is read from each item's Tag, which holds the item's value string, so
            // the binding added next exchanges values rather than labels.
            comboBox.SelectedValuePath = "Tag";
            AddBinding(comboBox, id, Selector.SelectedValueProperty);
            // Items are added after the binding is set up, and sizing comes after the items
            // because the measurement walks the item list.
            AddComboBoxItems(comboBox, id, item);
            // The width only ever grows across calls, so one creator instance sizes every combobox
            // it builds to the widest item seen so far.
            MeasureComboBoxSize(comboBox);

            // With no label the bare combobox is returned; otherwise it is wrapped in a horizontal
            // panel, label first.
            if (!string.IsNullOrEmpty(label))
            {
                StackPanel stackPanel = new StackPanel { Orientation = Orientation.Horizontal };
                TextBlock textBlock = GetTextBlock(label);

                stackPanel.Children.Add(textBlock);
                stackPanel.Children.Add(comboBox);

                return stackPanel;
            }

            return comboBox;
        }

        /// <summary>
        /// Adds the combobox items found in the supplied object array to the specified combobox control.
        /// </summary>
        /// <param name="comboBox">The combobox control.</param>
        /// <param name="id">The combobox identifier.</param>
        /// <param name="item">The combobox items.</param>
        private void AddComboBoxItems(ComboBox comboBox, string id, object[] item)
        {
            // Stays null when no item is flagged as default; if several are flagged, the last one
            // wins.
            string value = null;

            foreach (object comboBoxItem in item)
            {
                bool isDefault = false;
                string label = string.Empty;
                string itemValue = string.Empty;

                // Exact type matching: any other item type, including a subclass, is still added,
                // but with an empty label and an empty value.
                if (comboBoxItem.GetType() == typeof(layoutSelectionItem))
                {
                    isDefault = ((layoutSelectionItem)comboBoxItem).@default;
                    label = ((layoutSelectionItem)comboBoxItem).label;
                    itemValue = ((layoutSelectionItem)comboBoxItem).value;
                }
                else if (comboBoxItem.GetType() == typeof(layoutRowSelectionItem))
                {
                    isDefault = ((layoutRowSelectionItem)comboBoxItem).@default;
                    label = ((layoutRowSelectionItem)comboBoxItem).label;
                    itemValue = ((layoutRowSelectionItem)comboBoxItem).value;
                }

                if (isDefault)
                {
                    value = itemValue;
                }

                comboBox.Items.Add(new ComboBoxItem { Content = label, Tag = itemValue });
            }

            // Dictionary Add throws if the same id is registered twice on this creator.
            Values.Add(id, value);
        }

        /// <summary>
        /// Configures the specified combobox control to the correct dimensions based on the maximum combobox text width.
        /// </summary>
        /// <param name="comboBox">The combobox control.</param>
        private void MeasureComboBoxSize(ComboBox comboBox)
        {
            foreach (ComboBoxItem item in comboBox.Items)
            {
                // Measuring with unbounded space yields the natural text width before layout; the
                // result is the width the item would like to have.
                item.Measure(new Size(double.PositiveInfinity,
                                                  double.PositiveInfinity));

                if (item.DesiredSize.Width > _controlWidth)
                {
                    _controlWidth = item.DesiredSize.Width;
                }
            }
        }

        /// <summary>
        /// Returns a new textblock object containing the specified text.
        /// </summary>
        /// <param name="text">The textblock text.</param>
        /// <returns>The textblock.</returns>
        private TextBlock GetTextBlock(string text)
        {
            TextBlock tb = new TextBlock { Text = text };
            // Measure and Arrange are done by hand so ActualWidth is available before the text
            // block is in the visual tree.
            tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            tb.Arrange(new Rect(tb.DesiredSize));
            // Keeps the widest label seen so far, so labels built later can line up with earlier
            // ones.
            _textBlockWidth = tb.ActualWidth > _textBlockWidth ? tb.ActualWidth : _textBlockWidth;

            return tb;
        }

        #endregion Methods
    }
}
