/*
 * Window size choice with explicit values, where Default is zero and Custom is four.
 */
namespace TalraLio.Client.API.Model
{
	public enum WindowSize
	{
		Default = 0,

		Large = 1,

		Medium = 2,

		Small = 3,

        Custom = 4,
    }
}
