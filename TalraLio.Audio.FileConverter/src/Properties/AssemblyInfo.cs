using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TalraLio.Audio.Tests")]
[assembly: InternalsVisibleTo("TalraLio.Recorder.Tests")]
