using System.ComponentModel;

using MELRERO.Core;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Provides data for the <see cref="INotifyPropertyChanged.PropertyChanged"/> event.
    /// </summary>
    /// <remarks>
    /// <para>The only difference with <seealso cref="PropertyChangedEventArgs"/> is the inclusion
    /// of the old and new values.</para>
    /// </remarks>
    internal sealed class ExtendedPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// The values are stored as given and not copied, so a mutable object shows any later
        /// changes made to it.
        /// </summary>
        private readonly object _newValue;
        private readonly object _oldValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedPropertyChangedEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="oldValue">The old property value.</param>
        /// <param name="newValue">The new property value.</param>
        public ExtendedPropertyChangedEventArgs(string propertyName, object oldValue, object newValue) 
            : base(propertyName)
        {
            _oldValue = oldValue;
            _newValue = newValue;
        }

        /// <summary>
        /// Gets the new property value.
        /// </summary>
        /// <value>The new property value.</value>
        public object NewValue => _newValue;

        /// <summary>
        /// Gets the old property value.
        /// </summary>
        /// <value>The old property value.</value>
        public object OldValue => _oldValue;
    }
}
