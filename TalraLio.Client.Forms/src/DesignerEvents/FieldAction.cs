/*
 * Two values telling whether a field was added or removed.
 */
namespace TalraLio.Client.Forms.DesignerEvents
{
    public enum FieldAction
    {
        Added, Removed
    }
}
