/*
 * Boolean setting that loads from and stores to GenesisSettings.EnableFixedNumbers.
 */
using Exodus.Configuration;
using Exodus.Types;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class FixedNumberSetting : SettingsValue<bool>
  {
    public override bool Visible
    {
      get
      {
        // Shown only when both hold: the application type is Physical and the AddFixedNumber
        // feature flag is on.
        return (Properties.Settings.Default.ApplicationType == ApplicationType.Physical) &&
               Properties.Settings.Default.AllowFeature_AddFixedNumber;
      }
    }

    public override void Initialize()
    {
      Value = GenesisSettings.EnableFixedNumbers;
    }

    protected override void Store()
    {
      GenesisSettings.EnableFixedNumbers = Value;
    }
  }
}
