/*
 * Job stages in order, from Pending at zero to Committed at four.
 */
namespace TalraLio.Client.API.Replication.JobHandling
{
    public enum JobStatus
    {
        Pending     = 0,
        InProgress  = 1,
        Uploading   = 2,
        Committing  = 3,
        Committed   = 4
    }
}
