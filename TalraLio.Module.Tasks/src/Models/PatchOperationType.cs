/*
 * Kinds of patch operation; numbering starts at 1, so zero is unnamed.
 */
namespace TalraLio.Module.Tasks.Models
{
    internal enum PatchOperationType
    {
        Add = 1,
        Replace
    }
}
