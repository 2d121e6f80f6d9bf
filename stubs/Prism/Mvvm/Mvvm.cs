// Stand-in for Prism 5 Microsoft.Practices.Prism.Mvvm (BindableBase) and Microsoft.Practices.Prism (IActiveAware):
// written from the calls in TalraLio's parts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Microsoft.Practices.Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }
        event EventHandler IsActiveChanged;
    }
}

namespace Microsoft.Practices.Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            OnPropertyChanged(PropertyName(propertyExpression));
        }

        internal static string PropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null) throw new ArgumentNullException(nameof(propertyExpression));
            // Unlike Prism's PropertySupport, this stub accepts any member access, fields and
            // static members included, where Prism throws ArgumentException for anything but an
            // instance property.
            var body = propertyExpression.Body as MemberExpression
                ?? throw new ArgumentException("The expression is not a member access expression.", nameof(propertyExpression));
            return body.Member.Name;
        }
    }
}
