/*
 * Holds an escalation indicator's id, icon path and display order.
 */
namespace TalraLio.Client.API.Model
{
    public class EscalateIndicator
    {
        public int Id { get; set; }
        public string IconPath { get; set; }
        public int Order { get; set; }
    }
}
