/*
 * Screen edge a docking region belongs to; selects how Docker positions the window.
 */
namespace TalraLio.Now.Module.DockingModule
{
    public enum DockingBehaviour
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
