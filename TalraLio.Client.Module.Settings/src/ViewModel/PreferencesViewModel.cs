/*
 * Connects the preferences views to the settings-wide Save and Close commands. It waits for the
 * preferences region to appear in the region manager. It then registers the Save and Close
 * commands of each view whose DataContext implements ISettingsContentViewModel with
 * GlobalSettingsCommands, and keeps those registrations in step as views are added to or removed
 * from the region. Both registering and unregistering check the composite's current list first, so
 * a command is not added twice or removed when absent.
 */
using System.Collections.Specialized;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class PreferencesViewModel : BindableBase, IPreferencesViewModel
    {
        private readonly IRegionManager _regionManager;
        private CompositeCommand _saveCommand;
        private CompositeCommand _closeCommand;

        public PreferencesViewModel(IRegionManager regionManager)
        {
            _regionManager = regionManager;

            // Subscribing before the direct call covers both orders. If the region already exists,
            // the direct call handles it; otherwise a later collection change does.
            _regionManager.Regions.CollectionChanged += RegionsOnCollectionChanged;
            RegionsOnCollectionChanged(_regionManager.Regions, null);

            ConfigureGlobalCommands();
        }

        private void ConfigureGlobalCommands()
        {
        }

        private void RegionsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (_regionManager.Regions.ContainsRegionWithName(SettingsRegionNames.PreferencesRegion))
            {
                // Detached as soon as the region is found, so the views handler is attached only
                // once, even if more regions are added later.
                _regionManager.Regions.CollectionChanged -= RegionsOnCollectionChanged;

                IRegion preferencesRegion = _regionManager.Regions[SettingsRegionNames.PreferencesRegion];

                // Each view is cast to UserControl, so a view of any other type in this region
                // would throw InvalidCastException.
                foreach (UserControl userControl in preferencesRegion.Views)
                {
                    RegisterCommands(userControl);
                }

                // Views present before this point were handled by the loop above; later additions
                // and removals arrive through PreferencesRegionChanged.
                preferencesRegion.Views.CollectionChanged += PreferencesRegionChanged;
            }
        }

        public ICommand SaveCommand
        {
            // In Prism, CompositeCommand(true) monitors command activity, so only active child
            // commands take part in CanExecute and Execute. These local composites are separate
            // from GlobalSettingsCommands, which is where the view commands get registered.
            get { return _saveCommand ?? (_saveCommand = new CompositeCommand(true)); }
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new CompositeCommand(true)); }
        }

        private void PreferencesRegionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e != null)
            {
                // Old items are processed before new ones, so a Replace unregisters the outgoing
                // view before the incoming one is registered.
                if (e.OldItems != null)
                {
                    foreach (UserControl userControl in e.OldItems)
                    {
                        UnregisterCommands(userControl);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (UserControl userControl in e.NewItems)
                    {
                        RegisterCommands(userControl);
                    }
                }
            }
        }

        private void UnregisterCommands(UserControl view)
        {
            // Views whose DataContext is not a settings content view model are ignored.
            if (view.DataContext is ISettingsContentViewModel viewModel)
            {
                if (SaveCommand is CompositeCommand && GlobalSettingsCommands.SaveCommand.RegisteredCommands.Contains(viewModel.SaveCommand))
                {
                    GlobalSettingsCommands.SaveCommand.UnregisterCommand(viewModel.SaveCommand);
                }

                if (CloseCommand is CompositeCommand && GlobalSettingsCommands.CloseCommand.RegisteredCommands.Contains(viewModel.CloseCommand))
                {
                    GlobalSettingsCommands.CloseCommand.UnregisterCommand(viewModel.CloseCommand);
                }
            }
        }

        private void RegisterCommands(UserControl view)
        {
            if (view.DataContext is ISettingsContentViewModel viewModel)
            {
                // The Contains check keeps a command from being registered twice if the same view
                // is reported more than once.
                if (SaveCommand is CompositeCommand && !GlobalSettingsCommands.SaveCommand.RegisteredCommands.Contains(viewModel.SaveCommand))
                {
                    GlobalSettingsCommands.SaveCommand.RegisterCommand(viewModel.SaveCommand);
                }

                if (CloseCommand is CompositeCommand && !GlobalSettingsCommands.CloseCommand.RegisteredCommands.Contains(viewModel.CloseCommand))
                {
                    GlobalSettingsCommands.CloseCommand.RegisterCommand(viewModel.CloseCommand);
                }
            }
        }
    }
}
