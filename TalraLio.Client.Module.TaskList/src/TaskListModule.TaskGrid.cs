namespace TalraLio.Client.Module.TaskList
{
    using TalraLio.Client.Common.Infrastructure.Unity;
    using TalraLio.Client.Infrastructure.Helpers;
    using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
    using TalraLio.Client.Module.TaskList.Helpers;
    using TalraLio.Client.Module.TaskList.Helpers.Notifications;
    using TalraLio.Client.Module.TaskList.TaskGridViewModelCommands;
    using TalraLio.Client.Module.TaskList.TaskGridViewModelCommands.Interfaces;
    using TalraLio.Client.Module.TaskList.View;
    using TalraLio.Client.Module.TaskList.ViewModel;
    using Unity;
    using Unity.Injection;
    using Unity.Lifetime;

    /// <summary>
    /// The task grid half of the module's registrations (the other half of <see cref="TaskListModule"/>).
    /// </summary>
    public partial class TaskListModule
    {
        /// <summary>
        /// Registers the task grid view, its single view model and what it is built from. The split and cancel
        /// split commands and their helpers are taken as Lazy, so they are registered deferred: each resolves
        /// the grid view model only when a command is first used.
        /// </summary>
        private void InitialiseTaskGridView()
        {
            _container.RegisterType<ITaskGridViewModel, TaskGridViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<ITaskGridView, TaskGridView>(new ContainerControlledLifetimeManager())
                .RegisterType<object, TaskGridView>(typeof(TaskGridView).FullName)
                .RegisterType<IColumnViewModelProvider, ColumnViewModelProvider>(new TransientLifetimeManager())
                .RegisterType<ITaskActionManager, TaskActionManager>(new TransientLifetimeManager())
                .RegisterType<INotifierFactory, NotifierFactory>(new TransientLifetimeManager())
                .RegisterType<IClientNotificationManager, ClientNotificationManager>(new ContainerControlledLifetimeManager())
                .RegisterType<ISplitTaskCommandDelegates, SplitTaskCommandDelegates>(new TransientLifetimeManager())
                .RegisterType<ICancelSplitTaskCommandDelegates, CancelSplitTaskCommandDelegates>(new TransientLifetimeManager());

            // The voice split helper is the recorder's too; it is only added here when no module registered it.
            _container.RegisterTypeIfMissing<ISplitVoiceTaskHelper, SplitVoiceTaskHelper>(true);

            // The split now, cancel split and preview helpers are the task verification factory's (one of each per factory).
            _container.RegisterType<ISplitNowTaskHelper>(new InjectionFactory(c => c.Resolve<ITaskVerificationFactory>().VerificationHelper<ISplitNowTaskHelper>()))
                .RegisterType<ICancelSplitTaskHelper>(new InjectionFactory(c => c.Resolve<ITaskVerificationFactory>().VerificationHelper<ICancelSplitTaskHelper>()))
                .RegisterType<ITaskPreviewHelper>(new InjectionFactory(c => c.Resolve<ITaskVerificationFactory>().VerificationHelper<ITaskPreviewHelper>()));

            _container.RegisterDeferred<ITaskGridViewModel>(new TransientLifetimeManager());
            _container.RegisterDeferred<ISplitTaskCommandDelegates>(new TransientLifetimeManager());
            _container.RegisterDeferred<ICancelSplitTaskCommandDelegates>(new TransientLifetimeManager());
            _container.RegisterDeferred<ISplitVoiceTaskHelper>(new TransientLifetimeManager());
            _container.RegisterDeferred<ISplitNowTaskHelper>(new TransientLifetimeManager());
            _container.RegisterDeferred<ICancelSplitTaskHelper>(new TransientLifetimeManager());
        }
    }
}
