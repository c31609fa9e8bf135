/*
 * Result codes of the native mobile-device library (AMDevice*, AFC*) as the wrapper compares them.
 */
namespace MobileDevice.Apple
{
    public enum _MD_ERR
    {
        MD_ERROR_SUCCESS = 0,
        // The directory code spells success this way; both names stand for the same code.
        MD_E_SUCCESS = MD_ERROR_SUCCESS,
        MD_ERROR_INVALID_ARGUMENT = unchecked((int)0xe8000007),
        MD_ERROR_NOT_CONNECTED = unchecked((int)0xe8000014),
        MD_ERROR_PASSWORD_PROTECTED = unchecked((int)0xe8000025),
        MD_ERROR_INVALID_PAIRING_RECORD = unchecked((int)0xe800002f),
        MD_ERROR_NO_DEVICE_SUPPORT = -1,
    }
}
