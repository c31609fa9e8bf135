/*
 * Boolean kept in the Configuration/EnableThumbnails DWORD. Visible is always false, yet the value
 * is still loaded and stored.
 */
using System;
using Exodus.Connector;

namespace Exodus.UMETouch.Settings2.Model
{
  public class ReprotThumbnails : SettingsValue<bool>
  {
    public override bool Visible
    {
      get { return false; }
    }

    public override void Initialize()
    {
      Value = SettingsModel.ToBool(DataSource.IniFile.GetDWORD("Configuration", "EnableThumbnails"));
    }

    protected override void Store()
    {
      // Convert.ToUInt32 writes true as 1 and false as 0.
      DataSource.IniFile.SetDWORD("Configuration", "EnableThumbnails", Convert.ToUInt32(Value));
    }
  }
}
