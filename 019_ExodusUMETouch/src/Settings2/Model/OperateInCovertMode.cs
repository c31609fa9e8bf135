/*
 * Boolean kept in the Configuration/ChangeClientNameToOEM DWORD, shown only for the PCLab
 * application type.
 */
using System;
using Exodus.Connector;
using Exodus.Types;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class OperateInCovertMode : SettingsValue<bool>
  {
    public override bool Visible
    {
      get { return Properties.Settings.Default.ApplicationType == ApplicationType.PCLab; }
    }

    public override void Initialize()
    {
      Value = SettingsModel.ToBool(DataSource.IniFile.GetDWORD("Configuration", "ChangeClientNameToOEM"));
    }

    protected override void Store()
    {
      // Convert.ToUInt32 writes true as 1 and false as 0.
      DataSource.IniFile.SetDWORD("Configuration", "ChangeClientNameToOEM", Convert.ToUInt32(Value));
    }
  }
}
