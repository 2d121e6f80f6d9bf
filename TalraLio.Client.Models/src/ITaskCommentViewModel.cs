/*
 * Bindable view of a task comment: its id and optional parent, author, dates, position, title and
 * text. It also exposes the underlying TaskComment record and two derived read-only values.
 */
using System;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Models
{
    public interface ITaskCommentViewModel
    {
        Guid Id { get; }
        Guid? ParentId { get; set; }
        int Action { get; set; }
        string Comment { get; set; }
        DateTime? Date { get; set; }
        DateTime? ModifiedDate { get; set; }
        int Position { get; set; }
        TaskComment TaskComment { get; }
        string Title { get; set; }
        Guid? UserId { get; set; }
        string UserDisplayName { get; set; }

        // Convenience
        int PositionToSecond { get; }
        bool IsEnterpriseComment { get; }
    }
}
