/*
 * Offers three date patterns tied to the DMY, MDY or YMD code kept in GenesisSettings.DateFormat.
 * Initialize turns the stored code into a pattern. Store does nothing, so the choice is only
 * written by Save, which also sets the system date format and saves both settings stores.
 */
using System.Diagnostics;
using System.Linq;
using Exodus.Configuration;
using Exodus.Connector;
using Exodus.Types;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class DateFormatFormatSelector : SingleItemSelector<string>
  {
    /// <summary>
    /// Positions 0, 1 and 2 must stay in step with the cases in Save and the indexes in Initialize.
    /// </summary>
    private static readonly string[] possibleValues = {"dd/MM/yyyy", "MM/dd/yyyy", "yyyy/MM/dd"};

    public override bool Visible
    {
      get { return true; }
    }

    public override void Initialize()
    {
      string r = GenesisSettings.DateFormat;

      Items = possibleValues;

      // With no stored code, yyyy/MM/dd is selected.
      if (string.IsNullOrEmpty(r))
        SelectedItem = Items.ToList()[2];
      else
      {
        // Codes are compared after lower-casing, so "DMY" and "dmy" both select dd/MM/yyyy.
        if (r.ToLower() == "dmy")
          SelectedItem = Items.ToList()[0];
        else if (r.ToLower() == "mdy")
          SelectedItem = Items.ToList()[1];
        else if (r.ToLower() == "ymd")
          SelectedItem = Items.ToList()[2];
        else  
          Trace.Fail("invalid DateFormat from genesis.ini " + r);
      }
    }

    protected override void Store()
    {
      // does nothing.
    }

    /// <summary>
    /// Saves 
    /// </summary>
    public void Save()
    {
      // The selected string must match one of the patterns exactly. For example, "MM/dd/yyyy"
      // gives 1, which stores "MDY".
      int index = System.Array.IndexOf(possibleValues, SelectedItem);

      switch (index)
      {
        case 0:
          GenesisSettings.DateFormat = "DMY";
          SystemRegionalSettings.SetDateFormat(SystemRegionalSettings.DateFormatType.DateFormatDD_MM_YYYY);
          break;
        case 1:
          GenesisSettings.DateFormat = "MDY";
          SystemRegionalSettings.SetDateFormat(SystemRegionalSettings.DateFormatType.DateFormatMM_DD_YYYY);
          break;
        case 2:
          GenesisSettings.DateFormat = "YMD";
          SystemRegionalSettings.SetDateFormat(SystemRegionalSettings.DateFormatType.DateFormatYYYY_MM_DD);
          break;
        default:
          Trace.Fail("Invalid SelectedItem index=" + index);
          break;
      }

      // Both stores are saved even when the index was invalid and nothing changed.
      Properties.Settings.Default.Save();
      DataSource.IniFile.Save();
    }
  }
}
