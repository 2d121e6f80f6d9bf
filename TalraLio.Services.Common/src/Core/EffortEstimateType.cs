/*
 * MultiplierAndAddition (3) equals DefaultMultiplier | Addition, though the enum is not marked
 * Flags.
 */
namespace TalraLio.Core
{
    public enum EffortEstimateType
    {
        None = 0,
        DefaultMultiplier = 1,
        Addition = 2,
        MultiplierAndAddition = 3
    }
}
