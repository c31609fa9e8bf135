/*
 * Runs a device tool as a two-step sub machine: the tool selection state moves to the tool
 * execution state on ToolSelected. The execution state reports the results, and its completion
 * trigger is exposed again as RunToolCompleted for the enclosing machine.
 */
namespace Exodus.Core.States.Ufed.ExtractTypes
{
  using System;

  using Exodus.Core.States.Operations;

  public class StateRunToolStates : StateCollection
  {
    public StateSelectTool SelectTool;
    public StateDoTool DoTool;
  }

  public class StateRunTool : OperationSuperState<StateRunToolStates, SuperStateConstructionData>
  {
    public static readonly Trigger RunToolCompleted = StateDoTool.ToolCompleted;
    
    private StateDoTool stateDoTool;

    public StateRunTool( SuperStateConstructionData stateConstructionData ) : base( stateConstructionData )
    {
    }

    protected override StateRunToolStates InitializeStates( SuperStateConstructionData stateConstructionData )
    {
      //it has to be created before any operating stuff in order result reporting to work right
      stateDoTool = new StateDoTool(stateConstructionData);

      return new StateRunToolStates { SelectTool = new StateSelectTool( stateConstructionData ), DoTool = stateDoTool };
    }

    protected override void ConfigureStates( StateRunToolStates states )
    {
      // Uses the field, which is the same instance placed in states.DoTool.
      SM.Configure( states.SelectTool ).Permit( StateSelectTool.ToolSelected, stateDoTool );
    }
 
    protected override Func<IState> GetInitialState( StateRunToolStates states )
    {
      return () => states.SelectTool;
    }

    protected override IStateOperationBase GetResultsReportingState()
    {
      return stateDoTool;
    }
  } 
}
