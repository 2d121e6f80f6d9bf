/*
 * Shape of one grouped summary item: a task type, how many tasks have it, and its description
 * text.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.ToastNotification.ViewModel
{
	public interface IBundleViewModel
	{
		int TaskType { get; set; }
		int Count { get; set; }
		string TaskDescription { get; set; }
	}

	public class BundleViewModel : IBundleViewModel
	{
		public int TaskType { get; set; }

		public int Count { get; set; }

		public string TaskDescription { get; set; }
	}
}
