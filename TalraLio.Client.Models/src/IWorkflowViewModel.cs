/*
 * Contracts for workflow view models. A workflow exposes its Workflow record, display data,
 * selectability and an initial step, and it can look up a step by id. Each step lists its
 * available states, and each state carries an order, a status and an image.
 */
using TalraLio.Client.API.Model;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace TalraLio.Client.Models
{
    /// <summary>
    /// Marked as flags so options combine bitwise; DeliveryStep is the only non-zero option.
    /// </summary>
    [Flags]
    public enum WorkflowStepOptions
    {
        None = 0,
        DeliveryStep = 1
    }

    public interface IWorkflowStepViewModel
    {
        Guid Id { get; }
        bool DeliveryStep { get; }
        ObservableCollection<IWorkflowStateViewModel> AvailableStates { get; set; }
    }

    public interface IWorkflowStateViewModel
    {
        Guid Id { get; }
        string Name { get; }
        string Caption { get; }
        int Order { get; }
        Status Status { get; }
        BitmapImage Image { get; }
    }

    public interface IWorkflowViewModel
    {
        Workflow Workflow { get; }
        IWorkflowStepViewModel InitialStep { get; }
        IWorkflowStepViewModel GetStepOrInitial(Guid stepId);
        BitmapImage Image { get; }
        Guid Id { get; }
        Guid IconId { get; }
        string Name { get; }
        string Description { get; }
        string Caption { get; }
        int SortOrder { get; }
        bool IsSelectable { get; }
    }
}
