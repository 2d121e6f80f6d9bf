/*
 * Keys for per-user settings. Each string equals its own field name through nameof, so renaming a
 * field also changes the stored key.
 */
namespace TalraLio.Client.Module.Recorder.Constants
{
    public static class UserSettingKeys
    {
		public static string TrainProfileDoNotShowConfirmation = nameof(TrainProfileDoNotShowConfirmation);
		public static string AudioControlsExpander = nameof(AudioControlsExpander);
        public static string OpenRecorderOnTop = nameof(OpenRecorderOnTop);
	}
}
