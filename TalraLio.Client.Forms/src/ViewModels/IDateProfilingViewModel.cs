/*
 * Date profiling field with a text value, a selected date and a read-only flag for masking the
 * text input.
 */
using System;

namespace TalraLio.Client.Forms.ViewModels
{
    public interface IDateProfilingViewModel
    {
        bool UseDateTimeMaskForTextField { get; }
        string CurrentValue { get; set; }
        DateTime SelectedDateTime { get; set; }
    }
}
