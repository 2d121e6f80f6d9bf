/*
 * Copies an escalate indicator's id, icon path and order into a read-only view model. Sorting and
 * equality use Order, while the hash code and ToString use Id.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System.Globalization;

    public class EscalateIndicatorViewModel : IEscalateIndicatorViewModel
    {
        public EscalateIndicatorViewModel(API.Model.EscalateIndicator escalteIndicator)
        {
            Id = escalteIndicator.Id;
            IconPath = escalteIndicator.IconPath;
            Order = escalteIndicator.Order;
        }

        public int Id { get; private set; }

        public string IconPath { get; private set; }

        public int Order { get; private set; }

        public override string ToString()
        {
            // Id is formatted with the invariant culture, so the text does not depend on the
            // current culture.
            return Id.ToString(CultureInfo.InvariantCulture);
        }

        public int CompareTo(IEscalateIndicatorViewModel other)
        {
            // Lower Order values sort first.
            return Order.CompareTo(other.Order);
        }

        public override bool Equals(object obj)
        {
            var item = obj as IEscalateIndicatorViewModel;
            return item != null && Order == item.Order;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
