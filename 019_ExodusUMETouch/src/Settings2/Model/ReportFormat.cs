/*
 * Chooses the Normal or Compact report template and keeps its list position in the
 * Configuration/ReportTemplate DWORD.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Exodus.Connector;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class ReportFormat : SingleItemSelector<string>
  {
     public override bool Visible
    {
      get { return Properties.Settings.Default.AllowFeature_TabReportsSettings; } 
    }

    public override void Initialize()
    {
      // Position 0 is Normal and 1 is Compact; the stored number depends on this order.
      Items = new List<string>
      {
        Strings.TabReportsSettings_PropertyReportTemplateNormal,
        Strings.TabReportsSettings_PropertyReportTemplateCompact
      };

      // A stored value above 1 makes the indexing throw ArgumentOutOfRangeException.
      var index = (int)(uint)DataSource.IniFile.GetDWORD("Configuration", "ReportTemplate");
      SelectedItem = Items.ToList()[index];

    }

    protected override void Store()
    {
      // -1 means the selection is not one of the two strings.
      var sched_idx = Items.ToList().IndexOf(SelectedItem);
      Trace.Assert(sched_idx > -1);

      DataSource.IniFile.SetDWORD("Configuration", "ReportTemplate", (uint)sched_idx);     
    }
  }
}
