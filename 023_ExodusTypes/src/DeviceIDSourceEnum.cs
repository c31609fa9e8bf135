namespace Exodus.Types
{
    /// <summary>
    /// Where the unit's device id, to which the licence is bound, is read from.
    /// </summary>
    public enum DeviceIDSourceEnum
    {
        Default,
        Dongle,
        Hub,
        Kiosk,
        PcId,
        PcIdV2,
        Samsung,
        TouchInfoSerial,
        TouchTurnSerial,

        // The names the licence code and the hardware mapping use for the sources DeviceIdProvider reads.
        EthernetAdapter = Hub,
        Pc = PcId,
        PCStored = PcId,
        TouchUnit = TouchTurnSerial,
        ZalvetorTouchUnit = TouchTurnSerial,
    }
}
