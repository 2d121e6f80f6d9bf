/*
 * Shows or hides a title depending on whether the session user holds the ProfileVoiceFiles right:
 * the title is collapsed when the user has the right and visible when not. The right is read
 * through the session's IUserRightService at construction and again each time CurrentTask is
 * assigned, so TitleVisibility reflects the rights as they stood at the last task change.
 */
using System.Windows;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Models;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class RecorderTaskViewModel : BindableBase, IRecorderTaskViewModel
    {
        private readonly IUserRightService _rightService;
        private ITaskViewModel _task;
        private Visibility _visibility;
        public RecorderTaskViewModel(ISession session)
        {
            // The service is resolved once from the session and reused for every later rights
            // check.
            _rightService = session.GetService<IUserRightService>();
            // Sets TitleVisibility before any task is assigned, so bindings start with a defined
            // value.
            CheckUserHasProfilingRight(null);
        }

        public ITaskViewModel CurrentTask
        {
            get
            {
                return _task;
            }
            set
            {
                _task = value;
                CheckUserHasProfilingRight(null);
                OnPropertyChanged(() => CurrentTask);
            }
        }

        /// <summary>
        /// The mapping is inverted: holding the right collapses the title.
        /// </summary>
        private void CheckUserHasProfilingRight(object sender)
        {
            if (_rightService.UserHasRight(PelriRo.UserRights.ProfileVoiceFiles))
            {
                TitleVisibility = Visibility.Collapsed;
            }
            else
            {
                TitleVisibility = Visibility.Visible;
            }
        }

        public Visibility TitleVisibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                _visibility = value;
                OnPropertyChanged(() => TitleVisibility);
            }
        }
    }
}
