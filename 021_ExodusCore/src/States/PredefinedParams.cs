/*
 * Holds one immutable flag, AreUsed. The copy constructor reads it from another instance, which
 * must not be null.
 */
namespace Exodus.Core.States
{
    public class PredefinedParams
    {
        public readonly bool AreUsed;

        public PredefinedParams(bool areUsed)
        {
            AreUsed = areUsed;
        }

        public PredefinedParams(PredefinedParams predefinedParams)
            : this(predefinedParams.AreUsed)
        {
        }
    }
}
