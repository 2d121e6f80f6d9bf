/*
 * One-way Synchronise call with no required session; the caller does not wait for completion.
 */
using System.ServiceModel;

namespace TalraLio.WcfComms.Common.Interfaces
{
    [ServiceContract]
    public interface IBhSynchronisationService
    {
        [OperationContract(IsOneWay = true)]
        void Synchronise();
    }
}
