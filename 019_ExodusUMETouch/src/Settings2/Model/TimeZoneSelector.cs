/*
 * Offers a time zone picked from a fixed table of display names, each paired with its offset from
 * GMT in minutes. Initialize lists the names in table order, selects GMT London as the default,
 * then switches to the name stored in GenesisSettings.TimeZone if it matches an entry. Store does
 * nothing; Save writes the chosen name and offset back, saves both settings stores and pushes the
 * offset to the system time zone. FindOffsetByName turns a stored name into its minutes.
 */
using System.Linq;
using Exodus.Configuration;
using Exodus.Connector;
using Exodus.Types;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public class TimeZoneSelector : SingleItemSelector<string>
  {
    /// <summary>
    /// The name strings are both what the user sees and what is saved in GenesisSettings.TimeZone.
    /// Renaming an entry means an earlier saved name no longer matches, and the selection falls
    /// back to GMT London. Each offset is hours times 60 plus minutes, carrying the sign. For
    /// example, "GMT+05:45 Kathmandu" is 5*60+45 = 345 and "GMT-04:30 Caracas" is -270. Lookups
    /// return the first match, so names must stay unique.
    /// </summary>
    private static Record[] data = new[]
                                     {
                                       new Record("GMT-12:00 Kwajalein", -720),
                                       new Record("GMT-11:00 Samoa, Midway", -660),
                                       new Record("GMT-10:00 Hawaii", -600),
                                       new Record("GMT-09:00 Alaska", -540),
                                       new Record("GMT-08:00 Pacific US", -480),
                                       new Record("GMT-08:00 Tijuana", -480),
                                       new Record("GMT-07:00 Arizona", -420),
                                       new Record("GMT-07:00 Chihuahua", -420),
                                       new Record("GMT-07:00 Mountain US", -420),
                                       new Record("GMT-06:00 Central America", -360),
                                       new Record("GMT-06:00 Central US", -360),
                                       new Record("GMT-06:00 Mexico Sity", -360),
                                       new Record("GMT-06:00 Saskatchewan", -360),
                                       new Record("GMT-05:00 Bogota", -300),
                                       new Record("GMT-05:00 Eastern US", -300),
                                       new Record("GMT-05:00 Indiana (USA)", -300),
                                       new Record("GMT-04:30 Caracas", -270),
                                       new Record("GMT-04:00 Atlantic", -240),
                                       new Record("GMT-04:00 La Paz", -240),
                                       new Record("GMT-04:00 Manaus", -240),
                                       new Record("GMT-04:00 Santiago", -240),
                                       new Record("GMT-03:30 Newfoundland", -210),
                                       new Record("GMT-03:00 Brasilia", -180),
                                       new Record("GMT-03:00 Buenos Aires", -180),
                                       new Record("GMT-03:00 Greenland", -180),
                                       new Record("GMT-03:00 Montevideo", -180),
                                       new Record("GMT-02:00 Mid-Atlantic", -120),
                                       new Record("GMT-01:00 Azores", -60),
                                       new Record("GMT-01:00 Cape Verde", -60),
                                       new Record("GMT Casablanka", 0),
                                       new Record("GMT London", 0),
                                       new Record("GMT+01:00 Prague, Budapest", 60),
                                       new Record("GMT+01:00 Warsaw", 60),
                                       new Record("GMT+01:00 Paris, Madrid", 60),
                                       new Record("GMT+01:00 Berlin, Rome", 60),
                                       new Record("GMT+01:00 W Central Africa", 60),
                                       new Record("GMT+01:00 Windhoek", 60),
                                       new Record("GMT+02:00 Minsk", 120),
                                       new Record("GMT+02:00 Cairo", 120),
                                       new Record("GMT+02:00 Amman", 120),
                                       new Record("GMT+02:00 Beirut", 120),
                                       new Record("GMT+02:00 Jerusalem", 120),
                                       new Record("GMT+02:00 Athens, Bucharest", 120),
                                       new Record("GMT+02:00 Helsinki, Sofia", 120),
                                       new Record("GMT+02:00 Pretoria", 120),
                                       new Record("GMT+03:00 Baghdad", 180),
                                       new Record("GMT+03:00 Kuwait", 180),
                                       new Record("GMT+03:00 Moscow", 180),
                                       new Record("GMT+03:00 Nairobi", 180),
                                       new Record("GMT+03:00 Tbilisi", 180),
                                       new Record("GMT+03:30 Tehran", 210),
                                       new Record("GMT+04:00 Abu Dhabi", 240),
                                       new Record("GMT+04:00 Baku", 240),
                                       new Record("GMT+04:00 Yerevan", 240),
                                       new Record("GMT+04:30 Kabul", 270),
                                       new Record("GMT+05:00 Ekaterinburg", 300),
                                       new Record("GMT+05:00 Islamabad", 300),
                                       new Record("GMT+05:30 New Delhi", 330),
                                       new Record("GMT+05:30 Sri Lanka", 330),
                                       new Record("GMT+05:45 Kathmandu", 345),
                                       new Record("GMT+06:00 Almaty", 360),
                                       new Record("GMT+06:00 Astana, Dhaka", 360),
                                       new Record("GMT+06:30 Yangon", 390),
                                       new Record("GMT+07:00 Bangkok", 420),
                                       new Record("GMT+07:00 Krasnoyarsk", 420),
                                       new Record("GMT+08:00 Beijing, Hong Kong", 480),
                                       new Record("GMT+08:00 Irkutsk", 480),
                                       new Record("GMT+08:00 Singapore", 480),
                                       new Record("GMT+08:00 Perth", 480),
                                       new Record("GMT+08:00 Taipei", 480),
                                       new Record("GMT+09:00 Tokyo", 540),
                                       new Record("GMT+09:00 Seoul", 540),
                                       new Record("GMT+09:00 Yakutsk", 540),
                                       new Record("GMT+09:30 Adelaide", 570),
                                       new Record("GMT+09:30 Darwin", 570),
                                       new Record("GMT+10:00 Brisbane", 600),
                                       new Record("GMT+10:00 Melborne, Sydney", 600),
                                       new Record("GMT+10:00 Guam", 600),
                                       new Record("GMT+10:00 Hobart", 600),
                                       new Record("GMT+10:00 Vladivostok", 600),
                                       new Record("GMT+11:00 New Caledonia", 660),
                                       new Record("GMT+12:00 New Zealand", 720),
                                       new Record("GMT+12:00 Fiji, Kamchatka", 720),
                                     };

    /// <summary>
    /// Linear scan using ordinal, case-sensitive string equality. Returns -1 when no entry matches.
    /// </summary>
    private int FindIndexByName(string name)
    {
      for (int i = 0; i < data.Length; i++)
      {
        // Indexing data with the -1 result throws IndexOutOfRangeException, so callers rely on the
        // name being in the table.
        if (data[i].Name == name)
          return i;
      }

      return -1;
    }

    public override bool Visible
    {
      get { return true; }
    }

    public override void Initialize()
    {
      // Items keeps table order, so a position in Items is also a position in data.
      var items = data.Select(d => d.Name).ToList();

      Items = items;
      // This default is assigned with EnableOnChangeEvent left as it is; only the stored-value
      // assignment below turns it off.
      SelectedItem = items[FindIndexByName("GMT London")]; // Default value.

      string value = GenesisSettings.TimeZone;

      // A null or empty stored name keeps GMT London.
      if (string.IsNullOrEmpty(value))
        return;

      int index = FindIndexByName(value);

      // An unknown stored name also keeps GMT London.
      if (index != -1)
      {
        try
        {
          EnableOnChangeEvent = false;

          SelectedItem = data[index].Name;
        }
        finally
        {
          // The finally turns events back on even if the setter throws.
          EnableOnChangeEvent = true;
        }
      }
    }

    protected override void Store()
    {
      // Does nothing.
    }

    public void Save()
    {
      // If SelectedItem is not a table name, the lookup gives -1 and this line throws.
      Record record = data[FindIndexByName(SelectedItem)];
      GenesisSettings.TimeZone = record.Name;
      GenesisSettings.TimeZoneOffset = record.Value;

      Properties.Settings.Default.Save();
      DataSource.IniFile.Save();

      // The bias is the negated offset. For example, GMT+02:00 (120) gives a bias of -120 and
      // GMT-05:00 (-300) gives 300.
      SystemRegionalSettings.SetTimeZone(new SystemRegionalSettings.TimeZoneInformation { bias = -1 * record.Value });
    }

    internal int FindOffsetByName(string timeZoneName)
    {
      return data[FindIndexByName(timeZoneName)].Value;
    }

    /// <summary>
    /// Pairs a time zone display name with its offset from GMT in minutes.
    /// </summary>
    private class Record
    {
      public string Name { get; set; }
      public int Value { get; set; }

      public Record(string name, int value)
      {
        Name = name;
        Value = value;
      }
    }
  }
}
