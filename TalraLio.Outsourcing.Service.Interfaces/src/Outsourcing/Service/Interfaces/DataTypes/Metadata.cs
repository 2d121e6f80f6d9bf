using System;
using System.Runtime.Serialization;

namespace TalraLio.Outsourcing.Service.Interfaces.DataTypes
{
	[DataContract]
	public class Metadata
	{
		/// <summary>
		/// Name of the Metadata.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Value of the Metadata.
		/// </summary>
        [DataMember]
        public string Value { get; set; }

		/// <summary>
		/// Overridden.Equals() used for .Distinct() LINQ Extension Method.
		/// </summary>
		/// <param name="obj">Object being evaluated aganst for Equality.</param>
		/// <returns>
		/// True if Equal, Otherwise False.
		/// WARNING:  Function Must Never Throw!
		/// </returns>
		public override bool Equals(object obj)
		{
			// Exact type match, so a subclass instance never equals a Metadata, and Equals never
			// throws on null or foreign types.
			if (obj != null && obj.GetType() == typeof(Metadata))
			{
				var other = (Metadata)obj;
				// Ordinal string comparison on both fields. Two null Names (or Values) count as
				// equal.
				return ((other.Name == Name) && (other.Value == Value));
			}
			else
			{
				// Some hash-equal entries (same Name, different Value) land here, so Distinct
				// still keeps both.
				return false;
			}
		}

		/// <summary>
		/// Overridden.GetHashCode() used for .Distinct() LINQ Extension Method
		/// that is both sufficient and consistent with Equals().
		/// </summary>
		/// <returns>
		/// The Int32 HashKey based on Name.
		/// WARNING:  Function Must Never Throw!"
		/// </returns>
		public override int GetHashCode()
		{
			//Name and Value are equality consitant and sufficient to generate a hash.
			return Name == null ? 0 : Name.GetHashCode();
		}
	}
}
