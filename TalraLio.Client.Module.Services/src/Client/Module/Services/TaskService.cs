/*
 * WCF task contract that forwards Create and ShowActiveTask to a worker and turns each exception
 * into a FaultException<ServiceFault>, so clients receive a typed fault. A ServiceException passes
 * its ErrorCode as the fault's code; any other exception yields a fault from the parameterless
 * constructor.
 */
using System;
using System.ServiceModel;
using TalraLio.Client.Module.Services.Workers;
using TalraLio.Client.Services.Common;
using TalraLio.Services.Common.Faults;
using TalraLio.Client.Services.Common.Interfaces;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.Services
{
    /// <summary>
    /// One instance with ConcurrencyMode.Single handles calls one at a time, so the shared worker
    /// is never entered concurrently.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class TaskService : ITaskService
    {
        private readonly ITaskServiceWorker _worker;

        public TaskService(ITaskServiceWorker worker)
        {
            if (worker == null) { throw new ArgumentNullException("worker"); }

            _worker = worker;
        }

        public void Create(TaskType type, TaskParameters taskParams)
        {
            try
            {
                _worker.Create(type, taskParams);
            }
            catch (ServiceException e)
            {
                throw new FaultException<ServiceFault>(new ServiceFault((int)e.ErrorCode));
            }
            catch (Exception)
            {
                throw new FaultException<ServiceFault>(new ServiceFault());
            }
        }

        public void ShowActiveTask()
        {
            try
            {
                _worker.ShowActiveTask();
            }
            catch (ServiceException e)
            {
                throw new FaultException<ServiceFault>(new ServiceFault((int)e.ErrorCode));
            }
            catch (Exception)
            {
                throw new FaultException<ServiceFault>(new ServiceFault());
            }
        }
    }
}
