/*
 * Presents a Priority model to WPF bindings: it copies the model's fields into properties that
 * raise change notifications and supplies a cached icon chosen by the priority's Id. The Id is
 * fixed at construction. Update accepts only a model with that same Id, so one view model can be
 * refreshed in place. Instances sort by Order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Common.Infrastructure
{
    using System.Windows.Media.Imaging;

    public class PriorityViewModel : BindableBase, IPriorityViewModel, IComparable<IPriorityViewModel>
    {
        private const string PriorityIconPre = "pack://application:,,,/TalraLio.Client.Common.Infrastructure;component/Resources/Priority-";
        private const string PriorityIconPost = "-42x42.png";
        private string _caption;
        private int _colour;
        private string _description;
        private string _displayName;
        private BitmapImage _image;
        private bool _isDefault;
        private bool _isHighest;
        private string _name;
        private int _order;

        /// <summary>
        /// Id must be assigned before Update, because Update rejects a model whose Id differs from
        /// the stored one.
        /// </summary>
        public PriorityViewModel(Priority priority)
        {
            Id = priority.Id;
            Update(priority);
        }

        [ExcludeFromCodeCoverage]
        private static string GetIconName(Guid id)
        {
            // Only the three known priority Ids map to their own icons; any other Id, including
            // unknown ones, gets "Normal".
            if (id == PelriRo.Priorities.Low)
            {
                return "Low";
            }
            if (id == PelriRo.Priorities.High)
            {
                return "High";
            }      
            if (id == PelriRo.Priorities.DueBy)
            {
                return "DueBy";
            }

            return "Normal";
        }

        public Guid Id { get; private set; }

        public void Update(Priority priority)
        {
            // This guard keeps a view model from being turned into a different priority by an
            // update.
            if (Id != priority.Id)
            {
                throw new ArgumentException("priority Id must match Id");
            }
            // Caption and DisplayName both take the model's DisplayName, and Name copies Caption,
            // so all three hold the same text. Every setter raises a notification even when the
            // value is unchanged.
            Caption = DisplayName = priority.DisplayName;
            Name = Caption;
            Colour = priority.Colour;
            Description = priority.Description;
            Order = priority.Order;
            IsHighest = priority.IsHighest;
            IsDefault = priority.IsDefault;
            Priority = priority;
        }

        public Priority Priority { get; private set; }

        public BitmapImage Image
        {
            get
            {
                // The icon is built on first access and then reused. For the High Id the URI ends
                // in "Resources/Priority-High-42x42.png". Since it depends only on the fixed Id,
                // Update never needs to reset it.
                return _image ?? (_image = new BitmapImage(new Uri(PriorityIconPre + GetIconName(Id) + PriorityIconPost)));
            }
        }

        public string Name
        {
            get => _name;
	        set
            {
                _name = value;
                OnPropertyChanged(() => Name);
            }
        }

        public string Caption
        {
            get => _caption;
	        set
            {
                _caption = value;
                OnPropertyChanged(() => Caption);
            }
        }

        public int Colour
        {
            get => _colour;
	        set
            {
                _colour = value;
                OnPropertyChanged(() => Colour);
            }
        }

        public string Description
        {
            get => _description;
	        set
            {
                _description = value;
                OnPropertyChanged(() => Description);
            }
        }

        public string DisplayName
        {
            get => _displayName;
	        set
            {
                _displayName = value;
                OnPropertyChanged(() => DisplayName);
            }
        }

        public bool IsHighest
        {
            get => _isHighest;
	        set
            {
                _isHighest = value;
                OnPropertyChanged(() => IsHighest);
            }
        }

        public bool IsDefault
        {
            get => _isDefault;
	        set
            {
                _isDefault = value;
                OnPropertyChanged(() => IsDefault);
            }
        }

        public int Order
        {
            get => _order;
	        set
            {
                _order = value;
                OnPropertyChanged(() => Order);
            }
        }

        public override string ToString()
        {
            // A bound control that shows the object itself displays the priority's DisplayName.
            return DisplayName;
        }

        /// <summary>
        /// Ascending by Order; DisplayName and other fields play no part in ordering.
        /// </summary>
        public int CompareTo(IPriorityViewModel other)
        {
            return Order.CompareTo(other.Order);
        }
    }
}
