/*
 * Event data carrying the phone model containers found by auto-detection, passed on unchanged.
 */
namespace Exodus.Core.States.Ufed
{
  using System;
  using System.Collections.Generic;

  using Exodus.Types;

  public class AutoDetectionEventArgs : EventArgs
  {
    public IList<IPhoneModelsContainer> ModelsContainers { get; protected set; }

    public AutoDetectionEventArgs( IList<IPhoneModelsContainer> modelsContainers )
    {
      ModelsContainers = modelsContainers;
    }
  }
}
