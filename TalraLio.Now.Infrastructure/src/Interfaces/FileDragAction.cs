namespace TalraLio.Now.Infrastructure.Interfaces
{
    /// <summary>
    /// What a file drag over a Now window is doing, as FileDragEvent carries it; None (zero) until
    /// the publisher sets it.
    /// </summary>
    public enum FileDragAction
    {
        None = 0,
        Enter,
        Leave,
        Drop
    }
}
