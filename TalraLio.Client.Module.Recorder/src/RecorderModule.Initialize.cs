/*
 * Fills the Unity container for the recorder module and then starts it. Audio client types, the
 * recorder's services, its view models and its views are registered in that order; then the
 * session-long managers are resolved, and the views are placed last. Most types use
 * ContainerControlledLifetimeManager, which keeps one instance per container, while transient
 * registrations build a new object on each resolve. The error handler and the password handler are
 * each exposed under two interfaces through factories that resolve one concrete singleton. Views
 * are also registered by name as object, so that region navigation can create them.
 */
using TalraLio.Audio.Container.Selmeria;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Client.Audio;
using TalraLio.Client.Audio.Factories;
using TalraLio.Client.Audio.Helpers;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Audio.Wrappers;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder.Converters;
using TalraLio.Client.Module.Recorder.Helpers;
using TalraLio.Client.Module.Recorder.Helpers.Exporters;
using TalraLio.Client.Module.Recorder.Helpers.Mode;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Module.Recorder.View;
using TalraLio.Client.Module.Recorder.ViewModel;
using Unity;
using Unity.Lifetime;

namespace TalraLio.Client.Module.Recorder
{
    /// <summary>
    /// The module's start: registers the audio client (037), the recorder's services, view models and
    /// views, creates the long-lived managers (recorder, launcher, export, audio preferences) and then
    /// puts the views in their regions.
    /// </summary>
    public partial class RecorderModule
    {
        /// <summary>
        /// Resolving a singleton-lifetime type creates it once, and the container then holds the
        /// instance. That is what keeps the resolved managers alive after this method returns.
        /// </summary>
        public void Initialize()
        {
            // Every registration has to be in place before the Resolve calls below, because
            // resolving a manager builds its whole dependency graph from whatever is registered at
            // that moment.
            RegisterAudio();
            RegisterServices();
            RegisterViewModelsAndViews();

            // These live for the whole session through their event subscriptions.
            _container.Resolve<IRecorderManager>();
            // Unlike the recorder manager above, which only the container holds through its
            // singleton lifetime, these three are also kept in the module's fields.
            _recorderLauncherManager = _container.Resolve<IRecorderLauncherManager>();
            _exportManager = _container.Resolve<IExportManager>();
            // This creates the single AudioPreferencesViewModel, the only view model registered as
            // a singleton, so any later resolve gets this same object.
            _audioPreferencesViewModel = _container.Resolve<IAudioPreferencesViewModel>();

            // Called last, after every type is registered and the managers already exist.
            RegisterViews();
        }

        /// <summary>
        /// The audio client: one recorder and one audio manager per session; factories and wrappers are stateless.
        /// </summary>
        private void RegisterAudio()
        {
            // IWait is the only transient type here, so each consumer gets its own ThreadWait;
            // every other type maps to one shared instance. The recorder type is written with its
            // full name because, inside this namespace, Recorder alone names the namespace.
            _container
                .RegisterType<IMarshal, MarshalWrapper>(new ContainerControlledLifetimeManager())
                .RegisterType<IWait, ThreadWait>(new TransientLifetimeManager())
                .RegisterType<IBHConfigurationFactory, ConfigurationFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<IBHCommandFactory, CommandFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<ICommsProtocolFactory, CommsProtocolFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<ICommandManager, CommandManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IRecordingFactory, RecordingFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<IAudioUtilities, AudioUtilities>(new ContainerControlledLifetimeManager())
                .RegisterType<ISubscriberFactory, SubscriberFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<ISubscribers, Subscribers>(new ContainerControlledLifetimeManager())
                .RegisterType<IHiddenNotificationWindow, HiddenNotificationWindow>(new ContainerControlledLifetimeManager())
                .RegisterType<ISettingsEventManager, SettingsEventManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IRecorder, TalraLio.Client.Audio.Recorder>(new ContainerControlledLifetimeManager())
                .RegisterType<IAudioManager, AudioManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IDeviceSettingsHelper, DeviceSettingsHelper>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Registration order within this method does not matter, since Unity only looks types up
        /// when they are resolved.
        /// </summary>
        private void RegisterServices()
        {
            // One error handler answers both the recorder (IRecorderErrorHandler) and the task window's activation.
            _container.RegisterType<RecorderErrorHandler>(new ContainerControlledLifetimeManager());
            // Both factories resolve the one RecorderErrorHandler singleton, so the recorder and
            // the task window's activation reach the same object. Mapping each interface to
            // RecorderErrorHandler with its own singleton lifetime would give each interface a
            // separate instance.
            _container.RegisterFactory<IRecorderErrorHandler>(c => c.Resolve<RecorderErrorHandler>());
            _container.RegisterFactory<IRecorderErrorHandlerActivator>(c => c.Resolve<RecorderErrorHandler>());

            // One password handler registers with the recorder and keeps the passwords the task window asks for.
            _container.RegisterType<RecorderPasswordHandlerV2>(new ContainerControlledLifetimeManager());
            // The same pattern applies here: because both interfaces resolve the one
            // RecorderPasswordHandlerV2, the passwords kept through the recorder's registration
            // are the ones the store interface hands back.
            _container.RegisterFactory<IRecorderPasswordHandler>(c => c.Resolve<RecorderPasswordHandlerV2>());
            _container.RegisterFactory<IRecorderPasswordStore>(c => c.Resolve<RecorderPasswordHandlerV2>());

            // Only IWaveStreamProvider, IWaveFormatFactory and IStopwatchWrapper are transient in
            // this list, and the rest are one instance per container. AudioConversionWorker is a
            // singleton, so the stream provider and format factory Unity injects into it through
            // its longest constructor are created once and kept for the session.
            _container
                .RegisterType<IRecorderManager, RecorderManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IRecorderShellService, RecorderShellService>(new ContainerControlledLifetimeManager())
                .RegisterType<IRegionManagerWrapper, RegionManagerWrapper>(new ContainerControlledLifetimeManager())
                .RegisterType<IRecorderRegionHelper, RecorderRegionHelper>(new ContainerControlledLifetimeManager())
                .RegisterType<IRecorderContextManager, RecorderContextManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IRecorderLauncherFactory, RecorderLauncherFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<IRecorderLauncherManager, RecorderLauncherManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IBHPasswordRegistrationProvider, BHPasswordRegistrationProvider>(new ContainerControlledLifetimeManager())
                .RegisterType<IErrorHandlerProvider, ErrorHandlerProvider>(new ContainerControlledLifetimeManager())
                .RegisterType<ITaskProvider, TaskProvider>(new ContainerControlledLifetimeManager())
                .RegisterType<ITaskRecordingProvider, TaskRecordingProvider>(new ContainerControlledLifetimeManager())
                .RegisterType<IDictationRecoveryHelper, DictationRecoveryHelper>(new ContainerControlledLifetimeManager())
                .RegisterType<IWaveStreamProvider, WaveStreamProvider>(new TransientLifetimeManager())
                .RegisterType<IWaveFormatFactory, TalraLio.Audio.Container.Selmeria.Managers.WaveFormatFactory>(new TransientLifetimeManager())
                .RegisterType<IConversionManagerProvider, ConversionManagerProvider>(new ContainerControlledLifetimeManager())
                .RegisterType<IAudioConversionWorker, AudioConversionWorker>(new ContainerControlledLifetimeManager())
                .RegisterType<IAudioExporterFactory, AudioExporterFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<ISaveFileDialogFactory, TalraLio.Client.Infrastructure.Dialogs.ExportAudioSaveFileDialogFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<IExportManager, ExportManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IOpenFileDialogFactory, TalraLio.Client.Infrastructure.Dialogs.ImportAudioFileDialogFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<IImportFIleHelper, ImportFileHelper>(new ContainerControlledLifetimeManager())
                .RegisterType<IImportManagerTaskCreator, ImportManagerTaskCreator>(new ContainerControlledLifetimeManager())
                .RegisterType<IImportManager, ImportManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IImportManagerV2, ImportManagerV2>(new ContainerControlledLifetimeManager())
                .RegisterType<IVoiceTaskPasswordHelper, VoiceTaskPasswordHelper>(new ContainerControlledLifetimeManager())
                .RegisterType<ISplitImportHelper, SplitImportHelper>(new ContainerControlledLifetimeManager())
                .RegisterType<IDeviceSettingsParser, DeviceSettingsParser>(new ContainerControlledLifetimeManager())
                .RegisterType<ISoundEvents, SoundEvents>(new ContainerControlledLifetimeManager())
                .RegisterType<IStopwatchWrapper, StopwatchWrapper>(new TransientLifetimeManager())
                .RegisterType<IWorkflowViewModelFactory, WorkflowViewModelFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<IImageSourceProvider, ImageSourceProvider>(new ContainerControlledLifetimeManager())
                .RegisterType<ITooltipProvider, TooltipProvider>(new ContainerControlledLifetimeManager())
                .RegisterType<ICustomColourProvider, CustomColourProvider>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Registers view models and the shell by interface, then the settings pages with their
        /// view models, then the navigable views as object under a name. The named registrations
        /// carry no lifetime manager, so Unity creates a new view on each navigation. SplitView is
        /// registered twice, so both its full type name and SplitViewNames.SplitView resolve it.
        /// </summary>
        private void RegisterViewModelsAndViews()
        {
            // AudioPreferencesViewModel is the only singleton in this list. Every other view model
            // and the shell are transient, so each resolve builds a new object.
            _container
                .RegisterType<IRecorderShellViewModel, RecorderShellViewModel>(new TransientLifetimeManager())
                .RegisterType<IRecorderShell, RecorderShell>(new TransientLifetimeManager())
                .RegisterType<IRecorderViewViewModel, RecorderViewViewModel>(new TransientLifetimeManager())
                .RegisterType<IRecorderTaskViewModel, RecorderTaskViewModel>(new TransientLifetimeManager())
                .RegisterType<IRecorderTopBarViewModel, RecorderTopBarViewModel>(new TransientLifetimeManager())
                .RegisterType<IRecorderTopBarSplitViewModel, RecorderTopBarSplitViewModel>(new TransientLifetimeManager())
                .RegisterType<ITaskTitleViewModel, TaskTitleViewModel>(new TransientLifetimeManager())
                .RegisterType<IAudioControlsViewModel, AudioControlsViewModel>(new TransientLifetimeManager())
                .RegisterType<ISplitViewModel, SplitViewModel>(new TransientLifetimeManager())
                .RegisterType<IImportUserSearchViewModel, ImportUserSearchViewModel>(new TransientLifetimeManager())
                .RegisterType<IAudioPreferencesViewModel, AudioPreferencesViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IRecorderPreferencesViewModel, RecorderPreferencesViewModel>(new TransientLifetimeManager())
                .RegisterType<IRecorderSettingsNavigationViewModel, RecorderSettingsNavigationViewModel>(new TransientLifetimeManager())
                .RegisterType<IRecorderSettingsAudioControlViewModel, RecorderSettingsAudioControlViewModel>(new TransientLifetimeManager());

            // The settings pages that the module puts in the settings regions get their view models.
            _container
                .RegisterView<object, RecorderPreferencesView, IRecorderPreferencesViewModel>(new TransientLifetimeManager(), _injectionMemberFactory)
                .RegisterView<object, RecorderSettingsNavigationView, IRecorderSettingsNavigationViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);

            // Navigation resolves the object registered under the view's name (the full type name, or
            // the name the recorder context manager navigates to); the dialog service navigates its
            // window to the audio preferences and import user search views the same way.
            _container
                .RegisterType<object, RecorderSettingsAudioControlView>(typeof(RecorderSettingsAudioControlView).FullName)
                .RegisterType<object, RecorderTaskView>(typeof(RecorderTaskView).FullName)
                .RegisterType<object, MiniPlayerTaskSummaryView>(typeof(MiniPlayerTaskSummaryView).FullName)
                .RegisterType<object, SplitView>(typeof(SplitView).FullName)
                .RegisterType<object, SplitView>(SplitViewNames.SplitView)
                .RegisterType<object, AudioPreferencesView>(typeof(AudioPreferencesView).FullName)
                .RegisterType<object, ImportUserSearchView>(typeof(ImportUserSearchView).FullName);
        }
    }
}
