namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    /// <summary>How a container lays out its controls.</summary>
    public enum ControlContainerType
    {
        FlowLayoutPanel,
        TableLayoutPanel
    }
}
