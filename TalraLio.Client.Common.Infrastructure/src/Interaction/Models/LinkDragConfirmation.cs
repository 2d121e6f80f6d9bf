/*
 * Detailed confirmation for a link drag whose OK and Cancel commands are each created on first
 * access and then reused. OK sets Confirmed to true and then invokes CloseCallback. Cancel only
 * invokes CloseCallback, so Confirmed keeps its prior value.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
  public class LinkDragConfirmation : DetailedConfirmation
  {
    private DelegateCommand _okCommand;
    private DelegateCommand _cancelCommand;
    public bool IsShowDetailEnabled { get; set; }
    public string Detail { get; set; }

    public Action CloseCallback { get; set; }

    public ICommand OkCommand
    {
      get
      {
        if (_okCommand == null)
        {
          _okCommand = new DelegateCommand(ExecuteOk);
        }

        return _okCommand;
      }
    }

    public ICommand CancelCommand
    {
      get
      {
        if (_cancelCommand == null)
        {
          _cancelCommand = new DelegateCommand(ExecuteCancel);
        }

        return _cancelCommand;
      }
    }

    private void ExecuteOk()
    {
      Confirmed = true;
      // CloseCallback must be assigned before either command runs; LinkConfirmationWindow assigns
      // its own Close when it loads.
      CloseCallback();
    }

    private void ExecuteCancel()
    {
      CloseCallback();
    }
  }
}
