// Stand-in for Prism 5 Microsoft.Practices.Prism.Logging (ILoggerFacade, Category, Priority) and
// Microsoft.Practices.Prism.ObservableObject<T>: written from the calls in TalraLio's parts.
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Microsoft.Practices.Prism.Logging
{
    public enum Category { Debug, Exception, Info, Warn }

    public enum Priority { None, High, Medium, Low }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    /// <summary>Writes to System.Diagnostics.Trace until the application hands its own logger to the bootstrapper.</summary>
    public class TraceLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority) =>
            Trace.WriteLine(string.Format("{0:u} {1} ({2}): {3}", DateTime.Now, category, priority, message));
    }
}

namespace Microsoft.Practices.Prism
{
    public class ObservableObject<T> : INotifyPropertyChanged
    {
        private T _value;

        public T Value
        {
            get => _value;
            set
            {
                if (Equals(_value, value)) return;
                _value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
