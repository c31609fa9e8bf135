namespace Exodus.Types
{
    /// <summary>
    /// Where the unit's device id, to which the licence is bound, is read from.
    /// </summary>
    public enum DeviceIDSourceEnum
    {
        Default,
        Dongle,
        EthernetAdapter,
        Hub,
        Kiosk,
        PCStored,
        PcId,
        Pc = PcId,
        PcIdV2,
        Samsung,
        TouchInfoSerial,
        TouchTurnSerial,
        TouchUnit,
        ZalvetorTouchUnit,
    }
}
