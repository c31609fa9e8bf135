/*
 * Declares control of auto-detection, switched on or off per side, with busy and enabled queries
 * per side.
 */
using System;
using Exodus.Types;

namespace Zalvetor.Exodus.Devices.AutoDetect
{
    public interface IAutoDetectManager : IDisposable
    {
        void Initialize();
        void Enable(Side side);
        void Disable(Side side);
        bool IsBusy(Side side);
        bool IsEnabled(Side side);
    }
}
