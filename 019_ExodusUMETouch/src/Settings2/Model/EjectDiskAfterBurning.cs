/*
 * Holds whether the disc is ejected after burning, read from and written to the
 * EjectDiskAfterBurning setting; visible only for the UFED application type on PC hardware.
 */
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class EjectDiskAfterBurning : ExodusSettings2.SettingsValue<bool>
    {
        public override bool Visible
        {
            get { return Properties.Settings.Default.ApplicationType == ApplicationType.UFED && HardwareDescriptor.IsPc; }
        }

        public override void Initialize()
        {
            Value = Properties.Settings.Default.EjectDiskAfterBurning;
        }

        protected override void Store()
        {
            Properties.Settings.Default.EjectDiskAfterBurning = Value;
        }
    }
}
