/*
 * Response contract: Load takes a message string, and Successful gives the outcome.
 */
namespace TalraLio.Client.API.Comms.Session.Responses
{
    public interface IResponse
    {
        bool    Successful { get; }

        void    Load (string message);
    }
}
