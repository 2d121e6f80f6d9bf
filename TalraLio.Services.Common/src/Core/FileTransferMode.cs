/*
 * Direction of a file transfer; Upload is 0, the default.
 */
namespace TalraLio.Core
{
    public enum FileTransferMode
    {
        Upload,
        Download
    }
}
