/*
 * Wraps a reference id and orders ids shaped like prefix-number by prefix text, then numerically.
 * For example, "AB-9" sorts before "AB-10", where plain text comparison puts "AB-10" first.
 */
using System;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
	public class ReferenceIdViewModel : IReferenceIdViewModel
	{
		public ReferenceIdViewModel(string id)
		{
			ReferenceId = id;
		}

		public int CompareTo(IReferenceIdViewModel compareTo)
		{
			try
			{
				var myValues = ReferenceId.Split('-');
				var otherValues = compareTo.ReferenceId.Split('-');
				// Plain text comparison is used when neither id splits into two parts. Any other
				// failure, such as a non-numeric suffix, lands in the catch and also compares the
				// whole text.
				if (myValues.Length != 2 && otherValues.Length != 2)
				{
					return ReferenceId.CompareTo(compareTo.ReferenceId);
				}

				var myString = myValues[0];
				var otherString = otherValues[0];
				var myNumber = Int32.Parse(myValues[1]);
				var otherNumber = Int32.Parse(otherValues[1]);
				
				var stringComparisonValue = myString.CompareTo(otherString);
				var numberComparisonValue = myNumber.CompareTo(otherNumber);

				return stringComparisonValue != 0 ? 
					stringComparisonValue : numberComparisonValue;
			}
			catch
			{
				return ReferenceId.CompareTo(compareTo.ReferenceId);
				
			}
		}

		public string ReferenceId { get; set; }

		public override string ToString()
		{
			return ReferenceId;
		}
	}
}
