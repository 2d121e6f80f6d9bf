namespace TalraLio.Client.Audio.Interfaces
{
    public interface ICommsProtocol
    {
        /// <summary>
        /// Checks whether the configuration is client only configuration or cliend and terminal server config or terminal client type configuration
        /// </summary>
        /// <returns>true if the configuration is client configuration, false otherwise</returns>
        bool IsRunningClientConfiguration();
    }
}
