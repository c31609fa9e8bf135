/*
 * The native structures that the C++/CLI wrapper passed to SetupAPI and the Configuration
 * Manager (setupapi.h, cfgmgr32.h), and the handle and CRT types its module functions name.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct _GUID
{
    public uint Data1;
    public ushort Data2;
    public ushort Data3;
    public unsafe fixed byte Data4[8];
}

/// <summary>Opaque window handle target.</summary>
internal struct HWND__
{
    public int unused;
}

/// <summary>Opaque registry key handle target.</summary>
internal struct HKEY__
{
    public int unused;
}

[StructLayout(LayoutKind.Sequential)]
internal struct _SP_DEVINFO_DATA
{
    public uint cbSize;
    public Guid ClassGuid;
    public uint DevInst;
    public UIntPtr Reserved;
}

[StructLayout(LayoutKind.Sequential)]
internal struct _SP_DEVICE_INTERFACE_DATA
{
    public uint cbSize;
    public Guid InterfaceClassGuid;
    public uint Flags;
    public UIntPtr Reserved;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct _SP_DEVICE_INTERFACE_DETAIL_DATA_W
{
    public uint cbSize;
    public unsafe fixed char DevicePath[1];
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct _SP_DEVINFO_LIST_DETAIL_DATA_W
{
    public uint cbSize;
    public Guid ClassGuid;
    public IntPtr RemoteMachineHandle;
    public unsafe fixed char RemoteMachineName[263];
}

internal enum _PNP_VETO_TYPE
{
    PNP_VetoTypeUnknown = 0,
    PNP_VetoLegacyDevice = 1,
    PNP_VetoPendingClose = 2,
    PNP_VetoWindowsApp = 3,
    PNP_VetoWindowsService = 4,
    PNP_VetoOutstandingOpen = 5,
    PNP_VetoDevice = 6,
    PNP_VetoDriver = 7,
    PNP_VetoIllegalDeviceRequest = 8,
    PNP_VetoInsufficientPower = 9,
    PNP_VetoNonDisableable = 10,
    PNP_VetoLegacyDriver = 11,
    PNP_VetoInsufficientRights = 12,
}

/// <summary>The C++ runtime's description of a thrown C++ exception.</summary>
internal struct _s__ThrowInfo
{
    public uint attributes;
    public IntPtr pmfnUnwind;
    public IntPtr pForwardCompat;
    public IntPtr pCatchableTypeArray;
}

internal struct _EXCEPTION_POINTERS
{
    public IntPtr ExceptionRecord;
    public IntPtr ContextRecord;
}

/// <summary>A gcroot: a GCHandle held in native memory (used for the load error message).</summary>
internal struct gcroot
{
    public int handle;
}
