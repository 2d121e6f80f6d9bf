/*
 * Declares a WCF contract on the Default namespace that reads service settings, either one value
 * by key or a key-to-value dictionary for several keys.
 */
using System.Collections.Generic;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using System.ServiceModel;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace=Namespaces.Default)]
	public interface IServiceSettingsService
	{
       
        [OperationContract]        
        string GetServiceSetting(string key);

        [OperationContract]        
        Dictionary<string, string> GetServiceSettings(IEnumerable<string> keys);
	}
}
