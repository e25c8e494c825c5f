/*
 * Provides a base for objects that raise PropertyChanged, optionally marshaling the event onto
 * another thread through an ISynchronizeInvoke given by a derived class.
 * ChangePropertyWithNotification stores a new value and raises an event carrying the old and new
 * values, while OnPropertyChanged raises a plain notification. Both read the handler once, then
 * call it directly or through Invoke when InvokeRequired is true.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SYVIRIO.Controllers;

namespace SYVIRIO.Controllers
{
    [Serializable]
    public class INotifyPropertyValueChanged : INotifyPropertyChanged
    {

        #region Attrinutes
        private readonly ISynchronizeInvoke _invokeDelegate;
        #endregion

        #region Properties
        /// <summary>
        /// Putting NonSerialized on the backing field leaves subscribers out when the object is
        /// serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected INotifyPropertyValueChanged()
        {
        }

        protected INotifyPropertyValueChanged(ISynchronizeInvoke invokeDelegate)
        {
            // If this is null, both notify methods call the handler on the calling thread.
            _invokeDelegate = invokeDelegate;
        }

        protected ISynchronizeInvoke InvokeDelegate { get { return _invokeDelegate; } }
        #endregion


        #region Method       

        /// <summary>
        /// No equality check is made, so assigning an unchanged value still raises the event.
        /// </summary>
        protected void ChangePropertyWithNotification<TValue>(ref TValue propertyValue, TValue newValue, [CallerMemberName]string propertyName = null)
        {
            TValue oldValue = propertyValue;

            //Perform change
            propertyValue = newValue;

            // Copying to a local means the null check and the call use the same delegate even if a
            // subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                ExtendedPropertyChangedEventArgs ce = new ExtendedPropertyChangedEventArgs(propertyName, oldValue, newValue);

                if (_invokeDelegate != null && _invokeDelegate.InvokeRequired)
                {
                    try
                    {
                        // Invoke waits for the target thread to run the handler; if that target is
                        // disposed, the notification is silently dropped.
                        _invokeDelegate.Invoke(handler, new object[] { this, ce });
                    }
                    catch (ObjectDisposedException)
                    {

                    }
                }
                else
                {
                    handler(this, ce);
                }
            }
        }

        protected void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs ce = new PropertyChangedEventArgs(propertyName);
                if (_invokeDelegate != null && _invokeDelegate.InvokeRequired)
                {
                    // Unlike the method above, an ObjectDisposedException thrown here reaches the
                    // caller.
                    _invokeDelegate.Invoke(handler, new object[] { this, ce });
                }
                else
                {
                    handler(this, ce);
                }
            }
        }
        #endregion
    }
}
