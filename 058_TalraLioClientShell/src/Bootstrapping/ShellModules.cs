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
        };

        /// <summary>
        /// Modules the program already ships (their project is referenced for other types) that cannot be catalogued
        /// until the modules they depend on are in: each moves to <see cref="ModuleTypes"/> when its dependencies do.
        /// </summary>
        public static IReadOnlyList<Type> AwaitingDependencies { get; } = new[]
        {
            typeof(TalraLio.Client.Module.Services.ServicesModule),                  // 001: needs RecorderModule (017)
            typeof(TalraLio.Client.Module.Recorder.RecorderModule),                  // 017: needs TasksModule (066), DevicesModule (021)
            typeof(TalraLio.Client.Module.TaskList.TaskListModule),                  // 041: needs RecorderModule, TasksModule
            typeof(TalraLio.Client.Module.SystemTray.SystemTrayModule),              // 013: needs RecorderModule
            typeof(TalraLio.Module.Tasks.TasksModule),                               // 066: needs SettingsModule (057)
            typeof(TalraLio.Client.Module.Healthcare.HealthcareModule),              // 068: needs TasksModule
            typeof(TalraLio.Now.Module.Pebble.PebbleModule),                         // 035: needs TasksModule, SettingsModule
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
