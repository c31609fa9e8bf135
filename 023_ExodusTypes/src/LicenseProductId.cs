/*
 * Each product takes its own bit, so values can be combined; None is 0.
 */
namespace Exodus.Types
{
    public enum LicenseProductId
    {
        None = 0,
        ZalvetorTouch = 1,
        UfedTouch = 1 << 1,
        UfedMobile = 1 << 2,
        UfedAdvanced = 1 << 3,
        DBG = 1 << 4
    }
}
