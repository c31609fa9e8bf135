/*
 * Event data carrying a setting's old and new value as plain objects, so one argument type serves
 * settings of any type.
 */
using System;
namespace Exodus.UMETouch.Settings2.Model
{
  public class SettingValueChangingEventArgs : EventArgs
  {
    public SettingValueChangingEventArgs(object oldValue, object newValue)
    {
      OldValue = oldValue;
      NewValue = newValue;
    }

    public object OldValue { get; private set; }

    public object NewValue { get; private set; }
  }
}
