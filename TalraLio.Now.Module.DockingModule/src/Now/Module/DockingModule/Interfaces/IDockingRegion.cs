/*
 * Bounds and edge behaviour of a docking region, as read by the docker.
 */
namespace TalraLio.Now.Module.DockingModule.Interfaces
{
    public interface IDockingRegion
    {
        DockingBehaviour Behaviour { get; set; }

        double Left { get; set; }

        double Top { get; set; }

        double Bottom { get; set; }

        double Right { get; set; }
    }
}
