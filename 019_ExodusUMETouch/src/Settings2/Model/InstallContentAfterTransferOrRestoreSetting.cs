/*
 * Boolean setting backed by ContentPackHelper.InstallContentAfterTransferOrRestore, visible only
 * while media content distribution is enabled.
 */
using Exodus.Core.Helpers;

namespace Exodus.UMETouch.Settings2.Model
{
  public class InstallContentAfterTransferOrRestoreSetting : SettingsValue<bool>
  {
    public override bool Visible
    {
      get
      {
        return ContentPackHelper.MediaContentDistributionEnabled;
      }
    }

    public override void Initialize()
    {
      Value = ContentPackHelper.InstallContentAfterTransferOrRestore;
    }

    protected override void Store()
    {
      // Value is read once, so the logged value and the stored value are the same reading.
      var value = Value;
      SettingsModel.Log.InfoFormat(
        "InstallContentAfterTransferOrRestoreSetting.Store - setting InstallContentAfterTransferOrRestore to: {0}",
        value);
      ContentPackHelper.InstallContentAfterTransferOrRestore = value;
    }
  }
}
