using System;
using System.Collections.Generic;
using Nokia.Chi.Connectivity;
using Nokia.Marvin.Utilities;

namespace Nokia.Chi.Product.Sensors
{
    /// <summary>
    /// Calibration and value reads of the sensors of a device in test mode.
    /// </summary>
    public interface IChiSensors : IInitializable, IReleasable
    {
        IChiConnection ChiConnection { get; }

        Int64 ConfigureTimeout { get; set; }

        TimeSpan ResponseTimeout { get; set; }

        int GyroscopeCalibrationReset();

        GyroscopeCalibrationDataItem GyroscopeCalibrationSinglePoint();

        GyroscopeCalibrationDataItem GyroscopeCalibrationPartial();

        int GyroscopeCalibrationBackroundStart();

        GyroscopeCalibrationDataList GyroscopeCalibrationComplete();

        AlsIrradianceCalibrationResult AlsIrradianceCalibration(UInt32 targetLux);

        ProximityCrosstalkCalibrationResult ProximityCrosstalkCalibration(UInt32 targetValue);

        ProximityOffsetCalibrationResult ProximityOffsetCalibration(UInt32 targetValue);

        ProximityReflectorCalibrationResult ProximityReflectorCalibration(ProximityReflectorType reflectorType, UInt32 targetValue, Int32 distance, Int32 reflectivity);

        BarometerCalibrationResult BarometerCalibration(UInt32 ReferencePressure, UInt32 ReferenceTemperature);

        MagnetometerValue MagnetometerValueRead();

        BarometerValue BarometerValueRead();

        GyroscopeValue GyroscopeValueRead();

        AccelerometerValue AccelerometerValueRead();

        ProximityValue ProximityValueRead();

        AlsValue AlsValueRead();
    }

    /// <summary>Reflector used in the proximity reflector calibration.</summary>
    public enum ProximityReflectorType : byte
    {
        SimulatedWorstCase = 0,
        SmallTarget = 1,
        LargeTarget = 2
    }

    /// <summary>Status byte of a proximity read, as the device sends it.</summary>
    public enum ProximitSensorStatus : byte
    {
        Far = 0,
        Near = 1
    }

    public class GyroscopeCalibrationData
    {
        public short XOffsetSample { get; set; }

        public short YOffsetSample { get; set; }

        public short ZOffsetSample { get; set; }

        public short XOffsetSampleStDev { get; set; }

        public short YOffsetSampleStDev { get; set; }

        public short ZOffsetSampleStDev { get; set; }

        public short Temperature { get; set; }

        public short XTempCoeffisient { get; set; }

        public short YTempCoeffisient { get; set; }

        public short ZTempCoeffisient { get; set; }

        public short TemperatureDelta { get; set; }

        public uint SampleCount { get; set; }
    }

    public class GyroscopeCalibrationDataItem
    {
        public int CalibrationStatus { get; set; }

        public GyroscopeCalibrationData GyroscopeCalibrationDataPoint { get; set; }
    }

    public class GyroscopeCalibrationDataList
    {
        public int CalibrationStatus { get; set; }

        public List<GyroscopeCalibrationData> GyroscopeCalibrationDataPoints { get; set; }
    }

    public class AlsIrradianceCalibrationResult
    {
        public int CalibrationStatus { get; set; }

        public uint CalibrationCoefficientMaster { get; set; }

        public uint RawVisibleLight { get; set; }

        public uint RawValueIr { get; set; }

        public uint AlsValueAfterCalibration { get; set; }
    }

    public class ProximityCrosstalkCalibrationResult
    {
        public int CalibrationStatus { get; set; }

        public uint NearToFar { get; set; }

        public uint FarToNear { get; set; }

        public uint Crosstalk { get; set; }
    }

    public class ProximityOffsetCalibrationResult
    {
        public int CalibrationStatus { get; set; }

        public uint Crosstalk { get; set; }

        public uint OffsetFactor { get; set; }
    }

    public class ProximityReflectorCalibrationResult
    {
        public int CalibrationStatus { get; set; }

        public uint NearToFar { get; set; }

        public uint FarToNear { get; set; }
    }

    public class BarometerCalibrationResult
    {
        public int CalibrationStatus { get; set; }

        public uint RawPessure { get; set; }

        public uint Temperature { get; set; }

        public uint CompensatedPressure { get; set; }
    }

    public class BarometerValue
    {
        public int ValueReadStatus { get; set; }

        public uint RawPessure { get; set; }

        public uint Temperature { get; set; }

        public uint CompensatedPressure { get; set; }
    }

    public class MagnetometerValue
    {
        public int ValueReadStatus { get; set; }

        public int RawComponentX { get; set; }

        public int RawComponentY { get; set; }

        public int RawComponentZ { get; set; }

        public short CalibratedX { get; set; }

        public short CalibratedY { get; set; }

        public short CalibratedZ { get; set; }

        public short ErrorMargin { get; set; }
    }

    public class GyroscopeValue
    {
        public int ValueReadStatus { get; set; }

        public short XSample { get; set; }

        public short YSample { get; set; }

        public short ZSample { get; set; }
    }

    public class AccelerometerValue
    {
        public int ValueReadStatus { get; set; }

        public int XAxis { get; set; }

        public int YAxis { get; set; }

        public int ZAxis { get; set; }
    }

    public class ProximityValue
    {
        public int ValueReadStatus { get; set; }

        public ProximitSensorStatus SensorStatus { get; set; }

        public uint RawValue { get; set; }
    }

    public class AlsValue
    {
        public int ValueReadStatus { get; set; }

        public uint SensorValue { get; set; }
    }
}
