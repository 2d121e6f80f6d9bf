/*
 * Converts a REST priority into the API model priority.
 */
namespace TalraLio.Client.API.Services.Helpers
{
    public interface IApiPriorityConverter
    {
        Model.Priority ToApiModel(Rest.Client.Tasks.Models.Priority.Priority priority);
    }
}
