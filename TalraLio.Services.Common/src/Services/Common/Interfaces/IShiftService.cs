/*
 * Declares a WCF contract that reads shifts and shift hours in batches. The aliases pin Shift to
 * the v2 model and ShiftHour to Core, away from same-named types in the other imported namespaces.
 */
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Core;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Search;
using TalraLio.Services.Common.Model.v2;
using TalraLio.Services.Shared.Model;

using Shift = TalraLio.Services.Common.Model.v2.Shift;
using ShiftHour = TalraLio.Core.ShiftHour;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.Default)]
	public interface IShiftService
	{
        /// <summary>
        /// Takes a batch size and a byte[] lastTimestamp, so callers fetch in successive batches
        /// rather than all at once.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<Shift> GetShifts(int batchSize, byte[] lastTimestamp);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<ShiftHour> GetShiftHours(int batchSize, byte[] lastTimestamp);
	}
}
