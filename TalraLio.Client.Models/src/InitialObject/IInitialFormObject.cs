/*
 * Contract for objects that flatten themselves into string key-value pairs.
 */
using System.Collections.Generic;
namespace TalraLio.Client.Models.InitialObject
{
	public interface IInitialFormObject
	{
		Dictionary<string, string> ToDictionary();
	}
}
