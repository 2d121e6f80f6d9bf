// The login tests reach the module's internal workers, credentials, tokens and states.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TalraLio.Login.Tests")]
