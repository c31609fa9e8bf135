/*
 * Shows the EEPROM counters PBCounter and MMCounter as one comma-joined string, visible only for
 * the UME application type; Store is empty, so the counters change here only through Reset.
 */
using System;
using Exodus.Connector;
using Exodus.Types;
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class StatCounters : ExodusSettings2.SettingsValue<string>
    {
        public const string NA_STRING = "N/A";
        
        public override void Initialize()
        {
            uint? pbCounter = GenesisEeprom.PBCounter;
            uint? mmCounter = GenesisEeprom.MMCounter;

            string pbString = pbCounter == null ? NA_STRING : pbCounter.Value.ToString();
            string mmString = mmCounter == null ? NA_STRING : mmCounter.Value.ToString();

            // Example: PBCounter 12 and MMCounter null give "12,N/A".
            this.Value = String.Join(",", new [] { pbString, mmString });
        }

        public override bool Visible
        {
            get
            {
                return  Properties.Settings.Default.ApplicationType == ApplicationType.UME;
            }
        }

        public void Reset()
        {
            GenesisEeprom.ResetCounters();
            // Re-reads after the reset so Value shows the counters' new state.
            Initialize();
        }

        protected override void Store()
        {
        }
    }
}
