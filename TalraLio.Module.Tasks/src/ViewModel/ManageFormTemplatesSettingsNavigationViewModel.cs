using System;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.View;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Module.Tasks.ViewModel
{
    /// <summary>
    /// Settings navigation entry for the form template settings: navigates the settings content
    /// region to ManageFormTemplatesSettingsView (registered under its full name by TasksModule).
    /// </summary>
    public class ManageFormTemplatesSettingsNavigationViewModel : SettingsNavigationViewModelBase, IManageFormTemplatesSettingsNavigationViewModel
    {
        public ManageFormTemplatesSettingsNavigationViewModel(IRegionManager regionManager) : base(regionManager)
        {
            SettingsViewUri = new Uri(typeof(ManageFormTemplatesSettingsView).FullName, UriKind.Relative);
            IsVisible = true;
        }
    }
}
