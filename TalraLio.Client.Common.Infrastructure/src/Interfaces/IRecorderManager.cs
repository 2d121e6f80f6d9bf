namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Starts dictations in the recorder and brings its active task forward (017 RecorderManager).
    /// </summary>
    public interface IRecorderManager
    {
        void CreateDictation(TalraLio.Client.API.Model.TaskParameters taskParameters);

        void ShowActiveTask();
    }
}
