/*
 * Always-visible setting holding the list of custom report fields, loaded from and saved to
 * forensic.ini through ReportCustomFields.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Exodus.Connector;
using Exodus.Core.Configuration;

namespace Exodus.UMETouch.Settings2.Model
{
  public class ReportCustomFieldsSetting : SettingsValue<IList<ReportCustomField>> {
    public override bool Visible
    {
      get { return true; }
    }

    public override void Initialize()
    {
      IniFile forensicIni = new IniFile("forensic.ini", null);

      if (forensicIni.Load())
      {
        Value = ReportCustomFields.LoadReportCustomFields(forensicIni, DataSource.IniFile);
      }
      else
      {
        // When the file cannot be loaded, Value keeps whatever it held before.
        Trace.Fail("forensicIni.Load() failed");
      }
    }

    protected override void Store()
    {
      // Store opens and loads a new IniFile of its own rather than reusing one from Initialize.
      var forensicIni = new IniFile("forensic.ini", null);

      // If loading fails, Store writes nothing and reports nothing.
      if (forensicIni.Load())
      {
        ReportCustomFields.SaveReportCustomFields(forensicIni, DataSource.IniFile, Value);
      }
    }

  }
}
