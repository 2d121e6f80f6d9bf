/*
 * Checks the task action helpers against a session built from Fakes. The session's GetService
 * hands out a rights fake or a task-service fake, picked by the generic type argument. The rights
 * fake grants every right and records which one was asked for, so tests can check the right a
 * helper asks about. The task-service fake records its calls, so the order of service calls can be
 * checked. xUnit makes a new instance for each test, so every test starts with empty call lists.
 */
using System;
using System.Linq;
using Castle.DynamicProxy;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Core;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.NetCommon;
using Xunit;

namespace TalraLio.UIInfrastructure.Tests
{
    /// <summary>
    /// 029 action helpers (task list toolbar and context actions): rights, task and folder rules,
    /// and the factory that hands them out.
    /// </summary>
    public class ActionHelperTests
    {
        /// <summary>
        /// Static, so every test shares it. The session reports it as UserId and MyTask uses it as
        /// CreatedBy, which makes MyTask tasks count as the user's own.
        /// </summary>
        private static readonly Guid Me = Guid.NewGuid();

        /// <summary>
        /// Kept apart from _tasks so that a check on task-service call order is not mixed with
        /// UserHasRight calls.
        /// </summary>
        private readonly Fake _rights = new Fake();
        private readonly Fake _tasks = new Fake();
        private readonly ISession _session;
        /// <summary>
        /// Holds only the last right passed to UserHasRight, because each call overwrites it.
        /// </summary>
        private Guid _askedRight;

        public ActionHelperTests()
        {
            // Every right is granted, so a test can only tell helpers apart by the right they ask
            // for, never by a refusal.
            _rights.On("UserHasRight", i => { _askedRight = (Guid)i.Arguments[0]; return true; });
            var rights = _rights.As<IUserRightService>();
            var tasks = _tasks.As<ITaskService>();
            // Fake matches generic methods by name alone, so the GetService handler reads
            // GenericArguments[0]. Any service type other than the two checked gets null.
            _session = new Fake()
                .On("get_UserId", _ => Me)
                .On("GetService", i => i.GenericArguments[0] == typeof(IUserRightService) ? (object)rights
                                     : i.GenericArguments[0] == typeof(ITaskService) ? tasks : null)
                .As<ISession>();
        }

        /// <summary>
        /// Each call gives a new Id and an unlocked task created by Me. A null status falls back to
        /// PelriRo.DictationState.Pending.
        /// </summary>
        private static Task MyTask(Guid? lockedBy = null, Guid? status = null)
        {
            return new Task { Id = Guid.NewGuid(), CreatedBy = Me, LockedBy = lockedBy, Status = new Status { Id = status ?? PelriRo.DictationState.Pending } };
        }

        [Fact]
        public void Delete_IsOfferedOnlyInRecycleBin_ForUnlockedOwnTasks_AndCommitsTheDelete()
        {
            // Apart from the session, the factory gets only nulls and an empty validator array.
            // The delete checks below rely on the session and its two services alone.
            var helper = new TaskVerificationFactory(_session, null, null, new ITaskValidator[0], null, null).VerificationHelper<IDeleteHelper>();

            Assert.True(helper.HasActionRight());
            // Proves that HasActionRight asked about FileDelete and not some other right.
            Assert.Equal(PelriRo.UserRights.FileDelete, _askedRight);
            Assert.True(helper.VerifyFolderAndTask(TalraLioFolderType.RecycleBin, MyTask()));
            Assert.False(helper.VerifyFolderAndTask(TalraLioFolderType.General, MyTask()));
            // A lock held by some other user (a random Guid) rules the task out, even in the
            // recycle bin.
            Assert.False(helper.VerifyFolderAndTask(TalraLioFolderType.RecycleBin, MyTask(lockedBy: Guid.NewGuid())));
            // A task both created and authored by other users fails the task check.
            Assert.False(helper.VerifyTask(new Task { CreatedBy = Guid.NewGuid(), Author = Guid.NewGuid() }));

            // The test expects a null result when the delete goes through.
            Assert.Null(helper.Action(MyTask()));
            // The filter drops any other task-service calls, leaving only the order: Delete first,
            // then Commit.
            Assert.Equal(new[] { "Delete", "Commit" }, _tasks.Calls.Where(c => c == "Delete" || c == "Commit"));
        }

        [Fact]
        public void VerificationFactory_KeepsOneHelperPerKind()
        {
            var factory = new TaskVerificationFactory(_session, null, null, new ITaskValidator[0], null, null);

            // Assert.Same needs the identical instance, so a second request must return the cached
            // helper and not build a new one.
            Assert.Same(factory.VerificationHelper<IUnlockHelper>(), factory.VerificationHelper<IUnlockHelper>());
            Assert.IsType<RecallHelper>(factory.VerificationHelper<IRecallHelper>());
            Assert.IsType<CancelHelper>(factory.VerificationHelper<ICancelHelper>());
        }

        [Fact]
        public void Unlock_NeedsALockedTaskNotAwaitingSplit_OutsidePersonalSplitAndArchived()
        {
            // Built straight from the session, with no factory involved.
            var helper = new UnlockHelper(_session);

            Assert.True(helper.VerifyTask(MyTask(lockedBy: Guid.NewGuid())));
            Assert.False(helper.VerifyTask(MyTask()));
            // A lock alone is not enough. A locked task in AwaitingSplit is refused.
            Assert.False(helper.VerifyTask(MyTask(lockedBy: Guid.NewGuid(), status: PelriRo.DictationState.AwaitingSplit)));
            Assert.True(helper.VerifyFolder(TalraLioFolderType.General));
            Assert.False(helper.VerifyFolder(TalraLioFolderType.Personal));
            Assert.False(helper.VerifyFolder(TalraLioFolderType.Archived));
        }

        [Fact]
        public void SplitNow_MadeWhileTheSessionIsActive_CountsAsConnected()
        {
            // The session reports Active once it is up; the factory makes the helper after logon.
            var info = new Fake().On("get_State", _ => State.Active).As<ISessionInfo>();
            // GetService returns null for every service type in this test. Only SessionInfo.State
            // matters here.
            var session = new Fake().On("get_SessionInfo", _ => info).On("GetService", _ => null).As<ISession>();
            // The other dependencies are bare Fakes. Their value-type members return defaults and
            // their reference-type members return null.
            var helper = new SplitNowTaskHelper(session, new Fake().As<ITaskWindowStateService>(), new Fake().As<IEventAggregator>(),
                new Fake().As<IErrorDispatcher>(), new ITaskValidator[0], new Fake().As<IDownloadManager>());

            // Connected, the split goes on to the work-type check rather than failing as offline.
            Assert.Equal(ErrorCode.TaskNoWorkType, helper.Action(MyTask()));
        }

        [Fact]
        public void Recall_TakesExactlyOneTask()
        {
            IRecallHelper helper = new RecallHelper(_session);

            // Two tasks make Action throw ArgumentException.
            Assert.Throws<ArgumentException>(() => helper.Action(new[] { MyTask(), MyTask() }));
            Assert.True(helper.VerifyFolder(TalraLioFolderType.GeneralSplit));
            Assert.False(helper.VerifyFolder(TalraLioFolderType.RecycleBin));
        }
    }
}
