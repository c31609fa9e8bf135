namespace Exodus.Types
{
    public enum LicenseProductId
    {
        None = 0,
        ZalvetorTouch = 1,
        UfedTouch = 1 << 1
    }
}
