using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ServiceUI.Models
{
    /// <summary>
    /// Base class for models that raise PropertyChanged when a value really changes.
    /// </summary>
    public class PropertyNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns false and raises no event when the value is equal. The property name comes from
        /// the calling member.
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }

}
