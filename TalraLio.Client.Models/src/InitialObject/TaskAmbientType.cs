/*
 * Ambient kind of a task, or NotAmbient when it has none.
 */
namespace TalraLio.Client.Models.InitialObject
{
	public enum TaskAmbientType
	{
		NotAmbient,
		DAX,
		Corti
	}
}
