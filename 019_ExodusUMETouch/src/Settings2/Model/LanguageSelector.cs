/*
 * Selects a language as a CultureInfo from a list built out of a configured string collection. The
 * shared Initialize asks the subclass for its language names, turns them into distinct cultures,
 * puts neutral English first if it is missing, and then lets the subclass select the current
 * language. ReportLanguage and InterfaceLanguage differ only in which collection, GenesisIni field
 * and id conversion they use.
 */
using System.Globalization;
using System.Linq;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Settings2.Model
{
  public abstract class LanguageSelector : SingleItemSelector<CultureInfo>
  {
    protected abstract void SetSelectedItem();
    protected abstract System.Collections.Specialized.StringCollection GetLanguages();
    protected abstract override void Store();

    public override void Initialize()
    {
      var languages = GetLanguages();
      // Distinct drops repeated cultures, so a language listed twice appears once.
      var languagesCultureInfo = LocalizationHelpers.GetCultureInfoCollection(languages).Distinct();

      var languagesList = languagesCultureInfo.ToList();

      // English is always available.
      var en = CultureInfo.GetCultureInfo("en");
      // Contains compares cultures by name, so "en-US" in the list does not count as neutral "en",
      // and "en" is still added.
      if (languagesList.Contains(en) == false)
        languagesList.Insert(0,en);

      Items = languagesList;

      // Items must be set before this call. The setter does not check that the selected culture is
      // in Items.
      SetSelectedItem();
    }
  }

  public class ReportLanguage : LanguageSelector
  {
    public override bool Visible
    {
      get
      {
        return Properties.Settings.Default.AllowFeature_TabReportsSettings;
      } 
    }

    protected override void SetSelectedItem()
    {
      SelectedItem = LocalizationHelpers.ToCultureInfo(GenesisIni.UserInterface.UfedReportLanguageId);
    }

    protected override System.Collections.Specialized.StringCollection
      GetLanguages()
    {
      return Properties.Settings.Default.AdditionalReportLanguages;
    }

    protected override void Store()
    {
      // The chosen culture is turned back into the numeric report language id that GenesisIni
      // keeps.
      GenesisIni.UserInterface.UfedReportLanguageId = LocalizationHelpers.ToUme36ReportLanguageId(SelectedItem);
    }
  }

  public class InterfaceLanguage : LanguageSelector
  {
    protected override System.Collections.Specialized.StringCollection
      GetLanguages()
    {
      return Properties.Settings.Default.AdditionalLanguages;
    }

    protected override void SetSelectedItem()
    {
      SelectedItem = LocalizationHelpers.ToCultureInfo(GenesisIni.UserInterface.LanguageId);
    }

    protected override void Store()
    {
      // The chosen culture is turned into the numeric UI language id kept in GenesisIni.
      GenesisIni.UserInterface.LanguageId = LocalizationHelpers.ToUme36UiLanguageId(SelectedItem);
    }
  }
}
