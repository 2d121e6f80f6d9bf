/*
 * Reasons an attachment can be rejected or fail. Numbering starts at 1, so the default value 0
 * matches no member.
 */
namespace TalraLio.Module.Tasks.Models
{
    public enum AttachmentErrorCode
    {
        TooManyFiles = 1,
        SizeIsTooLarge,
        UnsupportedExtension,
        Inaccessible,
        CopyToCacheFailure,
        CacheUnauthorizedAccess,
        InsufficientDiskSpace,
        FileDoesNotExist,
        DirectoryIsNotAllowed,
        CopyToPathFailure,
        PathUnauthorizedAccess,
        Offline
    }
}
