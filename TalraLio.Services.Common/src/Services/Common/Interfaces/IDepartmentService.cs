/*
 * WCF contract to create, read and update departments and to list them as DepartmentRef, either
 * filtered with a total count or unfiltered. Its contract namespace differs from most other
 * contracts here, so its wire names differ too.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Search;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = "http://talralio.com/")]
	public interface IDepartmentService
	{
		/// <summary>
		/// Department comes from Model.v2, which is not imported, so the name is qualified.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void Create(Model.v2.Department department);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Model.v2.Department GetDepartment(Guid departmentId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void Update(Model.v2.Department department);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<DepartmentRef> GetDepartments(DepartmentSearchParams searchParameters, out int totalCount);

		[FaultContract(typeof(ServiceFault))]
		[OperationContract(Name = "GetDepartmentsWithoutFilter")]
		IEnumerable<DepartmentRef> GetDepartments();
	}
}
