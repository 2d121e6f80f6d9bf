/*
 * Supplies the directory that holds the running Windows Forms executable.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Client.AddIns.Common.Wrappers;

public interface IApplicationInfo
{
    string ExecutableDirectory { get; }
}

[ExcludeFromCodeCoverage]
public class ApplicationInfoWrapper : IApplicationInfo
{
    public string ExecutableDirectory => Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
}
