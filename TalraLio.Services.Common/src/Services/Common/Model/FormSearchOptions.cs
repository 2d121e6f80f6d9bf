using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
	/// <summary>
	/// The form search options.
	/// </summary>
	[DataContract]
	public class FormSearchOptions: SearchOptions
	{
	}
}
