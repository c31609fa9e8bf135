namespace Zalvetor.Exodus.Devices
{
    public enum FakeMode
    {
        None,
        Generic,
        MassStorage,
        Hub,
        SmartCard,
        Rndis,
        Ume36,
        Ume36OverrideSystemDrivers
    }
}
