/*
 * Pairs two wave formats, one local and one terminal, as settable properties.
 */
namespace TalraLio.Rest.Client.Tasks.Models.Config
{
    public class AudioSettingResponse
    {
        public WaveFormat LocalWaveFormat { get; set; }
        public WaveFormat TerminalWaveFormat { get; set; }
    }
}
