/*
 * Prism module that places the recorder's views into named regions. The ModuleDependency
 * attributes make it load after the modules named TasksModule and DevicesModule. RegisterViews
 * gives the settings and recorder regions fixed views through Prism's region manager. The content
 * region goes through the recorder region manager instead, so the view shown depends on the
 * recorder context.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Factories;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Client.Module.Recorder.Helpers;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Module.Recorder.View;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace TalraLio.Client.Module.Recorder
{
    [ExcludeFromCodeCoverage]
    [Module(ModuleName = "RecorderModule")]
    [ModuleDependency("TasksModule")]
    [ModuleDependency("DevicesModule")]
    public partial class RecorderModule : IModule
    {
        private readonly IUnityContainer _container;
        private readonly IInjectionMemberFactory _injectionMemberFactory;
        private readonly IRegionManager _regionManager;
        private IExportManager _exportManager;
        private IRecorderLauncherManager _recorderLauncherManager;
        private IAudioPreferencesViewModel _audioPreferencesViewModel;

        public RecorderModule(
            IUnityContainer container,
            IInjectionMemberFactory injectionMemberFactory,
            IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
            _injectionMemberFactory = injectionMemberFactory;
        }

        private void RegisterViews()
        {
            // Resolved from the container on each call rather than taken through the constructor.
            IRecorderRegionManager recorderRegionManager = _container.Resolve<IRecorderRegionManager>();
            
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.NavigationRegion,
                typeof(RecorderSettingsNavigationView));

            _regionManager.RegisterViewWithRegion(SettingsRegionNames.PreferencesRegion,
                typeof(RecorderPreferencesView));

            _regionManager.RegisterViewWithRegion(RecorderRegionNames.RecorderShellRegion,
                typeof(RecorderView));

            // The recorder view's top bar, and the task view's title and transport controls.
            _regionManager.RegisterViewWithRegion(RecorderRegionNames.TopBarRegion, typeof(RecorderTopBarView));
            _regionManager.RegisterViewWithRegion(RecorderRegionNames.TitleRegion, typeof(TaskTitleView));
            _regionManager.RegisterViewWithRegion(RecorderRegionNames.ControllerRegion, typeof(AudioControlsStandardView));

            // One registration covers both the Default and Dictation contexts, so both show
            // RecorderTaskView.
            recorderRegionManager.RegisterViewWithRegion(RecorderRegionNames.ContentRegion,
                typeof(RecorderTaskView), RecorderContext.Default, RecorderContext.Dictation);

            // Only TypistReviewDictation gets SplitView in the content region.
            recorderRegionManager.RegisterViewWithRegion(RecorderRegionNames.ContentRegion,
                typeof(SplitView),RecorderContext.TypistReviewDictation);
        }
    }
}
