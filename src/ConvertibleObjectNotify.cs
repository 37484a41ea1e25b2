/*
 * Adds property-change notification to the weakly held wrapper, with a thread-safe event and a
 * protected raiser for subclasses.
 */
using System;
using System.ComponentModel;

namespace Telerik.XamarinForms.Common.Android
{
    public class ConvertibleObjectNotify<O> : ConvertibleObject<O>, INotifyPropertyChanged
    {
        public ConvertibleObjectNotify(O instance)
            : base(instance)
        {
        
        }

        /// <summary>
        /// Backing delegate. Add and remove retry their Combine or Remove until CompareExchange
        /// confirms that no other thread changed it in between, so concurrent subscriptions are not
        /// lost.
        /// </summary>
        PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
              PropertyChangedEventHandler initial;
              PropertyChangedEventHandler desired;
              do
              {
                initial = propertyChanged;
                desired = (PropertyChangedEventHandler)Delegate.Combine(initial, value);
              }
              while (System.Threading.Interlocked.CompareExchange(ref propertyChanged, desired, initial) != initial);
            }
            remove
            {
                PropertyChangedEventHandler initial;
                PropertyChangedEventHandler desired;
                do
                {
                    initial = propertyChanged;
                    desired = (PropertyChangedEventHandler)Delegate.Remove(initial, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref propertyChanged, desired, initial) != initial);
            }
        }


        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread cannot null
        /// it between the check and the call. CallerMemberName fills in the calling property's
        /// name.
        /// </summary>
        protected void OnPropertyCanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            var handler = propertyChanged;
            if(handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
