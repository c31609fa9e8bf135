/*
 * Chooses how extraction notes appear in reports and keeps the choice's list position in the
 * Configuration/ReportNotesMask DWORD.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Exodus.Connector;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class ExtractionNoteModes : SingleItemSelector<string>
  {
    public override bool Visible
    {
      get { return Properties.Settings.Default.AllowFeature_TabReportsSettings; } 
    }

    public override void Initialize()
    {
      // The stored number is the position in this list: 0 disabled, 1 embedded, 2 separated.
      // Reordering the list changes what stored values mean.
      Items = new List<string>
      {
        Strings.TabReportsSettings_PropertyExtractionNoteMods_Disable,
        Strings.TabReportsSettings_PropertyExtractionNoteMods_EmbeddedNotes,
        Strings.TabReportsSettings_PropertyExtractionNoteMods_SeparatedNotes
      };

      // A stored value above 2 makes the indexing throw ArgumentOutOfRangeException.
      var index = (int)(uint)DataSource.IniFile.GetDWORD("Configuration", "ReportNotesMask");
      SelectedItem = Items.ToList()[index];
    }

    protected override void Store()
    {
      // -1 means the selection is not one of the three strings.
      var sched_idx = Items.ToList().IndexOf(SelectedItem);
      Trace.Assert(sched_idx > -1);

      DataSource.IniFile.SetDWORD("Configuration", "ReportNotesMask", (uint) sched_idx); 

    }
  }
}
