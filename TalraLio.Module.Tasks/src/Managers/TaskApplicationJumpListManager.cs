/*
 * Keeps two Windows jump-list entries, one to start a new voice task and one to start a new Now
 * task, in step with what the user may currently create. Both entries are built once in the
 * constructor and reused, so every add and remove works on the same two instances. Picking an
 * entry publishes a NewTaskEvent with the matching TaskType. CanCreateTask adds or removes each
 * entry and then calls Apply. A ShutdownEvent subscription removes both entries and applies again
 * when the application closes.
 */
namespace TalraLio.Module.Tasks.Managers
{
    using System;
    using System.Linq;
    using System.Windows.Media.Imaging;
    using Client.Infrastructure.Events;
    using Client.Common.Infrastructure.Events;
    using Microsoft.Practices.Prism.PubSubEvents;
    using NetCommon;
    using DevExpress.Mvvm;

    public class TaskApplicationJumpListManager : ITaskApplicationJumpListManager
    {
        private const string VoiceTaskIconPath = "pack://application:,,,/TalraLio.Client.Infrastructure;component/Resources/Icons/Voice-Icon-16x16.png";
        private const string NowTaskIconPath = "pack://application:,,,/TalraLio.Client.Infrastructure;component/Resources/Icons/Now-Task-16x16.png";

        private readonly IEventAggregator _eventAggregator;
        private readonly IApplicationJumpListService _applicationJumpListService;
        /// <summary>
        /// Built once by CreateJumpListTasks and then reused, so Contains and Remove find the same
        /// instance that AddOrReplace put in.
        /// </summary>
        private ApplicationJumpTaskInfo _newVoiceTaskJumpTaskInfo;
        private ApplicationJumpTaskInfo _newNowTaskJumpTaskInfo;

        public TaskApplicationJumpListManager(IEventAggregator eventAggregator, IApplicationJumpListService applicationJumpListService)
        {
            this._eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            this._applicationJumpListService = applicationJumpListService ?? throw new ArgumentNullException(nameof(applicationJumpListService));

            // Creates both entries up front so that every later add, remove and clear targets the
            // same two objects.
            this.CreateJumpListTasks();

            // On shutdown both entries are taken out of the jump list, so they do not stay after
            // the application has exited.
            this._eventAggregator.GetEvent<ShutdownEvent>()
               .Subscribe(x => { this.ClearJumpList(); });
        }

        private void CreateJumpListTasks()
        {
            this._newVoiceTaskJumpTaskInfo = new ApplicationJumpTaskInfo
            {
                Action = () =>
                {
                    // Runs when the user picks the entry. It only publishes the event and leaves
                    // task creation to whichever subscriber handles NewTaskEvent.
                    this._eventAggregator.GetEvent<NewTaskEvent>()
                        .Publish(new NewTaskEventArgs { TaskType = TaskType.Voice });
                },
                Title = Properties.Resources.CreateNewVoiceTask,
                Icon = new BitmapImage(new Uri(VoiceTaskIconPath, UriKind.Absolute))
            };

            this._newNowTaskJumpTaskInfo = new ApplicationJumpTaskInfo
            {
                Action = () =>
                {
                    this._eventAggregator.GetEvent<NewTaskEvent>()
                        .Publish(new NewTaskEventArgs { TaskType = TaskType.Now });
                },
                Title = Properties.Resources.CreateNewNowTask,
                Icon = new BitmapImage(new Uri(NowTaskIconPath, UriKind.Absolute))
            };
        }

        /// <summary>
        /// Each flag is handled on its own: true adds or replaces that entry, and false removes it
        /// if it is present. For example, voice true and now false leaves only the voice entry.
        /// Apply is called once, after both changes, so they are committed together.
        /// </summary>
        public void CanCreateTask(bool voice, bool now)
        {
            if (voice)
            {
                this.AddToJumpList(this._newVoiceTaskJumpTaskInfo);
            }
            else
            {
                this.RemoveFromJumpList(this._newVoiceTaskJumpTaskInfo);
            }

            if (now)
            {
                this.AddToJumpList(this._newNowTaskJumpTaskInfo);
            }
            else
            {
                this.RemoveFromJumpList(this._newNowTaskJumpTaskInfo);
            }

            this._applicationJumpListService.Apply();
        }

        private void AddToJumpList(ApplicationJumpTaskInfo item)
        {
            this._applicationJumpListService.Items.AddOrReplace(item);
        }

        private void RemoveFromJumpList(ApplicationJumpTaskInfo item)
        {
            // Removing an entry that was never added, or removing it twice, does nothing.
            if (item != null && this._applicationJumpListService.Items.Contains(item))
            {
                this._applicationJumpListService.Items.Remove(item);
            }
        }

        private void ClearJumpList()
        {
            this.RemoveFromJumpList(this._newVoiceTaskJumpTaskInfo);
            this.RemoveFromJumpList(this._newNowTaskJumpTaskInfo);

            // Apply commits the removals, just as CanCreateTask does after its changes.
            this._applicationJumpListService.Apply();
        }
    }
}
