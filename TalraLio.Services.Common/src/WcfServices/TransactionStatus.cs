/*
 * Enum of six transaction states; Pending is zero, so it is the default.
 */
using System.ServiceModel;
using TalraLio.WcfServices.Faults;


namespace TalraLio.WcfServices
{
    public enum TransactionStatus
    {
        Pending,
        InProgress,
        Succeeded,
        Failed,
        Error,
        Warning
    }
}
