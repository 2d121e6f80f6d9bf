namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Reads key=value arguments from the program's command line.
    /// </summary>
    public interface ICommandLineArgumentsHelper
    {
        string GetArgumentValue(string key);
    }
}
