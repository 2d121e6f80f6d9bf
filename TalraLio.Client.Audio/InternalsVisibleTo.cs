using System.Runtime.CompilerServices;

// The recorder module registers the audio client's internal classes in its container (RecorderModule.Initialize);
// the recorder tests drive them directly.
[assembly: InternalsVisibleTo("TalraLio.Client.Module.Recorder")]
[assembly: InternalsVisibleTo("TalraLio.Recorder.Tests")]
