/*
 * Implements IAutoDetectGuiProvider with every member empty, so state connection, event
 * registration, detection results and UI prompts all have no effect.
 */
using System.Collections.Generic;
using IPhoneModelsContainer = Exodus.Types.IPhoneModelsContainer;

namespace Exodus.UMETouch.Helpers.AutoDetectGuiProvider
{
  public class DisabledlAutoDetectGuiProvider : IAutoDetectGuiProvider
  {
    public void ConnectToState()
    {
    }
    public void DisconnectFromState()
    {
    }
    public void RegisterToAutodetectEvents()
    {
    }
    public void UnRegisterFromAutodetectEvents()
    {
    }

    public void OnBeforeAutodetectStarted()
    {
    }
    public void OnDetectDisconnect()
    {
    }
    /// <summary>
    /// The models list is neither read nor stored.
    /// </summary>
    public void OnDetectSuccess(IList<IPhoneModelsContainer> modelsContainers)
    {
    }
    public void OnDetectFailure()
    {
    }
    public void StartHandlingEvents()
    {
    }

    public void ShowUIPrompt()
    {
    }
  }
}
