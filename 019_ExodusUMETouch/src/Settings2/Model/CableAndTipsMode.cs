using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.UMETouch.Settings2.Model
{
  /// <summary>
  /// Chooses the cable-to-tip mapping mode from the CableTipMappingOption values other than
  /// FutureVersions. It reads the mode from Settings.Default and writes it to both Settings.Default
  /// and CableNameMapping.
  /// </summary>
  public class CableAndTipsMode : SingleItemSelector<CableTipMappingOption>
  {
    public override void Initialize()
    {
      var values =
        ((IEnumerable<CableTipMappingOption>) System.Enum.GetValues(typeof (CableTipMappingOption)))
          .Cast<CableTipMappingOption>().ToList();

      // Remove FutureVersions value as this is not - yet - supported.
      values.Remove(CableTipMappingOption.FutureVersions);

      Items = values;

      SetSelectedItem();
    }

    protected void SetSelectedItem()
    {
      // A stored FutureVersions is still selected even though it is not in Items.
      SelectedItem = Exodus.Core.Properties.Settings.Default.CableToTipMappingMode;
    }

    protected override void Store()
    {
      // Both places are updated, so the saved setting and the live CableNameMapping mode agree.
      Exodus.Core.Properties.Settings.Default.CableToTipMappingMode = SelectedItem;
      CableNameMapping.CableTipMappingMode = SelectedItem;
    }
  }
}
