// The client API (018: session and sync managers use INotificationQueue, IUserCachePathManager) and the data
// part's test project reach its internal classes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TalraLio.Client.API")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TalraLio.Data.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TalraLio.ClientApi.Tests")]
