/*
 * Declares resetting the counter used by an AES counter-mode transform.
 */
namespace TalraLio.Audio.Container.Selmeria.External
{
    internal interface IAesCtrCryptoTransform
    {
        void UpdateCounter(ulong counter);
    }
}
