/*
 * USB generations mapped to zero-based values: One is 0 and Two is 1.
 */
namespace Exodus.Core {
    public enum UsbVersion {
        One = 0,
        Two = 1
    }
}
