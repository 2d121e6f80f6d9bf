namespace TalraLio.Module.Tasks.Models
{
    /// <summary>
    /// The kind of a file the task window hands on (DraggableAttachment.FileType and a generated
    /// document's tag): a plain attachment, a link (dragged out as a shortcut file), an e-mail, or
    /// a document the document generator produced.
    /// </summary>
    public enum FileType
    {
        None = 0,
        Url = 1,
        Email = 2,
        GeneratedDocument = 100,
    }

    /// <summary>
    /// The same numbers as FileType, under the names DraggableAttachment reads when it produces a
    /// dragged file's bytes: an attachment (downloaded when not local), an add-in (e-mail)
    /// attachment, or a link file read from its local path.
    /// </summary>
    public enum FileTypes
    {
        AttachmentAttachment = FileType.None,
        Nrl = FileType.Url,
        AttachmentAddInAttachment = FileType.Email,
    }
}
