/*
 * String setting for the local extraction folder, backed by
 * PhoneDataLocationConfiguration.LocalPath and visible only while LocalAllowed is true.
 */
using Exodus.Core;

namespace Exodus.UMETouch.Settings2.Model
{
  public class ExtractionLocation : SettingsValue<string>
  {
    public override bool Visible
    {
      get { return PhoneDataLocationConfiguration.LocalAllowed; }
    }

    /// <summary>
    /// Both accessors pass straight through to the base Value.
    /// </summary>
    public override string Value
    {
      get { return base.Value; }
      set { base.Value = value; }
    }

    public override void Initialize()
    {
      Value = PhoneDataLocationConfiguration.LocalPath;
    }

    protected override void Store()
    {
      PhoneDataLocationConfiguration.LocalPath = Value;
    }
  }
}
