/*
 * Managed layouts of SetupAPI structures and flags for enumerating devices and changing their
 * state. DeviceInfoData matches SP_DEVINFO_DATA, and PropertyChangeParameters matches
 * SP_PROPCHANGE_PARAMS with its class-install header inlined. The enums mirror the DICS_FLAG,
 * DIGCF and DICS values.
 */
using System;

namespace Utilities.DorveTo
{
    internal struct DeviceInfoData
    {
        public int Size;
        public Guid ClassGuid;
        public int DevInst;
        public IntPtr Reserved;
    }

    internal struct PropertyChangeParameters
    {
        public int Size;
        public DiFunction DiFunction;
        public StateChangeAction StateChange;
        public Scopes Scope;
        public int HwProfile;
    }

    [Flags]
    internal enum Scopes
    {
        Global = 1,
        ConfigSpecific = 2,
        ConfigGeneral = 4,
    }

    [Flags]
    internal enum SetupDiGetClassDevsFlags
    {
        Default = 1,
        Present = 2,
        AllClasses = 4,
        Profile = 8,
        DeviceInterface = 16,
    }

    internal enum StateChangeAction
    {
        Enable = 1,
        Disable = 2,
        PropChange = 3,
        Start = 4,
        Stop = 5,
    }
}
