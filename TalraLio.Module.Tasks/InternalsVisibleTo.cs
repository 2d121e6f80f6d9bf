using System.Runtime.CompilerServices;

// The task window's interceptors, writers, mapping and document generator are internal: the tests
// (and Moq's proxies of internal interfaces) reach them.
[assembly: InternalsVisibleTo("TalraLio.Tasks.Tests")]
[assembly: InternalsVisibleTo("TalraLio.Login.Tests")]
[assembly: InternalsVisibleTo("DynamicProxyGenAssembly2")]
