/*
 * Draft task contract with a send action and a send-on-close flag.
 */
namespace TalraLio.Client.Models
{
    public interface IDraftTaskViewModel
    {
        bool SendOnClose { get; set; }

        void Send();
    }
}
