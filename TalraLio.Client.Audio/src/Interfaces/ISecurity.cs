namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// Password protection of a recording.
    /// </summary>
    public interface ISecurity
    {
        bool IsPasswordProtected { get; }

        bool SetPasswordProtected(bool isSecuring);

        bool CheckPassword(string password);
    }
}
