/*
 * Presents a status for display and ranks it by a fixed business order derived from its id.
 * CompareTo and Equals both use that rank, while GetHashCode uses the id. The tooltip falls back
 * to the display name when none has been set.
 */
using System;
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.Mvvm;
using TalraLio.NetCommon;
using TalraLio.Client.Module.TaskList.Properties;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
	public class StatusViewModel : BindableBase, IStatusViewModel
	{
		public static readonly Guid SystemProcessing = new Guid("{F20C0A48-AB1E-43DC-8367-6B5E93893C7F}");
		public static string SystemProcessingIcon = "pack://application:,,,/TalraLio.Client.Module.TaskList;component/Resources/System-Processing_16x16.png";

		private string _toolTip;

		public StatusViewModel(Status status)
		{
			Id = status.Id;
			DisplayName = status.DisplayName;
			IconPath = status.IconPath;
		}

		public Guid Id { get; private set; }
		public string DisplayName { get; private set; }
		public string IconPath { get; private set; }

		/// <summary>
		/// True only for the SRFailed status id.
		/// </summary>
		public bool DisplayPlainIcon
		{
			get
			{

				return Id == PelriRo.Icons.SRFailed;
			}
		}

		public string ToolTip
		{
			get
			{
				// An empty string is treated like an unset tooltip.
				if (!string.IsNullOrEmpty(_toolTip))
				{
					return _toolTip;
				}
				return DisplayName;
			}
			set { _toolTip = value; }
		}

		public int Order
		{
			get
			{
				return GetOrder();
			}
		}
		

		public override string ToString()
		{
			return DisplayName;
		}


		/// <summary>
		/// Compare to business ordering
		/// </summary>
		public int CompareTo(IStatusViewModel other)
		{
			return Order.CompareTo(other.Order);
		}

		public override bool Equals(Object obj)
		{
			var other = obj as IStatusViewModel;
			if (other == null)
			{
				return false;
			}
			// Two statuses are equal when their ranks match, so any two unrecognised ids, both
			// ranked -1, compare as equal.
			return Order == other.Order;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		
		private int GetOrder()
		{
			// Ids not listed keep -1 and therefore sort before Draft at 0. For example,
			// SystemProcessing ranks 6, after InProgress at 5 and before Complete at 7.
			int order = -1;

			if (Id == PelriRo.DictationState.Draft)
			{
				order = 0;
			}
			else if (Id == PelriRo.DictationState.Pending)
			{
				order = 1;
			}
			else if (Id == PelriRo.Icons.SRSpeechRecognition)
			{
				order = 2;
			}
			else if (Id == PelriRo.Icons.SRFailed)
			{
				order = 3;
			}
			else if (Id == PelriRo.Icons.SRProofReading)
			{
				order = 4;
			}
			else if (Id == PelriRo.DictationState.InProgress)
			{
				order = 5;
			}
			else if (Id == SystemProcessing)
			{
				order = 6;
			}
			else if (Id == PelriRo.DictationState.Complete)
			{
				order = 7;
			}
			else if (Id == PelriRo.DictationState.AwaitingSplit)
			{
				order = 8;
			}
			else if (Id == PelriRo.DictationState.Split)
			{
				order = 9;
			}
			else if (Id == PelriRo.DictationState.FailedSplit)
			{
				order = 10;
			}
			
			return order;
		}
	}
}
