using System.Runtime.CompilerServices;

// The file converter builds its PCM reader on the container's WaveHeaderManager.
[assembly: InternalsVisibleTo("TalraLio.Audio.FileConverter")]
[assembly: InternalsVisibleTo("TalraLio.Audio.Tests")]
