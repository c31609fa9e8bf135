/*
 * Boolean report option kept in the Configuration/EnableMD5Hashing DWORD, visible when the reports
 * settings tab feature is allowed.
 */
using System;
using Exodus.Connector;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class ShowMD5 : SettingsValue<bool>
  {
    public override bool Visible
    {
      get { return Properties.Settings.Default.AllowFeature_TabReportsSettings; } 
    }

    public override void Initialize()
    {
      Value = SettingsModel.ToBool(DataSource.IniFile.GetDWORD("Configuration", "EnableMD5Hashing"));
    }

    protected override void Store()
    {
      // Convert.ToUInt32 writes true as 1 and false as 0.
      DataSource.IniFile.SetDWORD("Configuration", "EnableMD5Hashing", Convert.ToUInt32(Value));
    }
  }
}
