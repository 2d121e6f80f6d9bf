/*
 * Choices of highlight behaviour; Multiple has value zero and is the default.
 */
namespace TalraLio.Client.Common.UI.UserSearch.Behaviours
{
    public enum HighlightBehaviourMode
    {
        Multiple,
        Single,
        SpaceSplit
    }
}
