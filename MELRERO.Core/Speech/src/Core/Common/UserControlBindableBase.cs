/*
 * Lets control subclasses back their properties with fields and raise PropertyChanged only when a
 * value really changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace MELRERO.Core.Common
{
    /// <summary>
    /// A UserControl whose properties notify their bindings when they change.
    /// </summary>
    public class UserControlBindableBase : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns false and raises nothing when Equals finds the new value equal to the stored
        /// one. Otherwise it stores the value, raises the event with the caller's property name and
        /// returns true.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
                return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
