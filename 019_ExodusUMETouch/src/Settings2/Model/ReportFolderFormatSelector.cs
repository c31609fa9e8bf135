/*
 * Chooses one of two report folder naming templates and keeps its position in the list as the
 * Configuration/ReportFolderTemplate DWORD.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Exodus.Connector;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class ReportFolderFormatSelector : SingleItemSelector<string>
  {
     public override bool Visible
    {
      get { return Properties.Settings.Default.AllowFeature_TabReportsSettings; } 
    }
    
    public override void Initialize()
    {
      // The stored number is a position in this list: 0 is Model_Serial_YYYY_MM_DD and 1 is
      // YYYYMMDD_Model_Serial. Reordering the list changes the meaning of stored values.
      Items = new List<string>
      {
        Strings.TabReportsSettings_PropertyReportFolderTemplate_Model_Serial_YYYY_MM_DD,
        Strings.TabReportsSettings_PropertyReportFolderTemplate_YYYYMMDD_Model_Serial
      };

      // A stored value above 1 makes the indexing throw ArgumentOutOfRangeException.
      var index = (int) (uint) DataSource.IniFile.GetDWORD("Configuration", "ReportFolderTemplate");
      SelectedItem = Items.ToList()[index];
    }

    protected override void Store()
    {
      // IndexOf returns -1 when SelectedItem is not one of the two strings.
      var index = Items.ToList().IndexOf(SelectedItem);
      Trace.Assert(index > -1);

      DataSource.IniFile.SetDWORD("Configuration", "ReportFolderTemplate", (uint) index);     
    }
  }
}
