/*
 * Offers every TraceState value for channel tracing, preselects the level held in
 * ChannelTraceSettings and writes the selection back on store; the two path properties pass
 * straight through to ChannelTraceSettings.
 */
using System;
using System.Linq;
using Exodus.Core.Configuration;
using Exodus.Types.ConfigurationEnums;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class Logging_LogLevel_ChannelTrace : ExodusSettings2.SingleItemSelector<TraceState>
    {
        public string TargetDevicePath
        {
            get { return ChannelTraceSettings.TargetDevicePath; }
            set { ChannelTraceSettings.SetTargetDevicePath(value); }
        }

        public string TargetDirectPath
        {
            get { return ChannelTraceSettings.TargetDirectPath; }
            set { ChannelTraceSettings.SetTargetDirectPath(value); }
        }

        public override void Initialize()
        {
            // Lists each level once (GetValues repeats a value for each of its names), so a new
            // TraceState level appears without further change.
            Items = Enum.GetValues(typeof(TraceState)).OfType<TraceState>().Distinct();
            SelectedItem = ChannelTraceSettings.Level;
        }

        protected override void Store()
        {
            ChannelTraceSettings.Level = SelectedItem;
        }
    }
}
