using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.TimeCapture;

namespace TalraLio.Services.Common.Interfaces.TimeCapture
{
    /// <summary>
    /// Defines the user settings service interface.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IUserSettingsService
    {
        /// <summary>
        /// Gets the user settings.
        /// </summary>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        UserSettings GetUserSettings();

        /// <summary>
        /// Adds the user settings.
        /// </summary>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        UserSettings AddUserSettings(UserSettings userSettings);

        /// <summary>
        /// Updates the user settings.
        /// </summary>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        UserSettings UpdateUserSettings(UserSettings userSettings);
    }
}
