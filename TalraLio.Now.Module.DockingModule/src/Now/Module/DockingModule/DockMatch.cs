/*
 * Result of a docking test: outside, within the tolerance band, or inside.
 */
namespace TalraLio.Now.Module.DockingModule
{
    public enum DockMatch
    {
        NoMatch,
        ToleranceMatch,
        FullMatch
    }
}
