/*
 * Always-visible boolean setting that reads from and writes to GenesisSettings.SetLastNameFirst.
 */
using Exodus.Configuration;

namespace Exodus.UMETouch.Settings2.Model
{
  public class SwapFirstAndLastName : SettingsValue<bool>
  {
    public override bool Visible
    {
      get { return true; } 
    }

    public override void Initialize()
    {
      Value = GenesisSettings.SetLastNameFirst;
    }

    protected override void Store()
    {
      GenesisSettings.SetLastNameFirst = Value;
    }
  }
}
