/*
 * Implemented by objects that expose an ITimeTracker for tracking their effort.
 */
namespace TalraLio.Client.API.Model.TimeTracking
{
	public interface ITimeTrackable
	{
		#region Properties

		ITimeTracker TimeTracker
		{
			get;
		}

		#endregion
	}
}
