/*
 * Always-visible boolean tied to GenesisSettings.DaylightOffset. Store is empty, so the value is
 * written only by Save, which also saves both settings stores.
 */
using Exodus.Configuration;
using Exodus.Connector;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class DaylightOffset : SettingsValue<bool>
  {
    public override bool Visible
    {
      get { return true; }
    }

    public override void Initialize()
    {
      Value = GenesisSettings.DaylightOffset;
    }

    protected override void Store()
    {
      // Does nothing.
    }

    public void Save()
    {
      GenesisSettings.DaylightOffset = Value;

      Properties.Settings.Default.Save();
      DataSource.IniFile.Save();
    }
  }
}
