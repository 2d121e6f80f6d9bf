/*
 * Groups the Client and Matter profiling fields, each holding only a display name; either may be
 * null.
 */
namespace TalraLio.Module.Tasks.Models
{
    public class ProfilingField
    {
        public string DisplayName { get; set; }
    }

    public class ProfilingSettings
    {
        public ProfilingField Client { get; set; }

        public ProfilingField Matter { get; set; }
    }
}
