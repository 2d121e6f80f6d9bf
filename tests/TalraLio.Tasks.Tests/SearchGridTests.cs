/*
 * Checks two paths of the search page. First, an open request from the page's scripted message
 * handler, wired to SearchGridViewModel.OpenTask the way the view wires it, must end in an
 * OpenTaskEvent for the same task. Second, the REST predicate builder must turn a state! exclusion
 * list into one not-equal clause per state.
 */
using System;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Module.Tasks;
using TalraLio.Module.Tasks.ViewModel;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using Xunit;

namespace TalraLio.Tasks.Tests
{
    // The search page (066 SearchGridView): its host object scriptedMethodBound, joined to the view model as the view joins it.
    public class SearchGridTests
    {
        [Fact]
        public async System.Threading.Tasks.Task The_pages_open_request_opens_the_task()
        {
            var task = new Task
            {
                Id = Guid.NewGuid(),
                Status = new Status { Id = PelriRo.DictationState.Pending },
                Workflow = new Workflow { Id = Guid.NewGuid() },
                WorkflowStep = Guid.NewGuid()
            };
            var session = OpenTaskTests.ActiveSession(task);
            var events = new EventAggregator();
            var opened = new System.Threading.Tasks.TaskCompletionSource<OpenTaskEventArgs>();
            // The true argument keeps the subscriber alive; otherwise the aggregator would hold
            // the lambda only weakly and could drop it. TrySetResult ignores any later
            // publication.
            events.GetEvent<OpenTaskEvent>().Subscribe(e => opened.TrySetResult(e), true);
            var errors = new Mock<IErrorDispatcher>().Object;
            // A real TaskVerificationFactory, built on the OpenTaskTests session, runs the open;
            // with the default scheduler it can run off this thread.
            var viewModel = new SearchGridViewModel(
                new TaskVerificationFactory(session, events, errors, new ITaskValidator[0], OpenTaskTests.Downloads().Object, new Mock<ITaskWindowStateService>().Object),
                new Mock<INotificationDispatcher>().Object, new Mock<IUrlProvider>().Object, session, errors,
                System.Threading.Tasks.TaskScheduler.Default, new Mock<IEnvironmentSettings>().Object);
            var handler = new ScriptedMessageHandler();
            handler.OpenTaskRequested += e =>
            {
                viewModel.OpenTask(e);
                return System.Threading.Tasks.Task.CompletedTask;
            };

            // The id and status travel as strings, as the page sends them.
            await handler.OpenTask(task.Id.ToString(), task.Status.Id.ToString());

            // Waits up to ten seconds, since the event may be published from another thread.
            Assert.True(opened.Task.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(task.Id, opened.Task.Result.Task.Id);
        }

        [Fact]
        public void The_pages_excluded_states_are_each_left_out_of_the_task_search()
        {
            var query = new System.Collections.Specialized.NameValueCollection
            {
                ["state!"] = PelriRo.DictationState.Deleted + "," + PelriRo.DictationState.Draft
            };

            var filter = new TalraLio.Module.Tasks.Search.Rest.TasksSearchPredicateBuilder().Build(query).Filter;

            // Two states joined by a comma give two clauses joined by and; \w+ checks the shape
            // without fixing how each state is written.
            Assert.Matches("^state ne '\\w+' and state ne '\\w+'$", filter);
        }
    }
}
