/*
 * Creates config editors either for the running executable's configuration or for a given file
 * path, which must exist.
 */
namespace TalraLio.Client.Common.Configuration
{
    public class ConfigEditorProvider : IConfigEditorProvider
    {
        public IConfigEditor GetConfigEditor()
        {
            return new ConfigEditor();
        }

        public IConfigEditor GetConfigEditor(string configFilePath)
        {
            return new ConfigEditor(configFilePath);
        }
    }
}
