namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// The buttons a confirmation dialog offers.
    /// </summary>
    public enum ConfirmationTypeEnum
    {
        Ok,
        OkCancel,
        Yes,
        YesNo,
        SaveDiscardCancel
    }
}
