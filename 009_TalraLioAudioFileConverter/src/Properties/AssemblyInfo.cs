using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TalraLio.Audio.Tests")]
