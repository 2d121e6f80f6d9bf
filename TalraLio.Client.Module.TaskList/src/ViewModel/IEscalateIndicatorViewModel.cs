/*
 * A sortable escalation indicator with an integer id, an icon path and an order.
 */
using System;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IEscalateIndicatorViewModel : IComparable<IEscalateIndicatorViewModel>
    {

        int Id { get; }

        string IconPath { get; }

        int Order { get; }
    }
}
