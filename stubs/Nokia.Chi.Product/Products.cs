// Stand-in for the phone maker's Chi product libraries: each one talks to a phone in test mode over a Chi
// connection. No phone is attached here, so creating a library instance on a connection fails.
using System;
using System.Collections.Generic;
using Nokia.Chi.Connectivity;
using Nokia.Chi.Product.Nta2.Nokia.Nta2.IsiAdaptation.Converter;
using Nokia.NtaBlockLibrary;

namespace Nokia.Chi.Product
{
    internal static class NoPhone
    {
        public static Exception Error(IChiConnection connection)
        {
            return new InvalidOperationException("No phone is attached" + (connection == null ? "." : " on " + connection.GetConnectionId() + "."));
        }
    }
}

namespace Nokia.Chi.Product.Camera
{
    public class CameraResult
    {
        public enum TestResult
        {
            OK,
            Failed
        }

        public TestResult TestResultStatus { get; set; }

        public int ExposureTime { get; set; }

        public int TotalPixels { get; set; }

        public int AverageBrightnessHigh { get; set; }

        public int AverageBrightnessLow { get; set; }

        public int InfinityBrightnessHigh { get; set; }

        public int InfinityBrightnessLow { get; set; }

        public int InfinityVignetting { get; set; }

        public int MacroBrightnessHigh { get; set; }

        public int MacroBrightnessLow { get; set; }

        public int MacroVignetting { get; set; }

        public int BlemishCountHigh { get; set; }

        public int BlemishCountLow { get; set; }

        public int TresholdHigh { get; set; }

        public int TresholdLow { get; set; }

        public int MajorCoupletBorder { get; set; }

        public int MajorCoupletCentre { get; set; }

        public int MinorCoupletBorder { get; set; }

        public int MinorCoupletCentre { get; set; }

        public int BlueDeadPixels { get; set; }

        public int BlueWeakPixels { get; set; }

        public int GreenBlueDeadPixels { get; set; }

        public int GreenBlueWeakPixels { get; set; }

        public int GreenRedDeadPixels { get; set; }

        public int GreenRedWeakPixels { get; set; }

        public int RedDeadPixels { get; set; }

        public int RedWeakPixels { get; set; }
    }

    public interface IChiCamera
    {
        void Initialize();

        void Release();

        int FlashlightFlash();

        int RunTest(int cameraId, int testType);

        CameraResult ReadTestResult(int cameraId);
    }

    public static class ChiCamera
    {
        public static IChiCamera CreateInstance(IChiConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Chi.Product.Charging
{
    public class BatteryStatusResult
    {
        public int TestResultStatus { get; set; }

        public int BatteryCapacityLevel { get; set; }

        public int BatteryVoltage { get; set; }
    }

    public interface IChiCharging
    {
        void Initialize();

        void Release();

        BatteryStatusResult GetBatteryStatus();

        int GetBatteryVoltage();

        void SetChargingTargetVoltage(int voltage);

        void SetChargingInputCurrent(int current);

        bool UsbChargingControlOn();

        bool UsbChargingControlOff();

        bool WirelessChargingControlOn();

        bool WirelessChargingControlOff();
    }

    public static class ChiCharging
    {
        public static IChiCharging CreateInstance(IChiConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Chi.Product.Connections
{
    public enum SwitchIds
    {
        CamWakeUp
    }

    public enum PlugStatus
    {
        Removed,
        InsertedByUserOrTestingSw
    }

    public struct SupportedSwitches
    {
        public int SwitchId { get; set; }
    }

    public struct SwitchStateInfoStruct
    {
        public int SwitchId { get; set; }

        public bool Status { get; set; }
    }

    public interface IChiConnections
    {
        void Initialize();

        void Release();

        SwitchStateInfoStruct[] SwitchStateRead(int switchId);

        SupportedSwitches[] SupportedSwitchRead();

        int MemoryCardStatus(int cardNumber);

        int AvPlugStatus();
    }

    /// <summary>The library's implementation; none can be created without a phone.</summary>
    public abstract class ChiConnections : IChiConnections
    {
        public static IChiConnections CreateInstance(IChiConnection connection)
        {
            throw NoPhone.Error(connection);
        }

        public abstract void Initialize();

        public abstract void Release();

        public abstract SwitchStateInfoStruct[] SwitchStateRead(int switchId);

        public abstract SupportedSwitches[] SupportedSwitchRead();

        public abstract int MemoryCardStatus(int cardNumber);

        public abstract int AvPlugStatus();
    }
}

namespace Nokia.Chi.Product.DeviceControl
{
    public interface IChiDeviceControl
    {
        void Initialize();

        void Release();

        int ReadDeviceState();
    }

    public static class ChiDeviceControl
    {
        public static IChiDeviceControl CreateInstance(IChiConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Chi.Product.Haptics
{
    public enum VibraControl
    {
        TriggerIsSwLayer
    }

    public interface IChiHaptics
    {
        void Initialize();

        void Release();

        void VibraOn(int intensity, VibraControl control);

        void VibraOff(VibraControl control);
    }

    public static class ChiHaptics
    {
        public static IChiHaptics CreateInstance(IChiConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Chi.Product.Nta2
{
    public interface IChiNta2
    {
        void Initialize(IsiConverter converter);

        void Release();

        BlockResponse SendSequenceRequest(BlockSequence sequence, TimeSpan timeout);

        BlockResponse WaitForResults(TimeSpan timeout);
    }

    /// <summary>The library's implementation; none can be created without a phone.</summary>
    public abstract class ChiNta2 : IChiNta2
    {
        public static IChiNta2 CreateInstance(IChiConnection connection)
        {
            throw NoPhone.Error(connection);
        }

        public abstract void Initialize(IsiConverter converter);

        public abstract void Release();

        public abstract BlockResponse SendSequenceRequest(BlockSequence sequence, TimeSpan timeout);

        public abstract BlockResponse WaitForResults(TimeSpan timeout);
    }
}

namespace Nokia.Chi.Product.Nta2.Nokia.Nta2.IsiAdaptation.Converter
{
    /// <summary>Converts NTA sub blocks to ISI messages and back, with the converters added to it.</summary>
    public class IsiConverter
    {
        private readonly List<object> subblockConverters = new List<object>();

        private readonly List<object> responseConverters = new List<object>();

        public void AddSubblockConverters(IEnumerable<object> converters)
        {
            this.subblockConverters.AddRange(converters);
        }

        public void AddResponseConverters(IEnumerable<object> converters)
        {
            this.responseConverters.AddRange(converters);
        }
    }
}

namespace Nokia.Chi.Product.Nta2.Nokia.IsiAdaptation.Conversions
{
    public static class ChiNta2AudioConversions
    {
        public static readonly IEnumerable<object> INta2AudioSubblockConverterConverters = new object[0];

        public static readonly IEnumerable<object> INta2AudioResponseSubblocConverters = new object[0];
    }

    public static class ChiNta2EMConversions
    {
        public static readonly IEnumerable<object> INta2EMSubblockConverterConverters = new object[0];

        public static readonly IEnumerable<object> INta2EMResponseSubblocConverters = new object[0];
    }

    public static class ChiNta2SensorsConversions
    {
        public static readonly IEnumerable<object> INta2SensorsSubblockConverterConverters = new object[0];

        public static readonly IEnumerable<object> INta2SensorsResponseSubblocConverters = new object[0];
    }
}

namespace Nokia.Chi.Product.Selftest
{
    public enum EnumSelfTestAction
    {
        Care
    }

    public enum EnumSelfTestResultCode
    {
        Ok,
        Fail
    }

    public class SelftestDescription
    {
        public string Description { get; set; }
    }

    public class ExtDetailedTestResult
    {
        /// <summary>The result code; the device's value converts to the caller's own result enum.</summary>
        public dynamic SelfTestResult { get; set; }
    }

    public interface IChiSelftest
    {
        void Initialize();

        void Release();

        void StartListedTests(int[] testIds);

        int[] ReadTestIDs(EnumSelfTestAction action, out EnumSelfTestResultCode result);

        string[] ReadTestNames(EnumSelfTestAction action, out EnumSelfTestResultCode result);

        SelftestDescription ReadSelftestDescription(int testId);

        ExtDetailedTestResult ReadExtDetailedTestResults(int testId, bool run);
    }

    public static class ChiSelftest
    {
        public static IChiSelftest CreateInstance(IChiConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Chi.Product.Sim
{
    public interface IChiSim
    {
        void Initialize();

        void Release();

        bool IsSimInserted(int slotNumber, int ifType);

        int GetDualSimStatus(int slotNumber, int ifType);

        bool SimNfcTest();
    }

    public static class ChiSim
    {
        public static IChiSim CreateInstance(IChiConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}

namespace Nokia.Chi.Product.UserInterface
{
    public enum DisplayPattern
    {
        AllOff,
        AllOn,
        AllRed,
        AllGreen,
        AllBlue,
        ChessPattern,
        ContrastPattern,
        CrosstalkPattern,
        InvertedContrastPattern
    }

    public class KeypadResult
    {
        public int KeypadResultStatus { get; set; }

        public int[] ScanCode { get; set; }

        public int[] State { get; set; }
    }

    public class TouchConfiguration
    {
        public int Xmax { get; set; }

        public int Ymax { get; set; }
    }

    public class TouchResult
    {
        public int Pressure { get; set; }

        /// <summary>The touch state; the device's value converts to the caller's own state enum.</summary>
        public dynamic TouchState { get; set; }

        public int Xcordinate { get; set; }

        public int Ycordinate { get; set; }
    }

    public struct LedChannels
    {
        public int LedChannelsAmount { get; set; }

        public string[] LedChannelName { get; set; }

        public uint[] LedChannel { get; set; }
    }

    public interface IChiUserInterface
    {
        void Initialize();

        void Release();

        void DisplayTestPicture(int displayId, DisplayPattern pattern);

        void KeypadTestStart();

        void KeypadTestStop();

        KeypadResult KeypadResultRead();

        void TouchTestStart();

        void TouchTestStop();

        TouchConfiguration TouchTestConfigurationRead();

        TouchResult[] TouchTestResultRead(out int errorCode);

        LedChannels LedConfRead();

        void AllLedOff();

        void LedControlOn(uint channelMask, int intensity);
    }

    public static class ChiUserInterface
    {
        public static IChiUserInterface CreateInstance(IChiConnection connection)
        {
            throw NoPhone.Error(connection);
        }
    }
}
