/*
 * Transfer activity for a file: none, uploading, downloading or opening.
 */
namespace TalraLio.Client.Models
{
    public enum FileTransferState
    {
        None,
        Uploading,
        Downloading,
        Opening
    }
}
