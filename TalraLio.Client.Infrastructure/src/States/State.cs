namespace TalraLio.Client.Infrastructure.States
{
    /// <summary>
    /// None is first and so is the default value.
    /// </summary>
    public enum State
    {
        None,
        Stopped,
        Recording,
        Playing,
        Rewinding,
        FastForwarding,
        Paused,

        // Other names the recorder (017) and the task module (066) use for the same states; the
        // recording is Stopped (Idle) once stopped.
        Idle = Stopped,
        Stop = Stopped,
        Record = Recording,
        Play = Playing,
        Rewind = Rewinding,
        FastForward = FastForwarding,
        Fastforwarding = FastForwarding
    }
}
