/*
 * Lists the faking modes taken by IPnpManager's persistent and oneshot faking methods, from None
 * through device-class and blacklist modes to restart and restore.
 */
namespace Zalvetor.Exodus.Devices
{
    public enum FakeMode
    {
        /// <summary>
        /// None is value 0, so it is the default of any unset FakeMode field.
        /// </summary>
        None,
        Generic,
        MassStorage,
        Hub,
        SmartCard,
        Rndis,
        Ume36,
        Ume36OverrideSystemDrivers,
        All,
        NoPhone,
        Restart,
        Restore_to_Original,
        BlackListForAll,
        BlackListAndFakeOnlyErrorCodes,
        UsbZalvetorDevice,
        UsbFlashDrive,
        UsbSerialPort,
        UsbActiveSync
    }
}
