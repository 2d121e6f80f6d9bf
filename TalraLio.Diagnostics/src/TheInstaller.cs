/*
 * Lets installutil register this assembly's WMI management classes through
 * DefaultManagementInstaller.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Management.Instrumentation;

[RunInstaller(true)]

[ExcludeFromCodeCoverage]
public class TheInstaller : DefaultManagementInstaller
{
    public TheInstaller()
    {
    }
}
