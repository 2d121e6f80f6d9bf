/*
 * Read-only column settings: identity, folder type, visibility, position order and width.
 */
using System;

namespace TalraLio.Client.API.Data.Model
{
    public interface IColumn
    {
        Guid Id { get; }
        int FolderType { get; }
        bool Visible { get; }
        int Order { get; }
        int Width { get; }
    }
}
