/*
 * Reads the Bluetooth state from GenesisAltera on every get, so Value reflects the hardware; a set
 * switches the hardware first, then passes the value to the base setter.
 */
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class BlueTootSetting : ExodusSettings2.SettingsValue<bool>
    {
        public override bool Visible
        {
            get { return !UfedWithHub; }
        }

        public override bool Value
        {
            get
            {
                return GenesisAlteraLib.GenesisAltera.GetBluetoothEnabled();
            }
            set
            {
                GenesisAlteraLib.GenesisAltera.SetBluetoothEnabled(value);
                base.Value = value;
            }
        }
    }
}
