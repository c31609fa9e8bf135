/*
 * Construction data that adds a diagnostics phone manager to the base data, which is passed on to
 * the base constructor unchanged.
 */
namespace Exodus.Core.States.Ufed.ExtractTypes.Logical
{
  using Exodus.Core.States.Diagnostics;

  public class StateExtractSimData : SuperStateConstructionData
  {
    public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

    public StateExtractSimData( SuperStateConstructionData baseData, IDiagnosticsPhoneManager diagnosticsPhoneManager ) : base( baseData )
    {
      DiagnosticsPhoneManager = diagnosticsPhoneManager;
    }
  }
}
