/*
 * Holds help text for the source side, generated on each entry from the current transfer setup
 * under the external extraction support category; the UI reads it through Message.
 */
namespace Exodus.Core.States.Ufed
{
  using Exodus.Connector;
  using Exodus.Types;

  public class StateExtractSupportedExternal : StateWithUi
  {
    public StateExtractSupportedExternal( StateConstructionData stateConstructionData )
      : base( stateConstructionData )
    { }

    public string Message { get; private set; }

    public override void OnStateEntry()
    {
      base.OnStateEntry();

      Message = HelpProvider.GenerateHelp( Context.TransferSetup, Side.Source, GenerateHelpFor.State, HelpCategoryId.ExtractSupportedExternal, true );
    }
  }
}
