/*
 * Reorder direction values; None is the default zero value.
 */
namespace TalraLio.Client.Forms.DesignerEvents
{
    public enum ReorderOption
    {
        None, Up, Down
    }
}
