/*
 * Chooses the reporting client application among all ReportingClientApp values, shown only for
 * PCLab when HardwareDescriptor.IsPc is false. The choice is read from and written through
 * ReportingClientSettings.
 */
using System.Linq;
using Exodus.Core;
using Exodus.Core.Configuration;
using Exodus.Types;
using Exodus.Types.ConfigurationEnums;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class ReportingClient : SingleItemSelector<ReportingClientApp>
  {
    public override bool Visible
    {
      get
      {
        return Properties.Settings.Default.ApplicationType == ApplicationType.PCLab && HardwareDescriptor.IsPc == false;
      }
    }

    public override void Initialize()
    {
      // Every enum member is offered, in declared order.
      Items = System.Enum.GetValues(typeof(ReportingClientApp)).OfType<ReportingClientApp>();
      SelectedItem = ReportingClientSettings.ClientApp;
    }

    protected override void Store()
    {
      ReportingClientSettings.SetClientApp(SelectedItem);
    }
  }
}
