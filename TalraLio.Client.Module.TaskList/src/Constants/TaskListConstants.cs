/*
 * Holds a fixed display name for the speech recognition service.
 */
namespace TalraLio.Client.Module.TaskList.Constants
{
    public static class TaskListConstants
    {
        public static readonly string TalraLioSpeechRecognitionService = "TalraLio Speech Recognition Service";
    }
}
