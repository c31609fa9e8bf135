/*
 * Callback signatures for autodetect results: the single and multiple variants each come in fit
 * and unfit forms, and the unfit forms also carry an UnfitReason.
 */
using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.States
{
    public delegate void SingleFitDelegate(IPhoneModelsContainer modelsContainer);
    public delegate void SingleUnfitDelegate(UnfitReason reason, IPhoneModelsContainer unfitModelsContainer);

    public delegate void MultipleFitDelegate(IList<IPhoneModelsContainer> modelsContainers);
    public delegate void MultipleUnfitDelegate(UnfitReason reason, IList<IPhoneModelsContainer> unfitModelsContainer);
}
