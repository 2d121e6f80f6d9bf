/*
 * Adapts a WorkflowState for binding by exposing its id, display name and sort order. It builds a
 * matching Status once and loads the state's icon lazily.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media.Imaging;
using TalraLio.Client.API.Model;
using TalraLio.Client.Models.Helpers;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Models
{
    public class WorkflowStateViewModel : BindableBase, IWorkflowStateViewModel
    {
        private readonly WorkflowState _state;
        private readonly Status _status;
        private BitmapImage _image;

        public WorkflowStateViewModel(WorkflowState state)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }
            _state = state;
            // Built once per view model, so every read of Status returns the same instance.
            // TaskViewModel assigns that instance to the task.
            _status = new Status { Id = _state.StateId, DisplayName = state.DisplayName };
        }

        public Guid Id
        {
            get { return _state.StateId; }
        }

        public string Name
        {
            get { return _state.DisplayName; }
        }

        public string Caption
        {
            get { return _state.DisplayName; }
        }

        public int Order
        {
            get { return _state.SortOrder; }
        }

        public Status Status
        {
            get { return _status; }
        }

        [ExcludeFromCodeCoverage]
        public BitmapImage Image {
            // The icon is fetched on first access and cached. If the provider returns null, the
            // fetch is retried on the next read.
            get { return _image ?? (_image = StatusIconProvider.GetStatusIcon(_state.StateId)); }
        }
    }
}
