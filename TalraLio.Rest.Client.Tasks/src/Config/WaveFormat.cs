/*
 * Describes a wave format by a name and an integer codec value.
 */
namespace TalraLio.Rest.Client.Tasks.Models.Config
{
    public class WaveFormat
    {
        public string Name { get; set; }
        public int Codec { get; set; }
    }
}
