/*
 * A Configuration Manager device node: its device ID, parent, config flags and the paths of its
 * device interfaces (cfgmgr32.h).
 */
using System;
using System.Runtime.InteropServices;
using SetupApi;

namespace ConfigurationManager
{
    public enum CmErrorCode : uint
    {
        Success = 0x00,
        Default = 0x01,
        OutOfMemory = 0x02,
        InvalidPointer = 0x03,
        InvalidFlag = 0x04,
        InvalidDevNode = 0x05,
        NoSuchDevNode = 0x0D,
        Failure = 0x13,
        RemoveVetoed = 0x17,
        BufferSmall = 0x1A,
        InvalidData = 0x1F,
        NoSuchValue = 0x25,
        NoSuchRegistryKey = 0x2E,
        AccessDenied = 0x33,
    }

    /// <summary>Device capabilities (CM_DEVCAP_*).</summary>
    [Flags]
    public enum CmDeviceCapabilities : uint
    {
        LockSupported = 0x001,
        EjectSupported = 0x002,
        IsRemovable = 0x004,
        DockDevice = 0x008,
        UniqueId = 0x010,
        SilentInstall = 0x020,
        RawDeviceOk = 0x040,
        IsSurpriseRemovable = 0x080,
        HardwareDisabled = 0x100,
        NonDynamic = 0x200,
        RemovableConfigured = 0x400,
    }

    public class CmException : Exception
    {
        public CmException(CmErrorCode errorCode)
            : base("Configuration Manager error " + errorCode)
        {
            this.ErrorCode = errorCode;
        }

        public CmErrorCode ErrorCode { get; private set; }
    }

    public class CmDevice
    {
        private const uint CM_DRP_CONFIGFLAGS = 0x0B;
        private const uint CM_GET_DEVICE_INTERFACE_LIST_PRESENT = 0;

        protected readonly uint m_devInst;

        internal CmDevice(uint devInst)
        {
            this.m_devInst = devInst;
        }

        public unsafe string DeviceId
        {
            get
            {
                uint length;
                NativeMethods.CmErr(NativeMethods.CM_Get_Device_ID_Size(&length, this.m_devInst, 0));
                var buffer = new char[length + 1];
                fixed (char* p = buffer)
                {
                    NativeMethods.CmErr(NativeMethods.CM_Get_Device_IDW(this.m_devInst, p, (uint)buffer.Length, 0));
                    return new string(p);
                }
            }
        }

        /// <summary>The parent node; null for the root.</summary>
        public unsafe CmDevice Parent
        {
            get
            {
                uint parent;
                uint cr = NativeMethods.CM_Get_Parent(&parent, this.m_devInst, 0);
                if (cr == (uint)CmErrorCode.NoSuchDevNode)
                {
                    return null;
                }
                NativeMethods.CmErr(cr);
                return new CmDevice(parent);
            }
        }

        /// <summary>The node's CONFIGFLAG_* registry value; 0 when it has none.</summary>
        public unsafe uint ConfigFlags
        {
            get
            {
                uint type, value = 0, size = sizeof(uint);
                uint cr = NativeMethods.CM_Get_DevNode_Registry_PropertyW(this.m_devInst, CM_DRP_CONFIGFLAGS, &type, &value, &size, 0);
                if (cr == (uint)CmErrorCode.NoSuchValue)
                {
                    return 0;
                }
                NativeMethods.CmErr(cr);
                return value;
            }
        }

        /// <summary>The paths of the node's present interfaces of the given interface class.</summary>
        public unsafe string[] GetDeviceInterfaces(Guid interfaceClassGuid)
        {
            fixed (char* deviceId = this.DeviceId)
            {
                uint length;
                NativeMethods.CmErr(NativeMethods.CM_Get_Device_Interface_List_SizeW(&length, (_GUID*)&interfaceClassGuid, deviceId, CM_GET_DEVICE_INTERFACE_LIST_PRESENT));
                var buffer = new char[length + 1];
                fixed (char* p = buffer)
                {
                    NativeMethods.CmErr(NativeMethods.CM_Get_Device_Interface_ListW((_GUID*)&interfaceClassGuid, deviceId, p, length, CM_GET_DEVICE_INTERFACE_LIST_PRESENT));
                    return NativeMethods.MultiSzToList(p, length, false);
                }
            }
        }
    }

    /// <summary>The device node of a SetupAPI device information element.</summary>
    public class SetupApiCmDevice : CmDevice
    {
        public unsafe SetupApiCmDevice(SetupDeviceInformation deviceInformation)
            : base(deviceInformation.m_pDevInfoData->DevInst)
        {
        }
    }
}
