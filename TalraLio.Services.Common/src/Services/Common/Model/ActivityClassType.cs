namespace TalraLio.Services.Common.Model
{
	/// <summary>
	/// Members have implicit values, UserDefined 0 and TalraLio 1, so reordering them changes any
	/// stored or sent value.
	/// </summary>
	public enum ActivityClassType
	{
		UserDefined, 

		TalraLio
	}
}
