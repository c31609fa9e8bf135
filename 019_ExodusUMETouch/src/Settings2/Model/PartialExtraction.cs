/*
 * Boolean report option kept in the Configuration/UsePatrialInformation DWORD, visible when the
 * reports settings tab is allowed.
 */
using System;
using Exodus.Connector;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class PartialExtraction : SettingsValue<bool>
  {
    public override bool Visible
    {
      get { return Properties.Settings.Default.AllowFeature_TabReportsSettings; } 
    }

    public override void Initialize()
    {
      Value = SettingsModel.ToBool(DataSource.IniFile.GetDWORD("Configuration", "UsePatrialInformation"));
    }

    protected override void Store()
    {
      // Load and store use the same key string, so the two must change together.
      DataSource.IniFile.SetDWORD("Configuration", "UsePatrialInformation", Convert.ToUInt32(Value));
    }
  }
}
