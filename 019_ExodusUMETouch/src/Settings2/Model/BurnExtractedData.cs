/*
 * Holds whether extracted data is burned to disc, loaded from and stored to the BurnExtractedData
 * application setting; visible only for the UFED application type on PC hardware.
 */
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class BurnExtractedData : ExodusSettings2.SettingsValue<bool>
    {
        public override bool Visible
        {
            get { return  Properties.Settings.Default.ApplicationType == ApplicationType.UFED && HardwareDescriptor.IsPc; }
        }

        public override void Initialize()
        {
            Value = Properties.Settings.Default.BurnExtractedData;
        }

        protected override void Store()
        {
            Properties.Settings.Default.BurnExtractedData= Value;
        }
    }
}
