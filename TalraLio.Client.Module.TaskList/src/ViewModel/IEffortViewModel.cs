/*
 * A sortable, settable integer effort with its own string form.
 */
using System;
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IEffortViewModel : IComparable<IEffortViewModel>
    {
        int Effort { get; set; }

        string ToString();
    }
}
