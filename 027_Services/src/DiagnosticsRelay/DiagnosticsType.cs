using System;

namespace Services.DiagnosticsRelay
{
    /// <summary>
    /// Diagnostics requests; the name is sent to the device as the request.
    /// </summary>
    public enum DiagnosticsType
    {
        None,
        All,
        WiFi,
        GasGauge,
        NAND,
        IORegistry,
    }

    /// <summary>
    /// IORegistry planes; each name is sent to the device as the plane to read.
    /// </summary>
    [Flags]
    public enum IORegType
    {
        None = 0,
        IORegistry = 1,
        IOService = 2,
        IODeviceTree = 4,
        IOPower = 8,
        IOUSB = 16,
        All = IORegistry | IOService | IODeviceTree | IOPower | IOUSB,
    }
}
