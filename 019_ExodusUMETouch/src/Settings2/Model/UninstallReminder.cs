/*
 * Boolean kept in the Configuration/UseSPUninstallMsg DWORD, shown only when the application type
 * is PCLab.
 */
using System;
using Exodus.Connector;
using Exodus.Types;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class UninstallReminder : SettingsValue<bool>
  {
    public override bool Visible
    {
      get { return Properties.Settings.Default.ApplicationType == ApplicationType.PCLab; }
    }

    public override void Initialize()
    {
      Value = SettingsModel.ToBool(DataSource.IniFile.GetDWORD("Configuration", "UseSPUninstallMsg"));
    }

    protected override void Store()
    {
      // Convert.ToUInt32 writes true as 1 and false as 0.
      DataSource.IniFile.SetDWORD("Configuration", "UseSPUninstallMsg", Convert.ToUInt32(Value));
    }
  }
}
