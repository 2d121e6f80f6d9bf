/*
 * WCF contract with one parameterless operation that returns the AudioSetting, with ServiceFault
 * declared for errors.
 */
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface IAudioSettingsService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		AudioSetting GetAudioSettings();
	}
}
