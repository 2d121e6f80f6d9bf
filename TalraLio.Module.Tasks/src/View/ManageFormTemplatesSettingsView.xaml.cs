/*
 * Hosts the form template settings grid with the view model as its data context, installs a
 * localizer that replaces the grid filter box's placeholder text with a resource string, and
 * clears the grid's search text box whenever the view model raises its search-updated event.
 */
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Module.Tasks.Properties;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Module.Tasks.View
{
    /// <summary>
    /// Interaction logic for ManageFormTemplatesSettingsView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ManageFormTemplatesSettingsView
    {
        public ManageFormTemplatesSettingsView(IManageFormTemplatesSettingsViewModel vm)
        {
            DataContext = vm;
            InitializeComponent();
            // EditorLocalizer.Active is a static setting, so this replacement applies process-wide
            // rather than only to this view.
            EditorLocalizer.Active = new GridEditorLocalizer();

            vm.OnSearchUpdated += delegate
            {
                var textEditor = this.FormTemplateGridControl.FindChildControlByName<TextBox>(string.Empty);

                // When no matching text box is found, the clear is skipped instead of failing.
                if (textEditor != null)
                {
                    textEditor.Text = string.Empty;
                }
            };
        }
    }

    public class GridEditorLocalizer : EditorLocalizer
    {
        protected override void PopulateStringTable()
        {
            base.PopulateStringTable();

            AddString(EditorStringId.FilterControlNullText, Resources.ManageFormTemplateFilterText);
        }
    }
}
