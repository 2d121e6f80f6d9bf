/*
 * Reads user, domain and machine names, special folder paths, command-line arguments and
 * environment variables for the running process.
 */
using System;

namespace TalraLio.Client.API.Common.Wrappers
{
    public interface IEnvironmentWrapper
    {
        string UserDomainName { get; }
        string UserName { get; }
        string MachineName { get; }
        string GetFolderPath(Environment.SpecialFolder folder);

        string[] GetCommandLineArguments();

        string GetEnvironmentVariable(string variable);
    }
}
