/*
 * Checks how StatusViewModelFactory.Create turns a task's status, lock holder and transcription
 * status into the grid's status, how UserProvider derives PageSize from the configuration, how
 * InsertInOrder places a row in a completed folder, and where CurrentUserManager takes the user
 * from with OpenID Connect off. Every test builds its own mocks; sessions created with
 * DefaultValue.Mock hand back mocks for members not set up. Expected texts are compared against
 * the module's Resources rather than literals.
 */
using System;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.ViewModel;
using TalraLio.Client.Module.TaskList.Virtualisation;
using TalraLio.NetCommon;
using Xunit;
using Resources = TalraLio.Client.Module.TaskList.Properties.Resources;

namespace TalraLio.TaskList.Tests
{
    /// <summary>
    /// The status column of the task grid and the page size of the user list of the relationships editor.
    /// </summary>
    public class StatusAndUsersTests
    {
        static StatusViewModelFactory Factory() => new StatusViewModelFactory(new Mock<ISession> { DefaultValue = DefaultValue.Mock }.Object);

        [Fact]
        public void A_task_in_progress_held_by_the_transcription_server_shows_as_system_processing()
        {
            // The status alone says in progress; the LockedBy value turns the shown status into
            // SystemProcessing, and the status's own DisplayName is replaced.
            var task = new Task
            {
                Status = new Status { Id = PelriRo.DictationState.InProgress, DisplayName = "In progress" },
                LockedBy = PelriRo.Users.TranscriptionServer,
            };

            var status = Factory().Create(task);

            Assert.Equal(StatusViewModel.SystemProcessing, status.Id);
            Assert.Equal(Resources.SystemProcessing, status.DisplayName);
            Assert.Equal(Resources.TranscriptionServerTooltip, status.ToolTip);
        }

        [Fact]
        public void A_task_in_progress_held_by_a_service_user_shows_as_system_processing_while_the_session_is_active()
        {
            // The session reports Active once it is up; the service users are read from the users service then,
            // asked for by the Org API's name of their type (Service).
            var serviceUser = Guid.NewGuid();
            var session = new Mock<ISession> { DefaultValue = DefaultValue.Mock };
            session.Setup(s => s.SessionInfo.State).Returns(TalraLio.Client.API.Comms.Session.States.State.Active);
            // The matcher joins UserTypes with commas, so the query must name exactly one type,
            // "Service"; any other query falls back to the mock's default and sees none of these
            // users.
            session.Setup(s => s.GetService<TalraLio.Client.API.Services.Interfaces.IUserService>().GetUsersAsync(It.Is<TalraLio.Rest.Client.Org.Queries.PagedUserQueryParameter>(q => string.Join(",", q.UserTypes) == "Service")))
                .ReturnsAsync(new QueryResult<User>(new[] { new User { UserGuid = serviceUser } }, 1));
            // The lock holder is the Guid returned as a service user, which is what makes this
            // task SystemProcessing.
            var task = new Task { Status = new Status { Id = PelriRo.DictationState.InProgress, DisplayName = "In progress" }, LockedBy = serviceUser };

            Assert.Equal(StatusViewModel.SystemProcessing, new StatusViewModelFactory(session.Object).Create(task).Id);
        }

        [Fact]
        public void A_pending_task_shows_its_speech_recognition_status_and_a_task_without_status_none()
        {
            // Pending with a TranscriptionStatus: the shown Id and text are taken from
            // TranscriptionStatus, not from Status.
            var task = new Task
            {
                Status = new Status { Id = PelriRo.DictationState.Pending, DisplayName = "Pending" },
                TranscriptionStatus = new Status { Id = PelriRo.Icons.SRProofReading },
            };

            var status = Factory().Create(task);

            Assert.Equal(PelriRo.Icons.SRProofReading, status.Id);
            Assert.Equal(Resources.SRProofReading, status.DisplayName);
            // A task with no Status yields null rather than an empty view model.
            Assert.Null(Factory().Create(new Task()));
        }

        /// <summary>
        /// Worked cases: a missing setting and "0" both give the default 50, a small value such as
        /// "3" is raised to 5, and "120" is kept.
        /// </summary>
        [Theory]
        [InlineData(null, 50)]
        [InlineData("0", 50)]
        [InlineData("3", 5)]
        [InlineData("120", 120)]
        public void The_user_list_page_size_comes_from_the_PageSize_setting(string setting, int pageSize)
        {
            var config = new Mock<IConfigEditor>();
            config.Setup(c => c.GetAppSetting(UserProvider.PageSizeAppSettingName)).Returns(setting);

            Assert.Equal(pageSize, new UserProvider(config.Object, new Mock<ISession> { DefaultValue = DefaultValue.Mock }.Object).PageSize);
        }

        [Fact]
        public void A_task_coming_into_the_synced_completed_folder_is_placed_by_when_it_was_completed()
        {
            // Newest completion first (10:00, then 9:00): one completed at 9:30 goes between them, though it was created last.
            ITaskViewModel Row(int completedMinute, int createdHour) => Mock.Of<ITaskViewModel>(t => t.Completed == new DateTime(2026, 1, 1, 9, 0, 0).AddMinutes(completedMinute) && t.Created == new DateTime(2026, 1, 1, createdHour, 0, 0));
            // Row(60, 1) is completed at 10:00 and created at 01:00; Row(0, 2) is completed at
            // 9:00 and created at 02:00.
            var rows = new System.Collections.ObjectModel.ObservableCollection<ITaskViewModel> { Row(60, 1), Row(0, 2) };
            var arriving = Row(30, 3);

            // CompletedItems here, while TaskListFilterTests uses CompletedFolder; both folder
            // types are expected to sort by completion.
            rows.InsertInOrder(arriving, TalraLioFolderType.CompletedItems);

            Assert.Same(arriving, rows[1]);
        }

        [Fact]
        public void With_OpenID_Connect_switched_off_in_the_app_settings_the_current_user_comes_from_the_user_service()
        {
            var config = new Mock<IConfigEditor>();
            // Every boolean setting not set up returns the fallback passed with it, so only
            // UseOpenIdConnect is forced off.
            config.Setup(c => c.GetAppSetting(It.IsAny<string>(), It.IsAny<bool>())).Returns((string name, bool missing) => missing);
            config.Setup(c => c.GetAppSetting("UseOpenIdConnect", true)).Returns(false);
            var me = new User { UserGuid = Guid.NewGuid(), DisplayName = "From the user service" };
            var users = new Mock<TalraLio.Client.API.Services.Interfaces.IUserService>();
            // The argument false is matched exactly; a call with true would get the mock's default
            // instead of this user.
            users.Setup(u => u.GetCurrentUserAsync(false)).ReturnsAsync(me);
            var session = new Mock<ISession> { DefaultValue = DefaultValue.Mock };
            session.Setup(s => s.GetService<TalraLio.Client.API.Services.Interfaces.IUserService>()).Returns(users.Object);
            // An empty UserInfo, so the asserted user can only be the one the user service
            // returns.
            session.Setup(s => s.SessionInfo.UserInfo).Returns(new TalraLio.Client.API.Comms.Session.UserInfo());

            // Same compares instances, so a copy of the user would fail.
            Assert.Same(me, new TalraLio.Client.Common.Infrastructure.Helpers.CurrentUserManager(session.Object, config.Object).CurrentUser);
        }
    }
}
