/*
 * Bindable selectable value for a visibility condition, with a display name and a stored value.
 */
using Microsoft.Practices.Prism.Mvvm;
using System;

namespace TalraLio.Client.Forms.Helpers
{
  public class VisibilityConditionFieldValue: BindableBase
  {
    private bool _selected;
    public VisibilityConditionFieldValue(Action raisePropertyChange = null)
    {
      RaisePropertyChange = raisePropertyChange;
    }

    public string DisplayName { get; set; }
    public string Value { get; set; }

    public bool Selected
    {
      get
      {
        return _selected;
      }
      set
      {
        // Only a real change raises notification, then calls the optional callback given at
        // construction so its owner can react.
        if (value != _selected)
        {
          _selected = value;
          OnPropertyChanged(() => Selected);
          RaisePropertyChange?.Invoke();
        }
      }
    }

    private Action RaisePropertyChange { get; }
  }
}
