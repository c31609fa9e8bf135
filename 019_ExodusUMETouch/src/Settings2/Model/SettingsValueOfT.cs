/*
 * Typed wrapper over SettingsValue. Reading Value casts the stored object to TValue only when the
 * setting is visible and returns default(TValue) otherwise. Writes always pass through to
 * SetValue, whatever the visibility.
 */
namespace Exodus.UMETouch.Settings2.Model
{
    public abstract class SettingsValue<TValue> : SettingsValue
    {
        public override void Initialize()
        {
            base.Initialize();

            _value = default(TValue);
        }

        public virtual TValue Value
        {
            get
            {
                // The cast throws if the stored object is not a TValue, for example null when
                // TValue is a value type.
                if (this.Visible) return (TValue)GetValue();
                return default(TValue);
            }
            set { SetValue(value); }
        }
    }
}
