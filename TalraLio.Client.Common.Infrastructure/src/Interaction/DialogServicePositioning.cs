namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    /// <summary>
    /// Where DialogService places a dialog window. DialogService places CenterScreen and
    /// BottomRightScreen itself; the others leave the window where it starts (over its owner).
    /// </summary>
    public enum DialogServicePositioning
    {
        Default = 0,
        CenterScreen,
        BottomRightScreen,
        CenterOwner,
        TopCenterAbove,

        // Other names callers use for the same places.
        CentreOnScreen = CenterScreen,
        Center = CenterOwner,
        CenterParent = CenterOwner,
        CentreHost = CenterOwner,
        OwnerCenter = CenterOwner
    }
}
