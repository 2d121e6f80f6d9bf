/*
 * Task job kinds; Delete takes the implicit value one.
 */
namespace TalraLio.Client.API.Replication.JobHandling
{
    public enum TaskJobType
    {
        Update = 0,
        Delete
    }
}
