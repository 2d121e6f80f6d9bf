/*
 * WCF contract for company-level data: companies and company search, site details, offices,
 * company settings, archive-duration settings, and per-company authentication settings and mode
 * infos. Many operations take a nullable company Guid. Every operation declares ServiceFault. Each
 * overloaded method carries a distinct operation Name, because WCF exposes operations by name and
 * not by signature.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Authentication;
using TalraLio.Services.Common.Model.Search;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface ICompanyService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Company GetCompany();

		/// <summary>
		/// Named GetCompanyById so that it does not clash on the wire with the parameterless
		/// GetCompany.
		/// </summary>
		[OperationContract(Name = "GetCompanyById")]
		[FaultContract(typeof(ServiceFault))]
		Company GetCompany(Guid companyId);

		/// <summary>
		/// The two GetCompanies overloads take different search types and are exposed as separate
		/// operations. Both return the matching total through an out value that WCF sends back in
		/// the reply.
		/// </summary>
		[OperationContract(Name = "GetCompanies")]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<Company> GetCompanies(CompanySearchOptions searchOptions, out int totalCount);

		[OperationContract(Name = "GetCompaniesBySearchParams")]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<Company> GetCompanies(CompanySearchParams searchParameters, out int total);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		SiteDetails GetSiteDetails();

		[OperationContract(Name = "GetSiteDetailsByCompanyId")]
		[FaultContract(typeof(ServiceFault))]
		SiteDetails GetSiteDetails(Guid? companyId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void AddOffice(Office office);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void UpdateOffice(Office office);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void DeleteOffice(Guid officeId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<Office> RetrieveOffices(OfficeSearchCondition searchCondition, out int totalCount);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Office GetOfficeById(Guid officeId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void SetCompanySetting(CompanySetting companySetting);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		CompanySetting GetCompanySettingByName(Guid? companyGuid, string attributeName);

		/// <summary>
		/// Returns an int, while GetMaximumArchivingDuration returns a TimeSpan, so the two archive
		/// values come back in different types.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		int GetBaselineServerArchiveDurationSetting();

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		TimeSpan GetMaximumArchivingDuration(Guid? companyGuid);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void UpdateCompany(Company company);

		/// <summary>
		/// The null default for schemeName exists only in C#. It is not part of the WCF message, so
		/// clients generated from the service description do not get it.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuthenticationSettings> GetAuthenticationSettings(Guid? companyId, string schemeName = null);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void AddAuthenticationSettings(AuthenticationSettings authenticationSettings, Guid? companyId);

		/// <summary>
		/// Deletion is keyed by domain name and company, not by any id of the settings object.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void DeleteAuthenticationSettings(string domainName, Guid? companyId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		bool IsCompanyDomainNameUnique(string domainName);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuthenticationModeInfo> GetAuthenticationModeInfos(Guid? companyId);

		/// <summary>
		/// Looks up authentication mode infos by department name instead of by company Guid.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuthenticationModeInfo> GetAuthenticationModeInfosByDepartmentName(string departmentName);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void UpdateAuthenticationModeInfo(AuthenticationModeInfo authenticationModeInfo, Guid? companyId);
	}
}
