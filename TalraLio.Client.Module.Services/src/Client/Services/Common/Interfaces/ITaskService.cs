using System.ServiceModel;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Faults;

namespace TalraLio.Client.Services.Common.Interfaces
{
    /// <summary>
    /// The task service the client hosts for other applications on this machine: start a new task
    /// in the running client, or bring its active task to the front.
    /// </summary>
    [ServiceContract(Namespace = ServiceNamespaces.Default)]
    public interface ITaskService
    {
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Create(TaskType type, TaskParameters taskParams);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void ShowActiveTask();
    }
}
