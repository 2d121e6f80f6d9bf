namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    /// <summary>
    /// Provides protected methods to <see cref="IWaveStreamBase"/> instances.
    /// </summary>
    internal interface IInternalWaveStream
    {
        /// <summary>
        /// Because this interface is internal, it is visible only within this assembly.
        /// </summary>
        bool UnlockInternal();
    }
}
