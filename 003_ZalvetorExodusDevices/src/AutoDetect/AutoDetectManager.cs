using System.Collections.Generic;
using Exodus.Types;

namespace Zalvetor.Exodus.Devices.AutoDetect
{
    /// <summary>
    /// Keeps, per side, whether auto-detection of a connected phone is enabled; Initialize enables
    /// both sides. No auto-detector (the phone identification behind IAutoDetector) is present, so
    /// no detection is ever running and no side is busy.
    /// </summary>
    internal class AutoDetectManager : IAutoDetectManager
    {
        private readonly HashSet<Side> _enabledSides = new HashSet<Side>();

        public void Initialize()
        {
            lock (_enabledSides)
            {
                _enabledSides.Add(Side.Source);
                _enabledSides.Add(Side.Target);
            }
        }

        public void Enable(Side side)
        {
            lock (_enabledSides)
            {
                _enabledSides.Add(side);
            }
        }

        public void Disable(Side side)
        {
            lock (_enabledSides)
            {
                _enabledSides.Remove(side);
            }
        }

        public bool IsEnabled(Side side)
        {
            lock (_enabledSides)
            {
                return _enabledSides.Contains(side);
            }
        }

        public bool IsBusy(Side side)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }
}
