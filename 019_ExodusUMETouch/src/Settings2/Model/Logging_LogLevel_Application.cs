/*
 * Selects the root log4net logger level from LoggingConfiguration's list and applies it to the
 * root logger on store; Visible returns false.
 */
using log4net.Core;
using Exodus.Core.Configuration;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class Logging_LogLevel_Application : ExodusSettings2.SingleItemSelector<Level>
    {
        public override bool Visible
        {
            get { return false; }
        }

        public override void Initialize()
        {
            Items = LoggingConfiguration.LogLevels;
            SelectedItem = LoggingConfiguration.RootLogger.Level;
        }

        protected override void Store()
        {
            LoggingConfiguration.RootLogger.Level = SelectedItem;
        }
    }   
}
