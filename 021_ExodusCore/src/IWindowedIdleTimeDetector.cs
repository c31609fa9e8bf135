/*
 * Extends the idle-time detector contract with a read-only IsInWindow flag.
 */
namespace Exodus.Core {
    public interface IWindowedIdleTimeDetector: IIdleTimeDetector {
        bool IsInWindow { get; }
    }
}
