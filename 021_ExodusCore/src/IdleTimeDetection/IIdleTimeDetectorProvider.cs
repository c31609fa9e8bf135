/*
 * Exposes an idle-time detector through a single read-only property.
 */
namespace Exodus.Core.IdleTimeDetection
{
    public interface IIdleTimeDetectorProvider
    {
        IIdleTimeDetector IdleTimeDetector { get; }
    }
}
