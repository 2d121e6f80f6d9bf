namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// An action stored to be run later, which can be blocked until the right time.
    /// </summary>
    public interface IContinuation
    {
        bool IsBlocked { get; }

        void Block();

        void UnBlock();

        void TryInvoke();

        void UnblockAndInvoke();
    }
}
