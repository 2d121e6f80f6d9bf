using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Modularity;

namespace TalraLio.Client.Shell.Bootstrapping
{
    /// <summary>
    /// The program's Prism modules: the one list the bootstrapper fills its module catalogue from. Each module
    /// brings its own [ModuleDependency] attributes; the catalogue initialises a module only after those it
    /// depends on. To add a module: reference its project in TalraLio.Client.Shell.csproj and add one line here.
    /// (No WPF types here, so the list can be read where WPF does not load.)
    /// </summary>
    public static class ShellModules
    {
        public static IReadOnlyList<Type> ModuleTypes { get; } = new[]
        {
            typeof(TalraLio.Client.Common.Module.Lifecycle.LifecycleModule),          // 045
            typeof(TalraLio.Client.Module.ToastNotification.ToastNotificationModule), // 025
            typeof(TalraLio.Now.Module.DockingModule.DockingModule),                 // 023
            typeof(TalraLio.Client.Module.StatusBar.StatusBarModule),                // 051
            typeof(TalraLio.Client.Module.Attachments.AttachmentsModule),            // 006
            typeof(TalraLio.Client.Module.Login.LoginModule),                        // 010: after LifecycleModule
            typeof(TalraLio.Client.Module.Devices.DevicesModule),                    // 021
            typeof(TalraLio.Client.Module.Settings.SettingsModule),                  // 057
            typeof(TalraLio.Module.Tasks.TasksModule),                               // 066: after Login, Settings, Attachments
            typeof(TalraLio.Client.Module.Recorder.RecorderModule),                  // 017: after Tasks, Devices
            typeof(TalraLio.Client.Module.TaskList.TaskListModule),                  // 041: after Recorder, Tasks
            typeof(TalraLio.Client.Module.SystemTray.SystemTrayModule),              // 013: after Recorder
            typeof(TalraLio.Client.Module.Services.ServicesModule),                  // 001: after Recorder
            typeof(TalraLio.Client.Module.Healthcare.HealthcareModule),              // 068: after Tasks
            typeof(TalraLio.Now.Module.Pebble.PebbleModule),                         // 035: after Tasks, Settings
        };

        /// <summary>Adds every module of <see cref="ModuleTypes"/> to the catalogue.</summary>
        public static ModuleCatalog AddTo(ModuleCatalog catalog)
        {
            foreach (var moduleType in ModuleTypes)
            {
                catalog.AddModule(moduleType);
            }

            return catalog;
        }
    }
}
