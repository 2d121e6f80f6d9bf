/*
 * Plain holder for a single path value.
 */
namespace TalraLio.Services.Common.Configuration
{
    public class Service64
    {
        public string Path { get; set; }
    }
}
