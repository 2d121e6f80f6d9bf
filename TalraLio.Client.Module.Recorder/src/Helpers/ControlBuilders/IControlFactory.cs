/*
 * Target that receives a header title and control definitions to build.
 */
namespace TalraLio.Client.Module.Recorder.Helpers.ControlBuilders
{
    public interface IControlFactory
    {
        void CreateHeader(string title);

        void CreateControls(object[] item);
    }
}
