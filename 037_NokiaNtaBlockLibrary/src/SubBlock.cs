using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Base of every request and response sub-block of a block sequence. The XmlInclude list names
    /// every concrete sub-block, so that BlockItem.SubBlock saves to XML and loads back.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(AccelerometerCalibrateRequest))]
    [XmlInclude(typeof(AccelerometerCalibrateResponse))]
    [XmlInclude(typeof(AccelerometerRawMeasureRequest))]
    [XmlInclude(typeof(AccelerometerRawMeasureResponse))]
    [XmlInclude(typeof(AccelerometerUnitMeasureRequest))]
    [XmlInclude(typeof(AccelerometerUnitMeasureResponse))]
    [XmlInclude(typeof(ALSCalibrateRequest))]
    [XmlInclude(typeof(ALSCalibrateResponse))]
    [XmlInclude(typeof(ALSRawMeasurementRequest))]
    [XmlInclude(typeof(ALSRawMeasurementResponse))]
    [XmlInclude(typeof(ALSUnitMeasurementRequest))]
    [XmlInclude(typeof(ALSUnitMeasurementResponse))]
    [XmlInclude(typeof(ALSWaitRequest))]
    [XmlInclude(typeof(ALSWaitResponse))]
    [XmlInclude(typeof(ArbTXRequest))]
    [XmlInclude(typeof(ArbTXResponse))]
    [XmlInclude(typeof(AudioPlayRequest))]
    [XmlInclude(typeof(AudioPlayResponse))]
    [XmlInclude(typeof(AudioRecordRequest))]
    [XmlInclude(typeof(AudioRecordResponse))]
    [XmlInclude(typeof(AudioRXTriggerRequest))]
    [XmlInclude(typeof(AudioRXTriggerResponse))]
    [XmlInclude(typeof(AudioSignalExternalLoopRequest))]
    [XmlInclude(typeof(AudioSignalExternalLoopResponse))]
    [XmlInclude(typeof(AudioSignalGenerateRequest))]
    [XmlInclude(typeof(AudioSignalGenerateResponse))]
    [XmlInclude(typeof(AudioSignalLoopRequest))]
    [XmlInclude(typeof(AudioSignalLoopResponse))]
    [XmlInclude(typeof(AudioSignalMeasureRequest))]
    [XmlInclude(typeof(AudioSignalMeasureResponse))]
    [XmlInclude(typeof(BarometerCalibrateRequest))]
    [XmlInclude(typeof(BarometerCalibrateResponse))]
    [XmlInclude(typeof(BarometerRawMeasurementRequest))]
    [XmlInclude(typeof(BarometerRawMeasurementResponse))]
    [XmlInclude(typeof(BarometerUnitMeasurementRequest))]
    [XmlInclude(typeof(BarometerUnitMeasurementResponse))]
    [XmlInclude(typeof(BTTXDacRequest))]
    [XmlInclude(typeof(BTTXDacResponse))]
    [XmlInclude(typeof(CallRequest))]
    [XmlInclude(typeof(Cdma2kRXAlignRequest))]
    [XmlInclude(typeof(Cdma2kRXAlignResponse))]
    [XmlInclude(typeof(Cdma2kRXGainCalibRequest))]
    [XmlInclude(typeof(Cdma2kRXGainCalibResponse))]
    [XmlInclude(typeof(Cdma2kRXIQRequest))]
    [XmlInclude(typeof(Cdma2kRXIQResponse))]
    [XmlInclude(typeof(Cdma2kTXDacRequest))]
    [XmlInclude(typeof(Cdma2kTXDacResponse))]
    [XmlInclude(typeof(Cdma2kTXDbmRequest))]
    [XmlInclude(typeof(Cdma2kTXDbmResponse))]
    [XmlInclude(typeof(CdmaCallInitRequest))]
    [XmlInclude(typeof(CdmaCallRequest))]
    [XmlInclude(typeof(EmAdcRawMeasureRequest))]
    [XmlInclude(typeof(EmAdcRawMeasureResponse))]
    [XmlInclude(typeof(EmAdcTriggerRequest))]
    [XmlInclude(typeof(EmAdcTriggerResponse))]
    [XmlInclude(typeof(EmBackupBatteryChargeTestRequest))]
    [XmlInclude(typeof(EmBackupBatteryChargeTestResponse))]
    [XmlInclude(typeof(EmBackupBatteryDischargeTestRequest))]
    [XmlInclude(typeof(EmBackupBatteryDischargeTestResponse))]
    [XmlInclude(typeof(FMRadioRXAudioLoopRequest))]
    [XmlInclude(typeof(FMRadioRXAudioLoopResponse))]
    [XmlInclude(typeof(FMRadioRXAudioMeasureRequest))]
    [XmlInclude(typeof(FMRadioRXAudioMeasureResponse))]
    [XmlInclude(typeof(FMRadioRXRFTriggerRequest))]
    [XmlInclude(typeof(FMRadioRXRFTriggerResponse))]
    [XmlInclude(typeof(FMRadioRXRssiRequest))]
    [XmlInclude(typeof(FMRadioRXRssiResponse))]
    [XmlInclude(typeof(FMRadioTXDacRequest))]
    [XmlInclude(typeof(FMRadioTXDacResponse))]
    [XmlInclude(typeof(FTCAdjustRequest))]
    [XmlInclude(typeof(FTCAdjustResponse))]
    [XmlInclude(typeof(GpsRXCnoRequest))]
    [XmlInclude(typeof(GpsRXCnoResponse))]
    [XmlInclude(typeof(GpsRXTriggerRequest))]
    [XmlInclude(typeof(GpsRXTriggerResponse))]
    [XmlInclude(typeof(GsmCallInitRequest))]
    [XmlInclude(typeof(GsmCallRequest))]
    [XmlInclude(typeof(GsmRXAfcCalibRequest))]
    [XmlInclude(typeof(GsmRXAlignRequest))]
    [XmlInclude(typeof(GsmRXAlignResponse))]
    [XmlInclude(typeof(GsmRXSyncResponse))]
    [XmlInclude(typeof(GsmTXAlignRequest))]
    [XmlInclude(typeof(GsmTXAlignResponse))]
    [XmlInclude(typeof(GsmTXDacRequest))]
    [XmlInclude(typeof(GsmTXPclRequest))]
    [XmlInclude(typeof(InformationSubBlock))]
    [XmlInclude(typeof(LteCallInitRequest))]
    [XmlInclude(typeof(LteCallRequest))]
    [XmlInclude(typeof(LteRXAlignRequest))]
    [XmlInclude(typeof(LteRXAlignResponse))]
    [XmlInclude(typeof(LteRXGainCalibRequest))]
    [XmlInclude(typeof(LteRXGainCalibResponse))]
    [XmlInclude(typeof(LteRXIqRequest))]
    [XmlInclude(typeof(LteRXIqResponse))]
    [XmlInclude(typeof(LteRXRssiRequest))]
    [XmlInclude(typeof(LtetddRXAlignRequest))]
    [XmlInclude(typeof(LtetddRXAlignResponse))]
    [XmlInclude(typeof(LtetddRXIqRequest))]
    [XmlInclude(typeof(LtetddRXIqResponse))]
    [XmlInclude(typeof(LtetddRXRssiRequest))]
    [XmlInclude(typeof(LtetddRXRssiResponse))]
    [XmlInclude(typeof(LtetddRXWaitRequest))]
    [XmlInclude(typeof(LtetddRXWaitResponse))]
    [XmlInclude(typeof(LtetddTXDbmRequest))]
    [XmlInclude(typeof(MobileTVRXBERRequest))]
    [XmlInclude(typeof(MobileTVRXBERResponse))]
    [XmlInclude(typeof(MobileTVRXRssiRequest))]
    [XmlInclude(typeof(MobileTVRXRssiResponse))]
    [XmlInclude(typeof(MobileTVRXTriggerRequest))]
    [XmlInclude(typeof(MobileTVRXTriggerResponse))]
    [XmlInclude(typeof(ProximityCalibrateRequest))]
    [XmlInclude(typeof(ProximityCalibrateResponse))]
    [XmlInclude(typeof(ProximityRawMeasureRequest))]
    [XmlInclude(typeof(ProximityRawMeasureResponse))]
    [XmlInclude(typeof(ProximityUnitMeasureRequest))]
    [XmlInclude(typeof(ProximityUnitMeasureResponse))]
    [XmlInclude(typeof(RfCalibrationValuesStoreRequest))]
    [XmlInclude(typeof(RfIcReadRequest))]
    [XmlInclude(typeof(RfIcReadResponse))]
    [XmlInclude(typeof(RfIcWriteRequest))]
    [XmlInclude(typeof(RfIcWriteResponse))]
    [XmlInclude(typeof(RfInformRequest))]
    [XmlInclude(typeof(RfInformResponse))]
    [XmlInclude(typeof(RfInitRequest))]
    [XmlInclude(typeof(RfInitResponse))]
    [XmlInclude(typeof(RfStopRequest))]
    [XmlInclude(typeof(TdScdmaCallInitRequest))]
    [XmlInclude(typeof(TdScdmaCallRequest))]
    [XmlInclude(typeof(TdScdmaRXAfcCalibRequest))]
    [XmlInclude(typeof(TdScdmaRXRssiRequest))]
    [XmlInclude(typeof(TdScdmaRXRssiResponse))]
    [XmlInclude(typeof(TdScdmaRXSyncRequest))]
    [XmlInclude(typeof(TdScdmaRXWaitRequest))]
    [XmlInclude(typeof(TdScdmaRXWaitResponse))]
    [XmlInclude(typeof(TdscdmaTXAlignRequest))]
    [XmlInclude(typeof(TdScdmaTXDacRequest))]
    [XmlInclude(typeof(TdScdmaTXDacResponse))]
    [XmlInclude(typeof(TdScdmaTXDbmRequest))]
    [XmlInclude(typeof(TdScdmaTXDbmResponse))]
    public abstract class SubBlock : ICloneable
    {
        protected SubBlock()
        {
        }

        protected SubBlock(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// The kind of this sub-block.
        /// </summary>
        public abstract SubBlockType SubBlockType { get; }

        /// <summary>
        /// Copies the sub-block through its XML form.
        /// </summary>
        public virtual object Clone()
        {
            XmlSerializer serializer = new XmlSerializer(GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                using (StringReader reader = new StringReader(writer.ToString()))
                    return serializer.Deserialize(reader);
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
