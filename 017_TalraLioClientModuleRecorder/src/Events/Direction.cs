namespace TalraLio.Client.Module.Recorder.Events
{
    public enum Direction
    {
        Expand,
        Collapse,
    }
}
