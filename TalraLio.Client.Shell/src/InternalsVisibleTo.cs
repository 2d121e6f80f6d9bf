using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TalraLio.Shell.Tests")]
