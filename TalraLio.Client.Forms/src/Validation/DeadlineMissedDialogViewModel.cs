/*
 * View model for the missed-deadline dialog: it compares the completion time with the deadline,
 * lets the user override the delivery date through a date picker, and requires a reason, plus a
 * comment when the reason asks for one, before accepting. Picker selections flow into
 * OverrideValue, and OverrideValue together with OverrideDeliveryDate drive IsDelivered and
 * Difference. Submit hands this object to Callback and then calls RequestClose, so whoever shows
 * the dialog should set both; RequestClose is called without a null check.
 */
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Model;
using TalraLio.Client.Models.Deadline;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;

namespace TalraLio.Client.Forms.Validation
{
  public class DeadlineMissedDialogViewModel : BindableBase, IDeadlineMissedDialogViewModel, IMissedDeadlineInformation
  {
    private readonly IDatePickerViewModel _datePickerViewModel;
    private string _comment;
    private ICollectionView _reasons;
    private IDeadlineReasonViewModel _selectedReason;
    private ICommand _submit;
    private ICommand _cancel;
    private bool _isShowingCalendar;
    private DateTime? _overrideValue;
    private bool _overrideDeliveryDate;
    private bool _validationRequested = false;

    private readonly CultureInfo _currentCulture = CultureInfo.CurrentCulture;

    public DeadlineMissedDialogViewModel(IDatePickerViewModel datePickerViewModel)
    {
      _datePickerViewModel = datePickerViewModel;
      // Clearing is disabled on the picker; its selections are pushed into OverrideValue and
      // closing it hides the calendar.
      _datePickerViewModel.CanClear = false;
      _datePickerViewModel.SelectedDateUpdated += SelectedDateUpdated;
      _datePickerViewModel.CalendarClosed += OnDatePickerClosed;
    }

    private void OnDatePickerClosed()
    {
      IsShowingCalendar = false;
    }

    private void SelectedDateUpdated(DateTime? dateTime)
    {
      this.OverrideValue = dateTime;
     
    }

    public IDatePickerViewModel DatePicker
    {
      get
      {
        return _datePickerViewModel;
      }
    }

    public CultureInfo CurrentCulture
    {
      get { return _currentCulture; }
    }

    public DateTime? OverrideValue {
      get { return _overrideValue; }
      set {
        //need to set these to 0 so there is no ambiguity when calculating the diff
        this._overrideValue = value == null ? (DateTime?)null : value.GetValueOrDefault().TrimSeconds();
        // Difference and IsDelivered are derived from this value, so they are re-announced too.
        OnPropertyChanged(() => OverrideValue);
        OnPropertyChanged(() => Difference);
        OnPropertyChanged(() => IsDelivered);
      }
    }

    public bool CanOverrideDeliveryDate { get; set; }
    public bool OverrideDeliveryDate {
      get
      {
        return _overrideDeliveryDate;
      }
      set
      {
        _overrideDeliveryDate = value;
        // Turning the override on with no date yet seeds it with Completed, trimmed to the minute
        // by the OverrideValue setter; turning it off keeps the stored date until OnSubmit clears
        // it.
        if (value)
        {
          if (!OverrideValue.HasValue)
          {
            OverrideValue = Completed;
          }
        }
        OnPropertyChanged(() => OverrideDeliveryDate);
        OnPropertyChanged(() => Difference);
        OnPropertyChanged(() => IsDelivered);
      }
    }

    public bool IsShowingCalendar
    {
      get
      {
        return _isShowingCalendar;
      }
      set
      {
        _isShowingCalendar = value;
        // Opening the calendar starts the picker on the current override, or on Completed when
        // none is set.
        if (value)
        {
          if (this.OverrideValue.HasValue)
          {
            _datePickerViewModel.SelectedDateTime = OverrideValue.Value;
          }
          else
          {
            _datePickerViewModel.SelectedDateTime = Completed;
          }
        }
        OnPropertyChanged(() => IsShowingCalendar);
      }
    }

    public DateTime Deadline { get; set; }
    public DateTime Completed { get; set; }
    public bool IsDelivered
    {
      get
      {
        // With an active override, delivery exactly at the deadline minute counts as met;
        // otherwise completion must be strictly before the trimmed deadline.
        if (this.OverrideValue.HasValue && this.OverrideDeliveryDate)
        {
          return Deadline.TrimSeconds() >= this.OverrideValue.Value;
        }

        return Deadline.TrimSeconds() > Completed.TrimSeconds();                
      }
    }
    /// <summary>
    /// Example: Deadline 10:00 on day one and Completed 11:30 on day two with no override give a
    /// span of 1 day 1 hour 30 minutes and the text "+1d 1h 30m"; an early completion gets " - "
    /// followed by the absolute parts.
    /// </summary>
    public string Difference
    {
      get
      {
        //get the date difference
        TimeSpan? difference = OverrideValue.HasValue && this.OverrideDeliveryDate ? (OverrideValue.Value.Subtract(Deadline.TrimSeconds())) : Completed.TrimSeconds().Subtract(Deadline.TrimSeconds());

        //generate the sign
        return string.Format(((this.OverrideValue.HasValue && this.OverrideDeliveryDate ? OverrideValue : Completed) > Deadline ? "+" : " - ") +
        //generate the data time difference string
        string.Format("{0}d {1}h {2}m", Math.Abs(difference.Value.Days), Math.Abs(difference.Value.Hours), Math.Abs(difference.Value.Minutes)));
      }
    }

    public string Comment
    {
      get
      {
        return _comment;
      }
      set
      {
        _comment = value;
        OnPropertyChanged(() => Comment);
      }
    }

    public ICollectionView Reasons
    {
      get { return _reasons; }
      set
      {
        this._reasons = value; 
        OnPropertyChanged(() => Reasons);
      }
    }

    public IDeadlineReasonViewModel SelectedReason
    {
      get { return _selectedReason; }
      set
      {
        this._selectedReason = value;
        OnPropertyChanged(() => SelectedReason);
      }
    }

    public ICommand Submit
    {
      get
      {
        return this._submit ?? (this._submit = new DelegateCommand(OnSubmit));
      }
    }

    private void OnSubmit()
    {
      // Without an active override the stored date is cleared, so IsDelivered and the callback see
      // only the real completion time.
      if (!this.OverrideDeliveryDate) OverrideValue = null;

      // A met deadline clears reason and comment; otherwise a reason is required, and a comment as
      // well when that reason requires one.
      if (this.IsDelivered)
      { 
        this.SelectedReason = null;
        this.Comment = null;
        Callback?.Invoke(this);//No need to worry about comment if the deadline is met
        RequestClose(new RequestCloseEventArgs(true));
      }
      else if (SelectedReason != null && (!SelectedReason.RequiresComment || (SelectedReason.RequiresComment && !string.IsNullOrEmpty(Comment))))
      {
        Callback?.Invoke(this);
        RequestClose(new RequestCloseEventArgs(true));
      }
      else
      {
        // Setting ValidationRequested and re-announcing SelectedReason and Comment lets bindings
        // on those fields re-read them now that validation is requested; the dialog stays open.
        ValidationRequested = true;
        OnPropertyChanged(() => SelectedReason);
        OnPropertyChanged(() => Comment);
      }
    }

    public bool ValidationRequested
    {
      get
      {
        return _validationRequested;
      }
      set
      {
        _validationRequested = value;
        OnPropertyChanged(() => ValidationRequested);
      }
    }

    public ICommand Cancel
    {
      get
      {
        // Cancel closes with a false result and never calls Callback.
        return _cancel ?? (_cancel = new DelegateCommand(() => RequestClose(new RequestCloseEventArgs(false))));
      }
    }

    public Action<IMissedDeadlineInformation> Callback { get; set; }

    public Action<RequestCloseEventArgs> RequestClose { get; set; }
  }

}
