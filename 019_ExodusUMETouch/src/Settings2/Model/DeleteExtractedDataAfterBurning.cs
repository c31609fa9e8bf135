/*
 * Holds whether extracted data is deleted after burning, kept in the
 * DeleteExtractedDataAfterBurning application setting and visible only when the application type
 * is UFED and the hardware is a PC.
 */
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class DeleteExtractedDataAfterBurning : ExodusSettings2.SettingsValue<bool>
    {
        public override bool Visible
        {
            get { return Properties.Settings.Default.ApplicationType == ApplicationType.UFED && HardwareDescriptor.IsPc; }
        }

        public override void Initialize()
        {
            Value = Properties.Settings.Default.DeleteExtractedDataAfterBurning;
        }

        protected override void Store()
        {
            Properties.Settings.Default.DeleteExtractedDataAfterBurning = Value;
        }
    }
}
