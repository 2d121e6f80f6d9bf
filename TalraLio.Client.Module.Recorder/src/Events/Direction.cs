/*
 * Names expand and collapse directions, with Open and Close as aliases.
 */
namespace TalraLio.Client.Module.Recorder.Events
{
    public enum Direction
    {
        Expand,
        Collapse,
        /// <summary>
        /// Open shares Expand's value, so the two compare equal.
        /// </summary>
        Open = Expand,
        Close = Collapse,
    }
}
