/*
 * Code-behind for a combo box profiling field that exposes ContentFontSize (default 13) and
 * adjusts the drop-down each time it opens. When the DataContext is an IMultipleChoiceFormField
 * with IsTextTrimmed set, the template's PART_Popup is given the combo box's current width, and
 * the DropDownScrollViewer has horizontal scrolling disabled. Template parts that cannot be found
 * are skipped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Editors;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Common.Infrastructure.Controls;

namespace TalraLio.Client.Forms.View
{
    /// <summary>
    /// Interaction logic for ComboBoxProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ComboBoxProfilingFieldView
    {
        public static readonly DependencyProperty ContentFontSizeProperty = DependencyProperty.Register("ContentFontSize", typeof(int), typeof(ComboBoxProfilingFieldView), new FrameworkPropertyMetadata(13));

        public ComboBoxProfilingFieldView()
        {
            InitializeComponent();
        }

        public int ContentFontSize
        {
            get { return (int)GetValue(ContentFontSizeProperty); }
            set { SetValue(ContentFontSizeProperty, value); }
        }

        private void ComboBox_OnDropDownOpened(object sender, EventArgs e)
        {
            var model = this.DataContext as IMultipleChoiceFormField;

            // A null DataContext, a DataContext of another type, or trimming switched off leaves
            // the drop-down exactly as the template defines it.
            if (model != null && model.IsTextTrimmed)
            {
                var popup = ComboBox.Template.FindName("PART_Popup", ComboBox) as Popup;
                if (popup != null)
                {
                    // ActualWidth is read on every open, so the popup follows the box's rendered
                    // width even after the box is resized.
                    popup.Width = ComboBox.ActualWidth;
                }

                var scrollViewer= ComboBox.Template.FindName("DropDownScrollViewer", ComboBox) as ScrollViewer;

                if (scrollViewer != null)
                {
                    // With horizontal scrolling disabled, items are measured against the popup
                    // width instead of being allowed to extend past it.
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
            }
        }
    }
}
