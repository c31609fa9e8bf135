/*
 * Chooses 12- or 24-hour time from the TimeFormatEnum values, backed by the integer
 * GenesisSettings.TimeFormat. Store does nothing; Save writes the choice, saves both settings
 * stores and then updates the system time format.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Exodus.Configuration;
using Exodus.Connector;
using Exodus.Types;
using Exodus.Types.ConfigurationEnums;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class TimeFormatFormatSelector : SingleItemSelector<TimeFormatEnum>
  {
    /// <summary>
    /// Enum.GetValues returns a TimeFormatEnum array, so the cast succeeds; it repeats a value for
    /// each of its names (H24 and HH24H), so each format is listed once.
    /// </summary>
    private static readonly IEnumerable<TimeFormatEnum> possibleValues = (System.Enum.GetValues(typeof (TimeFormatEnum)) as IEnumerable<TimeFormatEnum>).Distinct();

    public override bool Visible
    {
      get { return true; }
    }

    public override void Initialize()
    {
      int timeFormat = GenesisSettings.TimeFormat;
      Items = possibleValues;
      // Any stored number other than 12, including 0, selects HH24H.
      SelectedItem = timeFormat == 12 ? TimeFormatEnum.HH12H : TimeFormatEnum.HH24H;
    }

    protected override void Store()
    {
      // Does nothing.
    }

    /// <summary>
    /// Returns the Description attribute text of the value's own (first) member, or the member name when it has none.
    /// </summary>
    public string ToTimeFormatString(TimeFormatEnum value)
    {
      var fieldInfo = value.GetType().GetField(value.FirstName());

      var attributes = (DescriptionAttribute[]) fieldInfo
        .GetCustomAttributes(typeof (DescriptionAttribute), false);

      return attributes.Length > 0 ? attributes[0].Description : value.ToString();
    }

    public void Save()
    {
      // The enum's numeric value is stored as is. The system format changes only if that number is
      // 12 or 24.
      GenesisSettings.TimeFormat = (int) SelectedItem;

      Properties.Settings.Default.Save();
      DataSource.IniFile.Save();

      if (GenesisSettings.TimeFormat == 12)
        SystemRegionalSettings.SetTimeFormat(SystemRegionalSettings.TimeFormatType.TimeFormat12HH);

      if (GenesisSettings.TimeFormat == 24)
        SystemRegionalSettings.SetTimeFormat(SystemRegionalSettings.TimeFormatType.TimeFormat24HH);
    }
  }
}
