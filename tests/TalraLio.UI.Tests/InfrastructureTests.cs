/*
 * Exercises parts of the client infrastructure that run without WPF, using real objects wherever
 * possible. NotificationDispatchTests follow a notification or interaction request from the call
 * that raises it to the callback the view would run. TaskValidationTests trace which
 * ClientException code each bad workflow, step or file setup produces. HelperRuleTests pin down
 * the add-in profiling source, blocked continuations, file dialog filters and clipboard HTML
 * extraction. ViewRegistrationTests check that RegisterView gives a view its view model however
 * the view is resolved.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Factories.Dialogs;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Factories;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Core;
using Unity;
using Unity.Lifetime;
using Xunit;
using Workflow = TalraLio.Client.API.Model.Workflow;
using WorkflowStep = TalraLio.Client.API.Model.WorkflowStep;
using Task = TalraLio.Client.API.Model.Task;
using FileExtensionHelper = Talralio.Client.Common.Infrastructure.Interfaces.IFileExtensionHelper;

namespace TalraLio.UI.Tests
{
    // Logic of TalraLio.Client.Common.Infrastructure that runs without WPF (Mono loads no
    // PresentationFramework): notifications dispatch, task validation, add-in source, dialogs' filters.
    public class NotificationDispatchTests
    {
        [Fact]
        public void Warning_is_published_to_the_shell_as_a_detailed_notification_with_its_callback()
        {
            var aggregator = new EventAggregator();
            INotification received = null;
            // PublisherThread runs the handler inside Publish, so received is set before the
            // dispatcher call returns; true keeps the lambda strongly referenced.
            aggregator.GetEvent<NotificationEvent>().Subscribe(n => received = n, ThreadOption.PublisherThread, true);
            INotification answered = null;

            new NotificationDispatcher(aggregator).SendWarningNotification("Hub", "Copy failed", "A task is locked.", n => answered = n);

            var detailed = Assert.IsType<DetailedNotification>(received);
            Assert.Equal(MessageType.Warning, detailed.MessageType);
            Assert.Equal("Copy failed", detailed.Caption);
            Assert.Equal("A task is locked.", detailed.Content);
            // Calling the callback by hand shows that it is the one passed to
            // SendWarningNotification.
            detailed.Callback(detailed);
            Assert.Same(detailed, answered);
        }

        [Fact]
        public void Interaction_request_runs_the_callback_when_the_view_finishes()
        {
            var request = new InteractionRequest<IConfirmation>();
            InteractionRequestedEventArgs raised = null;
            request.Raised += (s, e) => raised = e;
            bool? confirmed = null;
            var confirmation = new Confirmation { Title = "Close", Confirmed = true };

            new InteractionRequestService().RaiseConfirmationInteraction(request, confirmation, c => confirmed = c.Confirmed);

            Assert.Same(confirmation, raised.Context);
            // Raising the request only hands the confirmation to the view; the callback waits
            // until the view calls back.
            Assert.Null(confirmed);
            raised.Callback();
            Assert.True(confirmed);
        }

        [Fact]
        public void Interaction_request_of_another_type_is_refused()
        {
            var request = new InteractionRequest<IUserInputNotification>();

            // A request typed for IUserInputNotification cannot carry a Confirmation, so the
            // service throws ArgumentException instead of raising it.
            Assert.Throws<ArgumentException>(() =>
                new InteractionRequestService().RaiseConfirmationInteraction(request, new Confirmation()));
        }

        [Fact]
        public void Yes_no_cancel_answer_reaches_the_notifications_own_callback()
        {
            var service = new NotificationService();
            InteractionRequestedEventArgs raised = null;
            service.ConfirmationYesNoRequest.Raised += (s, e) => raised = e;
            IYesNoCancelNotification answered = null;
            var question = new YesNoCancelNotification { Callback = n => answered = n };

            service.RaiseYesNoCancel(question);
            // The answer is set on the question after raising, as the view would set it, before
            // the view's callback runs.
            question.Result = System.Windows.Forms.DialogResult.Yes;
            // The request's callback forwards to the notification's own Callback, passing the
            // question itself.
            raised.Callback();

            Assert.Same(question, answered);
        }

        [Fact]
        public void A_refused_password_marks_the_prompt_as_failed_so_cancel_can_report_it()
        {
            var prompt = new PasswordInputNotification { InputValue = "wrong", ValidationCallback = p => false };

            // The validation callback refuses any input, so OK records a validation error on the
            // prompt.
            prompt.OkCommand.Execute(null);

            Assert.True(prompt.ValidationError);
        }
    }

    public class TaskValidationTests
    {
        /// <summary>
        /// One shared step id lets each workflow's step and a task's WorkflowStep match whenever a
        /// test wants them to.
        /// </summary>
        private static readonly Guid Step = Guid.NewGuid();

        private static Workflow Workflow(int sortOrder, bool initial = true) => new Workflow
        {
            Id = Guid.NewGuid(),
            SortOrder = sortOrder,
            WorkflowSteps = new List<WorkflowStep> { new WorkflowStep { StepId = Step, IsInitial = initial } }
        };

        /// <summary>
        /// Returns the code of the ClientException that the action must throw; any other outcome
        /// fails inside Assert.Throws.
        /// </summary>
        private static ErrorCode CodeOf(Action action) => Assert.Throws<ClientException>(action).ErrorCode;

        [Fact]
        public void Workflows_need_one_default_with_an_initial_step()
        {
            var validation = new TaskValidation();

            // Sort orders 1 and 2 pass even though the second workflow has no initial step. Two
            // workflows both at sort order 1 give NoWorkflowDefinitions, and a single workflow
            // whose only step is not initial gives NoWorkflowDefinitionsAvailable.
            validation.ValidateWorkflows(new List<Workflow> { Workflow(1), Workflow(2, initial: false) });
            Assert.Equal(ErrorCode.NoWorkflowDefinitions, CodeOf(() => validation.ValidateWorkflows(new List<Workflow> { Workflow(1), Workflow(1) })));
            Assert.Equal(ErrorCode.NoWorkflowDefinitionsAvailable, CodeOf(() => validation.ValidateWorkflows(new List<Workflow> { Workflow(1, initial: false) })));
        }

        [Fact]
        public void Task_workflow_must_be_available_and_hold_the_task_step()
        {
            var validation = new TaskValidation();
            var workflow = Workflow(1);
            var task = new Task { Workflow = workflow, WorkflowStep = Guid.NewGuid() };

            // The task's step is a fresh id that the workflow's steps do not hold.
            Assert.Equal(ErrorCode.NoWorkflowStepDefinitions, CodeOf(() => validation.ValidateWorkflows(task, new List<Workflow> { workflow })));
            // Here the step matches, but the task's workflow is another object with its own Id,
            // which is absent from the available list.
            Assert.Equal(ErrorCode.WorkflowUnavailable, CodeOf(() => validation.ValidateWorkflows(new Task { Workflow = Workflow(1), WorkflowStep = Step }, new List<Workflow> { workflow })));
        }

        [Fact]
        public void Only_a_draft_may_have_no_dictation_file()
        {
            var validation = new TaskValidation();

            // An empty file list passes for a draft; the same list on a dictation task gives
            // IndexRequired.
            validation.ValidateFile(new Task { TaskType = TaskTypes.Draft, Files = new List<TaskFile>() });
            Assert.Equal(ErrorCode.IndexRequired, CodeOf(() => validation.ValidateFile(new Task { TaskType = TaskTypes.Dictation, Files = new List<TaskFile>() })));
        }
    }

    public class HelperRuleTests
    {
        [Fact]
        public void Profiling_source_is_fixed_by_the_first_add_in()
        {
            var manager = new AddInSourceManager();
            var first = Guid.NewGuid();

            manager.SetProfilingSourceId(first);
            // Setting the same id again is accepted.
            manager.SetProfilingSourceId(first);

            Assert.Equal(ErrorCode.ProfilingApiError, Assert.Throws<ClientException>(() => manager.SetProfilingSourceId(Guid.NewGuid())).ErrorCode);
            // The refused id leaves the first one in place.
            Assert.Equal(first, manager.ProfilingSourceId);
        }

        [Fact]
        public void Blocked_continuation_drops_the_call_until_unblocked()
        {
            var runs = 0;
            var continuation = new ContinuationFactory().Create(() => runs++, startBlocked: true);

            // The call made while blocked is dropped, not queued. Unblocking runs the action once,
            // so runs reaches 1, not 2.
            continuation.TryInvoke();
            Assert.Equal(0, runs);
            continuation.UnblockAndInvoke();
            Assert.Equal(1, runs);
        }

        [Fact]
        public void Dialog_filter_lists_each_allowed_type_with_its_description()
        {
            var factory = new FilterFactory(new Descriptions());

            // docx gets the description Word Document and pdf the upper-cased PDF. Each entry is
            // written as description (*.ext)|*.ext, and the entries are joined with |. An empty
            // list of extensions gives an empty string.
            Assert.Equal("Word Document (*.docx)|*.docx|PDF (*.pdf)|*.pdf", factory.Filter(new[] { "docx", "pdf" }));
            Assert.Equal(string.Empty, factory.Filter(new string[0]));
        }

        [Fact]
        public void Dropped_html_fragment_is_cut_out_by_the_clipboard_header_offsets()
        {
            const string body = "<html><body><!--StartFragment--><a href=\"https://example.test/d\">Dé</a><!--EndFragment--></body></html>";
            // The offsets are fixed at ten digits, so the header is as long with zeros as with the
            // real values, and headerLength measured once holds for the final data.
            const string headerFormat = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
            var headerLength = string.Format(headerFormat, 0, 0, 0, 0).Length;
            var utf8 = System.Text.Encoding.UTF8;
            // The offsets count UTF-8 bytes, not characters. The é inside the fragment takes two
            // bytes, so the extractor must cut by bytes to end exactly at the closing tag.
            var fragmentStart = headerLength + utf8.GetByteCount(body.Substring(0, body.IndexOf("<a ")));
            var fragmentEnd = headerLength + utf8.GetByteCount(body.Substring(0, body.IndexOf("<!--EndFragment")));
            var data = string.Format(headerFormat, headerLength, headerLength + utf8.GetByteCount(body), fragmentStart, fragmentEnd) + body;

            Assert.Equal("<a href=\"https://example.test/d\">Dé</a>", HtmlClipboardExtractor.ExtractHtmlFragmentFromClipboardData(data));
            // Data with no header falls back to the StartFragment and EndFragment comments.
            Assert.Equal("<b>x</b>", HtmlClipboardExtractor.ExtractHtmlFragmentFromClipboardData("<p><!--StartFragment--><b>x</b><!--EndFragment--></p>"));
        }

        private sealed class Descriptions : FileExtensionHelper
        {
            public string GetExtensionDescription(string extension) => extension == "docx" ? "Word Document" : extension.ToUpperInvariant();
        }

        private sealed class FilterFactory : FileDialogFactoryBase
        {
            public FilterFactory(FileExtensionHelper helper) : base(helper)
            {
            }

            /// <summary>
            /// Exposes the base class's BuildFilterString to the test.
            /// </summary>
            public string Filter(ICollection<string> extensions) => BuildFilterString(extensions);
        }
    }

    public class ViewRegistrationTests
    {
        /// <summary>Regions resolve a view by its own type: RegisterView gives it the view model there too.</summary>
        [Fact]
        public void Registered_view_resolved_by_its_own_type_gets_its_view_model()
        {
            var container = new UnityContainer();
            // The view model is a container singleton, while the view is transient.
            container.RegisterType<ViewModel>(new ContainerControlledLifetimeManager());
            // RegisterView maps the view under object as well as under its own type, and both
            // resolutions below must set DataContext.
            container.RegisterView<object, View, ViewModel>(new TransientLifetimeManager(), new InjectionMemberFactory());

            Assert.IsType<ViewModel>(container.Resolve<View>().DataContext);
            Assert.IsType<ViewModel>(((View)container.Resolve<object>()).DataContext);
        }

        private sealed class ViewModel
        {
        }

        private sealed class View
        {
            /// <summary>
            /// The only member the view needs; the test checks that resolution fills it with the
            /// view model.
            /// </summary>
            public object DataContext { get; set; }
        }
    }
}
