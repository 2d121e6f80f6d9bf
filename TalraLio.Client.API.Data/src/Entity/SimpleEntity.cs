/*
 * Row type for the single table, keyed by a string held in column Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Entity
{
	public class SimpleEntity
	{
		[Key]
		[Column("Id")]
		public string Id { get; set; }
	}
}
