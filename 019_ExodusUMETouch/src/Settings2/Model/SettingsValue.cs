/*
 * Holds one setting value and lets listeners veto and observe changes to it. A subclass calls
 * SetValue, which first raises PreviewChange with the old and new value. Any handler may call
 * DenyChanges during that call to keep the old value. Afterwards Changed is raised unless
 * EnableOnChangeEvent is off. Handler lists for both events are swapped in with
 * compare-and-exchange loops, so subscriptions made from several threads at once are not lost.
 */
using System;
using System.Threading;

namespace Exodus.UMETouch.Settings2.Model
{
    public abstract class SettingsValue : SettingsModel
    {
        public delegate void PreviewChangeEventHandler(SettingsValue sender, EventArgs e);

        private Action _changed;

        public event System.Action Changed
        {
            add
            {
                Action oldVal;
                Action newVal;
                // Retries until no other thread has replaced the delegate list between reading it
                // and writing the combined list back.
                do
                {
                    oldVal = _changed;
                    newVal = (Action)Delegate.Combine(oldVal, value);
                } while (Interlocked.CompareExchange(ref _changed, newVal, oldVal) != oldVal);
            }
            remove
            {
                Action oldVal;
                Action newVal;
                do
                {
                    oldVal = _changed;
                    newVal = (Action)Delegate.Remove(oldVal, value);
                } while (Interlocked.CompareExchange(ref _changed, newVal, oldVal) != oldVal);
            }
        }

        private PreviewChangeEventHandler _previewChangeEvent;

        public event PreviewChangeEventHandler PreviewChange
        {
            add
            {
                PreviewChangeEventHandler oldVal;
                PreviewChangeEventHandler newVal;
                do
                {
                    oldVal = _previewChangeEvent;
                    newVal = (PreviewChangeEventHandler)Delegate.Combine(oldVal, value);
                } while (Interlocked.CompareExchange(ref _previewChangeEvent, newVal, oldVal) != oldVal);
            }
            remove
            {
                PreviewChangeEventHandler oldVal;
                PreviewChangeEventHandler newVal;
                do
                {
                    oldVal = _previewChangeEvent;
                    newVal = (PreviewChangeEventHandler)Delegate.Remove(oldVal, value);
                } while (Interlocked.CompareExchange(ref _previewChangeEvent, newVal, oldVal) != oldVal);
            }
        }

        protected object _value;
        /// <summary>
        /// Set by DenyChanges while PreviewChange handlers run, and reset at the start of each
        /// SetValue so an earlier veto does not carry over.
        /// </summary>
        private volatile bool _denyChanges;
        protected bool EnableOnChangeEvent { get; set; }

        protected SettingsValue()
        {
            EnableOnChangeEvent = true;
        }

        protected void SetValue(object value)
        {
            // Equal values return early without raising events, but a null current value always
            // goes on, so even null to null raises both events.
            if (_value != null && _value.Equals(value))
            {
                return;
            }
            _denyChanges = false;
            // Handlers see the old and new values through the event args and must call DenyChanges
            // before this call returns.
            RaisePreviewChangeEvent(new SettingValueChangingEventArgs(_value, value));
            if (!_denyChanges)
            {
                _value = value;
            }
            // Runs whether or not the change was denied.
            OnChanged();
        }

        protected object GetValue()
        {
            return _value;
        }

        public void DenyChanges()
        {
            _denyChanges = true;
        }

        protected virtual void OnChanged()
        {
            if (!EnableOnChangeEvent)
                return;
            Action changed = _changed;
            if (changed != null)
                changed();
        }

        protected virtual void Store()
        {
        }

        protected void RaisePreviewChangeEvent(EventArgs e)
        {
            PreviewChangeEventHandler previewChange = _previewChangeEvent;
            if (previewChange != null)
            {
                previewChange(this, e);
            }
        }
    }
}
