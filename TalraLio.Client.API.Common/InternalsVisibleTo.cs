using System.Runtime.CompilerServices;

// The parts that use this assembly's internal types (events, path helpers, cancellation factory).
[assembly: InternalsVisibleTo("TalraLio.Client.API.Data")]
[assembly: InternalsVisibleTo("TalraLio.Client.API")]
[assembly: InternalsVisibleTo("TalraLio.Client.Shell")]
[assembly: InternalsVisibleTo("TalraLio.Module.Tasks")]
[assembly: InternalsVisibleTo("TalraLio.Common.Tests")]
[assembly: InternalsVisibleTo("TalraLio.ClientApi.Tests")]
