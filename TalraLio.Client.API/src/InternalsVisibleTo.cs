// The client API's test project reaches its internal workers, converters and sync pipeline.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TalraLio.ClientApi.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TalraLio.Login.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TalraLio.Client.Shell")]
