/*
 * WCF contract that returns a user's EditorSetting. Its one operation declares no ServiceFault.
 */
using System;
using System.ServiceModel;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface IEditorSettingsService
	{
		[OperationContract]
		EditorSetting GetEditorSettings(Guid userGuid);
	}
}
