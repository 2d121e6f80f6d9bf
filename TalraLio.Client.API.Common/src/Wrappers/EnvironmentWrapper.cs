/*
 * Exposes the running process's user, domain and machine names, special folders, command-line
 * arguments and environment variables through an interface, passing each call straight to
 * System.Environment.
 */
using System;

namespace TalraLio.Client.API.Common.Wrappers;

public class EnvironmentWrapper : IEnvironmentWrapper
{
    public string UserDomainName => Environment.UserDomainName;
    public string UserName => Environment.UserName;
    public string MachineName => Environment.MachineName;

    public string GetFolderPath(Environment.SpecialFolder folder)
    {
        return Environment.GetFolderPath(folder);
    }

    public string[] GetCommandLineArguments()
    {
        // The first element is the program name.
        return Environment.GetCommandLineArgs();
    }

    public string GetEnvironmentVariable(string variable)
    {
        return Environment.GetEnvironmentVariable(variable);
    }
}
