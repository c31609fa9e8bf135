/*
 * Boolean report option kept in the Configuration/CreateMD5ListFile DWORD and visible when the
 * reports settings tab feature is allowed.
 */
using System;
using Exodus.Connector;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class CreateMD5ListFile : SettingsValue<bool>
  {
    public override bool Visible
    {
      get { return Properties.Settings.Default.AllowFeature_TabReportsSettings; } 
    }

    public override void Initialize()
    {
      Value = SettingsModel.ToBool(DataSource.IniFile.GetDWORD("Configuration", "CreateMD5ListFile"));
    }

    protected override void Store()
    {
      // Convert.ToUInt32 writes true as 1 and false as 0.
      DataSource.IniFile.SetDWORD("Configuration", "CreateMD5ListFile", Convert.ToUInt32(Value));
    }
  }
}
