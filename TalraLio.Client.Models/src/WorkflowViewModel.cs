/*
 * Wraps an API workflow for display. Its identity and text properties are passed straight through,
 * and its steps are exposed as step view-models. The initial step view-model is built on first
 * access and kept. GetStepOrInitial builds a new step view-model on every call and falls back to
 * that cached initial step. The image is loaded once into a static field and shared by all
 * instances.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Media.Imaging;

using TalraLio.Client.API.Model;

using Microsoft.Practices.Prism.Mvvm;

using NetCommon = TalraLio.NetCommon;

namespace TalraLio.Client.Models
{
    public class WorkflowViewModel : BindableBase, IWorkflowViewModel
    {
        /// <summary>
        /// The path of the workflow image to return.
        /// </summary>
        private const string WorkflowImagePath = "pack://application:,,,/TalraLio.Client.Models;component/Resources/Workflow-Select-Slim-42x42.png";

        /// <summary>
        /// The cached workflow image.
        /// </summary>
        private static BitmapImage _workflowImage;

        #region Members

        private readonly Workflow _workflow;
        #endregion Members

        #region Constructor

        private IWorkflowStepViewModel _initialStep;

        public WorkflowViewModel(Workflow workflow)
        {
            if (workflow == null)
            {
                // Rejecting null here lets every member dereference _workflow without its own
                // check.
                throw new ArgumentNullException("workflow");
            }
            _workflow = workflow;
        }

        #endregion Constructor

        #region Public Properties

        public Workflow Workflow => _workflow;

        /// <summary>
        /// Single throws InvalidOperationException unless exactly one step is marked initial. The
        /// result is cached only once that succeeds.
        /// </summary>
        public IWorkflowStepViewModel InitialStep => _initialStep ?? (_initialStep = new WorkflowStepViewModel(_workflow.WorkflowSteps.Single(x => x.IsInitial)));

        #endregion Public Properties

        #region Methods

        public IWorkflowStepViewModel GetStepOrInitial(Guid stepId)
        {
            // An unknown id, including Guid.Empty when no step has it, yields null, and the
            // initial step is returned instead.
            WorkflowStep step = _workflow.WorkflowSteps.FirstOrDefault(x => x.StepId == stepId);
            // A matching step is wrapped anew on each call, so two calls with the same id return
            // different instances.
            return step != null ? new WorkflowStepViewModel(step) : InitialStep;
        }

        #endregion Methods

        #region Public Properties

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <remarks>
        /// This has been excluded from spec flow tests because the policy loads an image
        /// from WPF application resources only defined when running from the UI.
        /// </remarks>
        [ExcludeFromCodeCoverage]
        public BitmapImage Image => _workflowImage ?? (_workflowImage = new BitmapImage(new Uri(WorkflowImagePath)));

        public Guid Id => _workflow.Id;

        public Guid IconId => _workflow.IconId;

        public string Name => _workflow.Name;

        public string Description => _workflow.Description;

        public string Caption => _workflow.Caption;

        public int SortOrder => _workflow.SortOrder;

        /// <summary>
        /// False only for the custom-destination workflow id; every other workflow can be selected.
        /// </summary>
        public bool IsSelectable => Id != NetCommon.PelriRo.Workflows.CustomDestination;

        #endregion Public Properties

    }
}
