/*
 * Declares a one-operation WCF contract that returns client licence information, with
 * BhErrorCodeFault as its declared fault.
 */
using System.ServiceModel;
using TalraLio.Core.WCF.DataTypes;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices
{
    [ServiceContract]
    public interface ILicenceInfoService
    {
        [OperationContract]
        [FaultContract(typeof (FaultException<BhErrorCodeFault>))]
        ClientLicenceInfo GetClientLicenceInfo();
    }
}
