/*
 * Declares two ways to get an IConfigEditor: from the executable's default config or from a named
 * file.
 */
namespace TalraLio.Client.Common.Configuration
{
    public interface IConfigEditorProvider
    {
        IConfigEditor GetConfigEditor();

        IConfigEditor GetConfigEditor(string configFilePath);
    }
}
