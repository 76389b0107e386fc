/*
 * Provides property-change notification and a disposal hook for view models. Subclasses call
 * NotifyPropertyChanged from their setters and override OnDispose for cleanup.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Diagnostics;

namespace PelveTro
{
    public class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Marked Conditional("DEBUG"), so calls to this method are left out of builds that do not
        /// define DEBUG.
        /// </summary>
        [DebuggerStepThrough]
        [Conditional("DEBUG")]
        public void VerifyPropertyName(string propertyName)
        {
            PropertyDescriptor pro = TypeDescriptor.GetProperties(this)[propertyName];
            if (pro == null)
            {
                string str = "Invalid property name: " + propertyName;
            }
        }

        protected void NotifyPropertyChanged(PropertyChangedEventArgs args)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot turn the invocation into a null call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Dispose only forwards to OnDispose, which does nothing unless a subclass overrides it.
        /// </summary>
        public void Dispose()
        {
            this.OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
    }
}
