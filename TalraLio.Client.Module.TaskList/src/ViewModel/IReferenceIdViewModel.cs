/*
 * A sortable, settable reference id string with its own string form.
 */
using System;
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IReferenceIdViewModel : IComparable<IReferenceIdViewModel>
    {
        string ReferenceId { get; set; }

        string ToString();
    }
}
