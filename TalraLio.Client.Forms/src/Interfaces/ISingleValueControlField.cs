/*
 * Settings row for a single-value control: label, default value, mandatory and checked state,
 * error flag, and commands for delete, default text and ghost text.
 */
using System;
using System.Windows.Input;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface ISingleValueControlField
    {
        ICommand DefaultTextCommand { get;  }
        string DefaultValue { get; set; }
        ICommand DeleteCommand { get; }
        ICommand GhostTextCommand { get; }
        Guid Id { get; set; }
        /// <summary>
        /// Nullable, so a third, unset state is possible besides true and false.
        /// </summary>
        Nullable<bool> IsChecked { get; set; }
        bool IsError { get; set; }
        bool IsInstructionValueChecked { get; set; }
        Nullable<bool> IsMandatory { get; set; }
        string LabelText { get; set; }
    }
}
