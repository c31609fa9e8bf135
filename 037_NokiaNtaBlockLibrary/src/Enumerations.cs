using System;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Identifies the kind of a sub-block (request or response) in a block sequence.
    /// </summary>
    public enum SubBlockType
    {
        AccelerometerCalibrateRequest,
        AccelerometerCalibrateResponse,
        AccelerometerRawMeasureRequest,
        AccelerometerRawMeasureResponse,
        AccelerometerUnitMeasureRequest,
        AccelerometerUnitMeasureResponse,
        ALSCalibrateRequest,
        ALSCalibrateResponse,
        ALSRawMeasurementRequest,
        ALSRawMeasurementResponse,
        ALSUnitMeasurementRequest,
        ALSUnitMeasurementResponse,
        ALSWaitRequest,
        ALSWaitResponse,
        ArbTXRequest,
        ArbTXResponse,
        AudioPlayRequest,
        AudioPlayResponse,
        AudioRecordRequest,
        AudioRecordResponse,
        AudioRXTriggerRequest,
        AudioRXTriggerResponse,
        AudioSignalExternalLoopRequest,
        AudioSignalExternalLoopResponse,
        AudioSignalGenerateRequest,
        AudioSignalGenerateResponse,
        AudioSignalLoopRequest,
        AudioSignalLoopResponse,
        AudioSignalMeasureRequest,
        AudioSignalMeasureResponse,
        BarometerCalibrateRequest,
        BarometerCalibrateResponse,
        BarometerRawMeasurementRequest,
        BarometerRawMeasurementResponse,
        BarometerUnitMeasurementRequest,
        BarometerUnitMeasurementResponse,
        BTTXDacRequest,
        BTTXDacResponse,
        CallRequest,
        Cdma2kRXAlignRequest,
        Cdma2kRXAlignResponse,
        Cdma2kRXGainCalibRequest,
        Cdma2kRXGainCalibResponse,
        Cdma2kRXIQRequest,
        Cdma2kRXIQResponse,
        Cdma2kTXDacRequest,
        Cdma2kTXDacResponse,
        Cdma2kTXDbmRequest,
        Cdma2kTXDbmResponse,
        CdmaCallInitRequest,
        CdmaCallInitResponse,
        CdmaCallRequest,
        CdmaCallResponse,
        EmAdcRawMeasureRequest,
        EmAdcRawMeasureResponse,
        EmAdcTriggerRequest,
        EmAdcTriggerResponse,
        EmBackupBatteryChargeTestRequest,
        EmBackupBatteryChargeTestResponse,
        EmBackupBatteryDischargeTestRequest,
        EmBackupBatteryDischargeTestResponse,
        FMRadioRXAudioLoopRequest,
        FMRadioRXAudioLoopResponse,
        FMRadioRXAudioMeasureRequest,
        FMRadioRXAudioMeasureResponse,
        FMRadioRXRFTriggerRequest,
        FMRadioRXRFTriggerResponse,
        FMRadioRXRssiRequest,
        FMRadioRXRssiResponse,
        FMRadioTXDacRequest,
        FMRadioTXDacResponse,
        FTCAdjustRequest,
        FTCAdjustResponse,
        GpsRXCnoRequest,
        GpsRXCnoResponse,
        GpsRXTriggerRequest,
        GpsRXTriggerResponse,
        GsmCallInitRequest,
        GsmCallInitResponse,
        GsmCallRequest,
        GsmRXAfcCalibRequest,
        GsmRXAfcCalibResponse,
        GsmRXAlignRequest,
        GsmRXAlignResponse,
        GsmRXFreqCompCalibRequest,
        GsmRXFreqCompCalibResponse,
        GsmRXGainCalibRequest,
        GsmRXGainCalibResponse,
        GsmRXIqRequest,
        GsmRXIqResponse,
        GsmRXRssiRequest,
        GsmRXRssiResponse,
        GsmRXSnrRequest,
        GsmRXSnrResponse,
        GsmRXSyncRequest,
        GsmRXSyncResponse,
        GsmRXWaitRequest,
        GsmRXWaitResponse,
        GsmTXAlignRequest,
        GsmTXAlignResponse,
        GsmTXDacRequest,
        GsmTXDacResponse,
        GsmTXPclRequest,
        InformationSubBlock,
        LteCallInitRequest,
        LteCallInitResponse,
        LteCallRequest,
        LteCallResponse,
        LteRXAlignRequest,
        LteRXAlignResponse,
        LteRXGainCalibRequest,
        LteRXGainCalibResponse,
        LteRXIqRequest,
        LteRXIqResponse,
        LteRXRssiRequest,
        LtetddRXAlignRequest,
        LtetddRXAlignResponse,
        LtetddRXIqRequest,
        LtetddRXIqResponse,
        LtetddRXRssiRequest,
        LtetddRXRssiResponse,
        LtetddRXWaitRequest,
        LtetddRXWaitResponse,
        LtetddTXDbmRequest,
        MobileTVRXBERRequest,
        MobileTVRXBERResponse,
        MobileTVRXRssiRequest,
        MobileTVRXRssiResponse,
        MobileTVRXTriggerRequest,
        MobileTVRXTriggerResponse,
        ProximityCalibrateRequest,
        ProximityCalibrateResponse,
        ProximityRawMeasureRequest,
        ProximityRawMeasureResponse,
        ProximityUnitMeasureRequest,
        ProximityUnitMeasureResponse,
        RfCalibrationValuesLoadRequest,
        RfCalibrationValuesLoadResponse,
        RfCalibrationValuesStoreRequest,
        RfIcReadRequest,
        RfIcReadResponse,
        RfIcWriteRequest,
        RfIcWriteResponse,
        RfInformRequest,
        RfInformResponse,
        RfInitRequest,
        RfInitResponse,
        RfStopRequest,
        TdScdmaCallInitRequest,
        TdScdmaCallInitResponse,
        TdScdmaCallRequest,
        TdScdmaCallResponse,
        TdScdmaRXAfcCalibRequest,
        TdScdmaRXAfcCalibResponse,
        TdScdmaRXFreqCompCalibRequest,
        TdScdmaRXFreqCompCalibResponse,
        TdScdmaRXGainCalibRequest,
        TdScdmaRXGainCalibResponse,
        TdScdmaRXIqRequest,
        TdScdmaRXIqResponse,
        TdScdmaRXRssiRequest,
        TdScdmaRXRssiResponse,
        TdScdmaRXSnrRequest,
        TdScdmaRXSnrResponse,
        TdScdmaRXSyncRequest,
        TdScdmaRXSyncResponse,
        TdScdmaRXWaitRequest,
        TdScdmaRXWaitResponse,
        TdScdmaTXAlignRequest,
        TdScdmaTXDacRequest,
        TdScdmaTXDacResponse,
        TdScdmaTXDbmRequest,
        TdScdmaTXDbmResponse,
        WlanRXRssiRequest,
        WlanRXRssiResponse,
        WlanRXTriggerRequest
    }

    /// <summary>
    /// Identifies the kind of an instrument extension of a block item.
    /// </summary>
    public enum InstrumentExtensionType
    {
        AudioCWSignal,
        AudioThdMeasure,
        Cdma2kTXAcprMeasure,
        Cdma2kTXEvmMeasure,
        Cdma2kTXObwMeasure,
        Cdma2kTXSemMeasure,
        FftTXAnalyser,
        GsmRXLevelMeasure,
        GsmRXLoopBERMeasure,
        GsmRXLoopBLERMeasure,
        GsmTXEvmMeasure,
        GsmTXOrfsMeasure,
        GsmTXPferMeasure,
        GsmTXPvtMeasure,
        InstrumentIgnore,
        InstrumentOnly,
        InstrumentRetrigger,
        LteRXLevelMeasure,
        LteRXThroughputMeasure,
        LteTXAclrMeasure,
        LteTXEvmMeasure,
        LteTXObwMeasure,
        LteTXSemMeasure,
        LteTXTimeMaskMeasure,
        RXArbFile,
        RXCW,
        Route,
        TXPowerMeasure,
        TdscdmaTXAclrMeasure,
        TdscdmaTXEvmMeasure,
        TdscdmaTXObwMeasure,
        TdscdmaTXSemMeasure,
        TdscdmaTXTimeMaskMeasure,
        TxPolarMeasure,
        WcdmaRXLevelMeasure,
        WcdmaRXLoopBERMeasure,
        WcdmaTXAclrMeasure,
        WcdmaTXEvmMeasure,
        WcdmaTXILPCMeasure,
        WcdmaTXObwMeasure,
        WcdmaTXOutputPowerMeasure,
        WcdmaTXSemMeasure
    }

    /// <summary>RF system of a request.</summary>
    public enum RFMode
    {
        GSM,
        WCDMA,
        TDSCDMA,
        LTE,
        CDMA2K
    }

    /// <summary>GSM band (stored as short by the band editor and converter).</summary>
    public enum GsmBand : short
    {
        GSM850,
        GSM900,
        GSM1800,
        GSM1900
    }

    /// <summary>Country whose GSM low and high bands apply.</summary>
    public enum GsmBandCountry
    {
        Default,
        US
    }

    /// <summary>WCDMA band, 0=band_I, 1=band_II, ...</summary>
    public enum WcdmaBand : short
    {
        I,
        II,
        III,
        IV,
        V,
        VI,
        VII,
        VIII,
        IX,
        X,
        XI,
        XII,
        XIII,
        XIV,
        XV,
        XVI,
        XVII,
        XVIII,
        XIX,
        XX,
        XXI,
        XXII,
        XXIII,
        XXIV,
        XXV,
        XXVI
    }

    /// <summary>TD-SCDMA band, 0=band_I, 1=band_II, 2=band_III, ...</summary>
    public enum TdScdmaBand : short
    {
        I,
        II,
        III,
        IV,
        V,
        VI
    }

    /// <summary>LTE band, 0=band_I, 1=band_II, 2=band_III, ...</summary>
    public enum LteBand : short
    {
        Band1,
        Band2,
        Band3,
        Band4,
        Band5,
        Band6,
        Band7,
        Band8,
        Band9,
        Band10,
        Band11,
        Band12,
        Band13,
        Band14,
        Band15,
        Band16,
        Band17,
        Band18,
        Band19,
        Band20,
        Band21,
        Band22,
        Band23,
        Band24,
        Band25,
        Band26,
        Band27,
        Band28,
        Band29,
        Band30,
        Band31,
        Band32,
        Band33,
        Band34,
        Band35,
        Band36,
        Band37,
        Band38,
        Band39,
        Band40,
        Band41,
        Band42,
        Band43,
        Band44
    }

    /// <summary>CDMA2K band class, CDMA2K_0 ... CDMA2K_21 (there is no 17).</summary>
    public enum Cdma2kBand : short
    {
        Cdma0 = 0,
        Cdma1 = 1,
        Cdma2 = 2,
        Cdma3 = 3,
        Cdma4 = 4,
        Cdma5 = 5,
        Cdma6 = 6,
        Cdma7 = 7,
        Cdma8 = 8,
        Cdma9 = 9,
        Cdma10 = 10,
        Cdma11 = 11,
        Cdma12 = 12,
        Cdma13 = 13,
        Cdma14 = 14,
        Cdma15 = 15,
        Cdma16 = 16,
        Cdma18 = 18,
        Cdma19 = 19,
        Cdma20 = 20,
        Cdma21 = 21
    }

    /// <summary>GSM channel coding: CS1 ... CS4, MCS5 ... MCS9.</summary>
    public enum GsmChannelCodingEnum
    {
        CS1,
        CS2,
        CS3,
        CS4,
        MCS5,
        MCS6,
        MCS7,
        MCS8,
        MCS9
    }

    /// <summary>GSM modulation, 0=GMSK, 1=8PSK.</summary>
    public enum GsmModulation
    {
        GMSK = 0,
        PSK8 = 1
    }

    /// <summary>Activity mask of the eight GSM time-slots.</summary>
    [Flags]
    public enum GsmTimeSlots : ushort
    {
        None = 0,
        TS0 = 0x01,
        TS1 = 0x02,
        TS2 = 0x04,
        TS3 = 0x08,
        TS4 = 0x10,
        TS5 = 0x20,
        TS6 = 0x40,
        TS7 = 0x80
    }

    /// <summary>GSM TX data: '0' bits, '1' bits, pseudo random, static, dummy burst.</summary>
    public enum GsmTxDataTypes
    {
        AllZero,
        AllOnes,
        PseudoData,
        StaticData,
        DummyData
    }

    /// <summary>LTE modulation, 0=QPSK, 1=16-QAM, 2=64-QAM.</summary>
    public enum LteModulation
    {
        QPSK = 0,
        QAM16 = 1,
        QAM64 = 2
    }

    /// <summary>LTE duplex mode, 0=FDD, 1=TDD.</summary>
    public enum LteProtocol
    {
        FDD = 0,
        TDD = 1
    }

    /// <summary>LTE network signalling value NS_01 ... NS_15.</summary>
    public enum LteNetworkSignalValueEnum
    {
        NS1 = 1,
        NS2 = 2,
        NS3 = 3,
        NS4 = 4,
        NS5 = 5,
        NS6 = 6,
        NS7 = 7,
        NS8 = 8,
        NS9 = 9,
        NS10 = 10,
        NS11 = 11,
        NS12 = 12,
        NS13 = 13,
        NS14 = 14,
        NS15 = 15
    }

    /// <summary>Activity mask of the LTE sub-frames.</summary>
    [Flags]
    public enum LteSubFrames : ushort
    {
        None = 0,
        SF0 = 0x001,
        SF1 = 0x002,
        SF2 = 0x004,
        SF3 = 0x008,
        SF4 = 0x010,
        SF5 = 0x020,
        SF6 = 0x040,
        SF7 = 0x080,
        SF8 = 0x100,
        SF9 = 0x200
    }

    /// <summary>CDMA protocol, 0=cdma, 1=cdma2k.</summary>
    public enum CdmaProtocol
    {
        Cdma = 0,
        Cdma2k = 1
    }

    /// <summary>CDMA2K radio configuration, 1=RC1 ... 4=RC4.</summary>
    public enum Cdma2kRadio
    {
        RC1 = 1,
        RC2 = 2,
        RC3 = 3,
        RC4 = 4
    }

    /// <summary>TD-SCDMA modulation, 0=QPSK, 1=8PSK, 2=16QAM.</summary>
    public enum TdScdmaModulation
    {
        QPSK = 0,
        PSK8 = 1,
        QAM16 = 2
    }

    /// <summary>Activity mask of the seven TD-SCDMA time-slots.</summary>
    [Flags]
    public enum TdScdmaTimeSlots : ushort
    {
        None = 0,
        TS0 = 0x01,
        TS1 = 0x02,
        TS2 = 0x04,
        TS3 = 0x08,
        TS4 = 0x10,
        TS5 = 0x20,
        TS6 = 0x40
    }

    /// <summary>RF signal path, 0=MainPath, 1=DiversityPath.</summary>
    public enum RFSignalPath
    {
        MainPath = 0,
        DiversityPath = 1
    }

    /// <summary>Measured path, 0=IQ, 1=I, 2=Q.</summary>
    public enum IQSelect
    {
        IQ = 0,
        I = 1,
        Q = 2
    }

    /// <summary>RF path of an RF init request.</summary>
    public enum RfPath
    {
        MainPath,
        DiversityPath
    }

    /// <summary>Trigger mode, 0=Rising edge, 1=Falling edge.</summary>
    public enum TriggerMode
    {
        RisingEdge = 0,
        FallingEdge = 1
    }

    /// <summary>0=disabled, 1=enabled.</summary>
    public enum EnableMode
    {
        Disable = 0,
        Enable = 1
    }

    /// <summary>Input audio channels: bit 0 ref mic, 1 headset mic, 2 error mic, 3 AUX mic 1, 4 AUX mic 2.</summary>
    [Flags]
    public enum AudioInputChannel : ushort
    {
        None = 0,
        RefMic = 0x01,
        HeadsetMic = 0x02,
        ErrorMic = 0x04,
        AuxMic1 = 0x08,
        AuxMic2 = 0x10
    }

    /// <summary>Output audio channels: bit 0 earpiece, 1 IHF L, 2 IHF R, 3 XEAR L, 4 XEAR R, 5 hearing aid coil.</summary>
    [Flags]
    public enum AudioOutputChannel : ushort
    {
        None = 0,
        Earpiece = 0x01,
        IhfLeft = 0x02,
        IhfRight = 0x04,
        XearLeft = 0x08,
        XearRight = 0x10,
        HearingAidCoil = 0x20
    }

    /// <summary>Bit field of the audio channel selection.</summary>
    [Flags]
    public enum AudioChannel : ushort
    {
        None = 0,
        Left = 0x01,
        Right = 0x02,
        StereoAverage = Left | Right
    }

    /// <summary>Where an audio file is recorded to or played from.</summary>
    public enum AudioFileLocation
    {
        LocalDriveC,
        LocalDriveD
    }

    /// <summary>Logical channel ID of an EM logical line (IBAT is BatteryCurrent).</summary>
    public enum EmAdcLogicalChannel
    {
        None = 0x00,
        VBAT = 0x01,
        VCHAR = 0x02,
        ICHAR = 0x03,
        BSI = 0x04,
        BTEMP = 0x05,
        PATEMP = 0x09,
        BatteryCurrent = 0x0e,
        VBACK = 0x13,
        VBUS = 0x19,
        VendorCh0 = 0xc0,
        VendorCh1 = 0xc1,
        VendorCh2 = 0xc2,
        VendorCh3 = 0xc3,
        VendorCh4 = 0xc4,
        VendorCh5 = 0xc5,
        VendorCh6 = 0xc6,
        VendorCh7 = 0xc7,
        VendorCh8 = 0xc8,
        VendorCh9 = 0xc9,
        VendorCh10 = 0xca,
        VendorCh11 = 0xcb,
        VendorCh12 = 0xcc,
        VendorCh13 = 0xcd,
        VendorCh14 = 0xce,
        VendorCh15 = 0xcf,
        MainCal = 0xfe
    }

    /// <summary>State of the charger.</summary>
    public enum EmChargeMode
    {
        None = 0x00,
        ChargingOff = 0x01,
        DynamoChargingOn = 0x02,
        USBLowPowerState = 0x03,
        USBHighPowerState = 0x04,
        USBUnlimitedPowerState = 0x05
    }

    /// <summary>FM radio mode: auto, mono or stereo.</summary>
    public enum FMRadioMode
    {
        Auto,
        Mono,
        Stereo
    }

    /// <summary>Antenna source of the FM radio.</summary>
    public enum FMRadioRFSource
    {
        Headset,
        Internal
    }

    /// <summary>Accelerometer calibration point, TEST_NTA_SENSOR_ACCELEROMETER_POINT_FLAT = 0x0001.</summary>
    public enum AccelerometerPointType
    {
        Flat = 0x0001
    }

    /// <summary>ALS calibration point, TEST_NTA_SENSOR_ALS_POINT_VISIBLE_LIGHT = 0x0001 (nominal 998 lux).</summary>
    public enum ALScalibPointType
    {
        NominalLightLevel998Lux = 0x0001
    }

    /// <summary>Proximity calibration point.</summary>
    public enum ProxCalibPointType
    {
        Center = 0x0001
    }

    /// <summary>Selected test output power, 0=MIN, 1=MAX.</summary>
    public enum OutputPowerTargetEnum
    {
        MIN = 0,
        MAX = 1
    }

    /// <summary>Selected test segment of ILPC, 0=E, 1=F.</summary>
    public enum TestSegmentEnum
    {
        E = 0,
        F = 1
    }
}
