/*
 * Possible outcomes of polling for a device; values are implicit, so DeviceFound is 3.
 */
namespace Exodus.Core {
    public enum PollResult {
        DeviceNotFound, DeviceError, WrongUsbVersion, DeviceFound
    }
}
