/*
 * Collects the static state, native imports and helpers for a mixed managed and native module that
 * works with Windows device setup. The setupapi and cfgmgr32 imports enumerate device information
 * sets, device nodes, interfaces and resource descriptors. The msvcr100 imports supply memory,
 * copying and C++ exception support. The vector helpers work on raw native layouts by byte offset:
 * three 32-bit words at offsets 0, 4 and 8, the first of which is the buffer pointer. Initialize
 * counts the domain in AllDomainsCount before running _Initialize, and on failure undoes the count
 * through Cleanup and throws a ModuleLoadException that carries the message last stored in the
 * gcroot. DomainUnload reverses a successful load once per domain, and exit-list setup shares a
 * reference-counted lock kept as a GCHandle value in atExitLock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using ConfigurationManager;
using System.Linq;

internal partial class ModuleGlobals
{
    #region " Private Fields "
    /// <summary>
    /// Set to 1 by DomainUnload through Interlocked.Exchange, so only the first unload event for a
    /// domain runs the teardown; er puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int Uninitialized;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State bk;
    [FixedAddressValueType]
    internal static bool bm;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State bp;
    /// <summary>
    /// DomainUnload does nothing while this is 0; eq clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int Initialized;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State bu;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State bx;
    /// <summary>
    /// Capacity of the app-domain exit list in slots; _initatexit_app_domain sets it to 0x20 (32)
    /// for a 0x80-byte (128) block, which is 4 bytes per slot, matching the 32-bit pointer width
    /// the int casts in this class use.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit list, stored as an EncodePointer result, so it has to go
    /// through DecodePointer before it is dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// End of the used part of the app-domain exit list; it starts equal to the begin pointer,
    /// meaning the list is empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Raw GCHandle value for the shared exit lock; null means no lock exists, and AtExitLockHandle
    /// turns a non-null value back into a GCHandle.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* atExitLock;
    /// <summary>
    /// Number of outstanding AddRefAtExitLock calls; the lock is destroyed when RemoveRefAtExitLock
    /// brings this back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int atExitLockRefCount;
    #endregion
    #region " P/Invoke Declarations "
    /// <summary>
    /// Reverses EncodePointer; the exit-list pointers in this class are kept only in encoded form.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), SecurityCritical, SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* Ptr);

    [DllImport("MSVCR100.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="_encoded_null")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), SecurityCritical, SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// Encodes a pointer for storage; _initatexit_m and _initatexit_app_domain store the exit-list
    /// pointers through this.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="EncodePointer")]
    [SecurityCritical, SuppressUnmanagedCodeSecurity, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* EncodePointer(void* Ptr);
    #endregion

    #region " Native Functions "
    /// <summary>
    /// Returns the destination pointer, which both byte-level _Umove overloads add the copied
    /// length to in order to get the end of the written range.
    /// </summary>
    [DllImport("msvcr100.dll", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);
    [MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint p0);
    [MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcr100.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.exception* gd(std.exception* p0, sbyte** p1);
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ge(std.exception* p0);
    [SuppressUnmanagedCodeSecurity, DllImport("msvcr100.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe std.exception* gd(std.exception* p0, std.exception* p1);
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe void gf(sbyte* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcr100.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe void delete(void* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcr100.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    internal static extern unsafe void gg(std._Container_base0* p0);
    /// <summary>
    /// Like each cfgmgr32 import here, this returns a status code where 0 means success; passing
    /// the code to CmErr turns any other value into a CmException.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern uint CM_Disable_DevNode(uint p0, uint p1);
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern unsafe uint CM_Request_Device_EjectW(uint p0, _PNP_VETO_TYPE* p1, char* p2, uint p3, uint p4);
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();
    [MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);
    [MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe void gh(void* p0);
    /// <summary>
    /// Fills p1 with a list of null-terminated strings ended by an extra null, which MultiSzToList
    /// can split; the buffer size comes from CM_Get_Device_Interface_List_SizeW.
    /// </summary>
    [DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint CM_Get_Device_Interface_ListW(_GUID* p0, char* p1, char* p2, uint p3, uint p4);
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* gi(uint p0);
    /// <summary>
    /// Writes through p0 the character count needed for the buffer passed to
    /// CM_Get_Device_Interface_ListW with the same GUID and filter.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint CM_Get_Device_Interface_List_SizeW(uint* p0, _GUID* p1, char* p2, uint p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern unsafe uint CM_Get_Device_IDW(uint p0, char* p1, uint p2, uint p3);
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern unsafe uint CM_Get_Device_ID_Size(uint* p0, uint p1, uint p2);
    [DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint CM_Get_Depth(uint* p0, uint p1, uint p2);
    [MethodImpl(MethodImplOptions.Unmanaged), DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint CM_Get_Parent(uint* p0, uint p1, uint p2);
    [DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint CM_Get_Sibling(uint* p0, uint p1, uint p2);
    [MethodImpl(MethodImplOptions.Unmanaged), DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint CM_Get_Child(uint* p0, uint p1, uint p2);
    /// <summary>
    /// Fills the caller's buffer p3 with a device node property and writes its type through p2 and
    /// its byte length through p4.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint CM_Get_DevNode_Registry_PropertyW(uint p0, uint p1, uint* p2, void* p3, uint* p4, uint p5);
    [DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint CM_Locate_DevNodeW(uint* p0, char* p1, uint p2);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern uint CMP_WaitNoPendingInstallEvents(uint p0);
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern unsafe uint CM_Get_Res_Des_Data_Ex(uint p0, void* p1, uint p2, uint p3, void* p4);
    [DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint CM_Get_Res_Des_Data_Size_Ex(uint* p0, uint p1, uint p2, void* p3);
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern uint CM_Free_Res_Des_Handle(uint p0);
    /// <summary>
    /// Walks resource descriptors one at a time; each handle obtained this way is released with
    /// CM_Free_Res_Des_Handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern unsafe uint CM_Get_Next_Res_Des_Ex(uint* p0, uint p1, uint p2, uint* p3, uint p4, void* p5);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern uint CM_Free_Log_Conf_Handle(uint p0);
    /// <summary>
    /// Returns the first logical configuration handle through p0, which is released with
    /// CM_Free_Log_Conf_Handle.
    /// </summary>
    [DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint CM_Get_First_Log_Conf_Ex(uint* p0, uint p1, uint p2, void* p3);
    [DllImport("cfgmgr32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint CM_Get_DevNode_Status_Ex(uint* p0, uint* p1, uint p2, uint p3, void* p4);
    /// <summary>
    /// The setupapi imports that return int use it as a Win32 BOOL, where 0 means the call failed.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern unsafe int SetupDiGetDeviceInfoListDetailW(void* p0, _SP_DEVINFO_LIST_DETAIL_DATA_W* p1);
    [DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetupDiEnumDeviceInfo(void* p0, uint p1, _SP_DEVINFO_DATA* p2);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern unsafe int SetupDiDestroyDeviceInfoList(void* p0);
    [DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetupDiOpenDeviceInfoW(void* p0, char* p1, HWND__* p2, uint p3, _SP_DEVINFO_DATA* p4);
    [SuppressUnmanagedCodeSecurity, DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* SetupDiCreateDeviceInfoList(_GUID* p0, HWND__* p1);
    /// <summary>
    /// Returns a device information set handle, which is released with
    /// SetupDiDestroyDeviceInfoList.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern unsafe void* SetupDiGetClassDevsW(_GUID* p0, char* p1, HWND__* p2, uint p3);
    /// <summary>
    /// Returns a native registry key handle; OpenRegistryKey can wrap such a handle in a
    /// RegistryKey.
    /// </summary>
    [DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HKEY__* SetupDiOpenDevRegKey(void* p0, _SP_DEVINFO_DATA* p1, uint p2, uint p3, uint p4, uint p5);
    [DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetupDiGetDeviceInterfaceDetailW(void* p0, _SP_DEVICE_INTERFACE_DATA* p1, _SP_DEVICE_INTERFACE_DETAIL_DATA_W* p2, uint p3, uint* p4, _SP_DEVINFO_DATA* p5);
    [DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetupDiEnumDeviceInterfaces(void* p0, _SP_DEVINFO_DATA* p1, _GUID* p2, uint p3, _SP_DEVICE_INTERFACE_DATA* p4);
    [DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetupDiGetDeviceRegistryPropertyW(void* p0, _SP_DEVINFO_DATA* p1, uint p2, uint* p3, byte* p4, uint p5, uint* p6);
    [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern uint GetLastError();
    [SuppressUnmanagedCodeSecurity, DllImport("setupapi.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int SetupDiGetDeviceInstanceIdW(void* p0, _SP_DEVINFO_DATA* p1, char* p2, uint p3, uint* p4);
    [SuppressUnmanagedCodeSecurity, DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void free(void* p0);
    [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* malloc(uint p0);
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe void* _getFiberPtrId();
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _amsg_exit(int p0);
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void __security_init_cookie();
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    internal static extern void Sleep(uint p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
    internal static extern void _cexit();
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    [DllImport("msvcr100.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void terminate();
    #endregion

    #region " New functions "
    /// <summary>
    /// Frees the byte vector's buffer and leaves all three words zero, so the vector is empty and a
    /// second call does nothing.
    /// </summary>
    internal static unsafe void _Tidy(std.uchar_vector* t)
    {
        // Offset 0 holds the buffer pointer; when it is zero nothing was allocated, and only the
        // words are reset.
        if (*((int*) t) != 0)
        {
            gg((std._Container_base0*) t);
            delete(*((void**) t));
        }
        *((int*) t) = 0;
        *((int*) (((nint) t) + 4)) = 0;
        *((int*) (((nint) t) + 8)) = 0;
    }

    /// <summary>
    /// Same steps as the byte vector overload, applied to a vector of wide characters.
    /// </summary>
    internal static unsafe void _Tidy(std.wchar_vector* t)
    {
        if (*((int*) t) != 0)
        {
            gg((std._Container_base0*) t);
            delete(*((void**) t));
        }
        *((int*) t) = 0;
        *((int*) (((nint) t) + 4)) = 0;
        *((int*) (((nint) t) + 8)) = 0;
    }

    /// <summary>
    /// The element count argument is ignored; delete releases the whole block from its pointer
    /// alone.
    /// </summary>
    internal static unsafe void deallocate(std.uchar_allocator* t, byte* _Ptr, uint __unnamed001)
    {
        delete((void*) _Ptr);
    }

    /// <summary>
    /// Copies the bytes in [_First, _Last) to _Ptr with memmove, so overlapping ranges are allowed,
    /// and returns the pointer just past the last byte written.
    /// </summary>
    internal static unsafe byte* _Umove(std.uchar_vector* t, byte* _First, byte* _Last, byte* _Ptr)
    {
        // The pointers are cast to int, so the length is taken on 32-bit address values; for
        // _First 0x1000 and _Last 0x1010 it is 16, and the result is _Ptr + 16.
        uint byteCount = (uint) (((int) _Last) - ((int) _First));
        return (byte*) (((nint) memmove((void*) _Ptr, (void*) _First, byteCount)) + ((int) byteCount));
    }

    /// <summary>
    /// Copies wide characters in [_First, _Last) to _Ptr and returns the pointer just past the
    /// copied characters.
    /// </summary>
    internal static unsafe char* _Umove(std.wchar_vector* t, char* _First, char* _Last, char* _Ptr)
    {
        // Counts characters and doubles them for memmove's byte length; 5 characters give 10
        // bytes, and adding 10 bytes to the char pointer lands 5 characters after _Ptr.
        uint byteCount = (uint) (((int) (_Last - _First)) * 2);
        return (char*) (((nint) memmove((void*) _Ptr, (void*) _First, byteCount)) + ((int) byteCount));
    }

    /// <summary>
    /// The element count argument is ignored, as in the byte allocator overload.
    /// </summary>
    internal static unsafe void deallocate(std.wchar_allocator* t, char* _Ptr, uint __unnamed001)
    {
        delete((void*) _Ptr);
    }

    /// <summary>
    /// Same steps as the byte vector overload, applied to a vector of ResDumper.Resource records.
    /// </summary>
    internal static unsafe void _Tidy(std.resource_vector* t)
    {
        if (*((int*) t) != 0)
        {
            gg((std._Container_base0*) t);
            delete(*((void**) t));
        }
        *((int*) t) = 0;
        *((int*) (((nint) t) + 4)) = 0;
        *((int*) (((nint) t) + 8)) = 0;
    }

    /// <summary>
    /// The element count argument is ignored; the whole resource block is freed from its pointer.
    /// </summary>
    internal static unsafe void deallocate(std.resource_allocator* t, ConfigurationManager.ResDumper.Resource* _Ptr, uint __unnamed001)
    {
        delete((void*) _Ptr);
    }

    /// <summary>
    /// Unlike the byte and character overloads, this passes the range on to _Uninit_move instead of
    /// calling memmove directly.
    /// </summary>
    internal static unsafe ConfigurationManager.ResDumper.Resource* _Umove(std.resource_vector* t, ConfigurationManager.ResDumper.Resource* _First, ConfigurationManager.ResDumper.Resource* _Last, ConfigurationManager.ResDumper.Resource* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag;
        tag = default(std._Nonscalar_ptr_iterator_tag);
        // The allocator sits at offset 12, right after the three pointer words, and the nonscalar
        // tag selects the matching _Uninit_move overload.
        return _Uninit_move(_First, _Last, _Ptr, (std.resource_allocator*) (((nint) t) + 12), 0, tag);
    }

    /// <summary>
    /// Does nothing with either argument, so memory passed to this two-argument overload is not
    /// freed.
    /// </summary>
    internal static unsafe void delete(void* t, void* @as)
    {
    }

    /// <summary>
    /// Converts a null-terminated wide string to a managed string; a null pointer gives null
    /// instead of an empty string.
    /// </summary>
    internal static unsafe string marshal_as(char* _from_object)
    {
        string str;
        if (_from_object == null)
        {
            str = null;
        }
        else
        {
            // Copies characters up to the first null, so the native buffer can be freed as soon as
            // this returns.
            str = new string(_from_object);
        }
        return str;
    }

    /// <summary>
    /// Same conversion for a pointer stored at the given address; a stored pointer of zero gives
    /// null.
    /// </summary>
    internal static unsafe string marshal_as(char** _from_object)
    {
        // Only 32 bits of the stored pointer are read, in line with the int-based pointer handling
        // elsewhere in this class.
        uint address = (uint) *((int*) _from_object);
        string str;
        if (address == 0)
        {
            str = null;
        }
        else
        {
            str = new string((char*) address);
        }
        return str;
    }

    /// <summary>
    /// Hands the pointer stored at offset 0 of the char_buffer to gh.
    /// </summary>
    internal static unsafe void DestroyCharBuffer(msclr.interop.details.char_buffer* t)
    {
        gh(*((void**) t));
    }
    #endregion

    #region " Native Shims "
    /// <summary>
    /// Turns a null from malloc into OutOfMemoryException, so callers get either a usable block or
    /// an exception and never need a null check.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void* SafeMalloc(uint _Size)
    {
        void* ptr = malloc(_Size);
        if (ptr == null)
        {
            throw new OutOfMemoryException();
        }
        return ptr;
    }
    #endregion

    #region " Helpers "
    /// <summary>
    /// Returns silently for 0 and throws a CmException for any other status, casting the raw code
    /// to CmErrorCode unchanged.
    /// </summary>
    [DebuggerStepThrough]
    internal static void CmErr(uint cr)
    {
        if (cr != 0)
        {
            throw new CmException((ConfigurationManager.CmErrorCode) cr);
        }
    }

    /// <summary>
    /// Splits a buffer of null-terminated strings that ends with an extra null into an array,
    /// dropping empty entries unless includeEmpty is true.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe string[] MultiSzToList(char* multiSzString, uint charCount, [MarshalAs(UnmanagedType.U1)] bool includeEmpty)
    {
        uint offset;
        List<string> list = new List<string>();
        offset = 0;
        // With charCount 0 the loop never runs and an empty array comes back.
        if (0 < charCount)
        {
            string str;
            do
            {
                // Each string is read up to its own null, so charCount only decides where the walk
                // stops starting new strings, not how far a single string may read.
                str = new string(multiSzString + offset);
                if ((str.Length != 0) || includeEmpty)
                {
                    list.Add(str);
                }
                // Skips the string and its terminator; for "ab\0\0c\0\0" with charCount 7 the
                // offsets are 0, 3, 4 and 6, giving ["ab", "c"], or ["ab", "", "c", ""] with
                // includeEmpty.
                offset = (offset + (uint) str.Length) + 1;
            }
            while (offset < charCount);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Wraps an existing native key handle in a RegistryKey by calling non-public framework
    /// constructors through reflection.
    /// </summary>
    [DebuggerStepThrough]
    internal static RegistryKey OpenRegistryKey(IntPtr keyHandle, RegistryKeyPermissionCheck permissionCheck)
    {
        object safeHandle;
        int writable;
        // The type is looked up by name, and both constructors are found by exact parameter lists,
        // so this works only while those non-public signatures exist in the loaded framework.
        Type safeHandleType = Type.GetType("Microsoft.Win32.SafeHandles.SafeRegistryHandle");
        Type registryKeyType = typeof(RegistryKey);
        Type[] handleConstructorTypes = new Type[2];
        handleConstructorTypes[0] = typeof(IntPtr);
        handleConstructorTypes[1] = typeof(bool);
        object[] handleConstructorArguments = new object[2];
        handleConstructorArguments[0] = keyHandle;
        // Passes true as the second constructor argument, so the safe handle owns keyHandle and
        // disposing the returned key closes it; the caller must not close keyHandle itself
        // afterward.
        handleConstructorArguments[1] = true;
        safeHandle = safeHandleType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, handleConstructorTypes, null).Invoke(handleConstructorArguments);
        // Only ReadSubTree gives a read-only key; Default and ReadWriteSubTree both make it
        // writable.
        if (permissionCheck == RegistryKeyPermissionCheck.ReadSubTree)
        {
            writable = 0;
        }
        else
        {
            writable = 1;
        }
        Type[] keyConstructorTypes = new Type[5];
        keyConstructorTypes[0] = safeHandle.GetType();
        keyConstructorTypes[1] = typeof(bool);
        keyConstructorTypes[2] = typeof(bool);
        keyConstructorTypes[3] = typeof(bool);
        keyConstructorTypes[4] = typeof(bool);
        object[] keyConstructorArguments = new object[5];
        keyConstructorArguments[0] = safeHandle;
        // The writable flag goes in as the second constructor argument, with the remaining three
        // bool arguments always false.
        keyConstructorArguments[1] = ((byte) writable) != 0;
        keyConstructorArguments[2] = false;
        keyConstructorArguments[3] = false;
        keyConstructorArguments[4] = false;
        return (RegistryKey) registryKeyType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, keyConstructorTypes, null).Invoke(keyConstructorArguments);
    }
    #endregion

    #region " C++ Module Initialization "
    /// <summary>
    /// Reports whether managed code may run under the current loader state recorded in the two
    /// native reason fields.
    /// </summary>
    [SecuritySafeCritical, MethodImpl(MethodImplOptions.NoInlining)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        int dllMainReasonSet;
        int vcclritReasonSet;
        int isSafe;
        // uint.MaxValue marks a reason that was never set; with no DllMain reason recorded,
        // managed code is allowed at once.
        if (__native_dllmain_reason == uint.MaxValue)
        {
            dllMainReasonSet = 0;
        }
        else
        {
            dllMainReasonSet = 1;
        }
        if (((byte) dllMainReasonSet) == 0)
        {
            return true;
        }
        // A recorded vcclrit reason also allows managed code, whatever the DllMain reason is.
        if (__native_vcclrit_reason == uint.MaxValue)
        {
            vcclritReasonSet = 0;
        }
        else
        {
            vcclritReasonSet = 1;
        }
        if (((byte) vcclritReasonSet) != 0)
        {
            return true;
        }
        // Reasons 0 and 1 (DLL_PROCESS_DETACH and DLL_PROCESS_ATTACH) give false, so managed code
        // is refused during those DllMain calls; reason 2, for example, gives true.
        if ((__native_dllmain_reason != 1) && (__native_dllmain_reason != 0))
        {
            isSafe = 1;
        }
        else
        {
            isSafe = 0;
        }
        return ((byte) isSafe) != 0;
    }

    /// <summary>
    /// Wraps the original load failure and a second failure raised during cleanup into one
    /// exception, so neither is lost.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds handler to the ModuleUninitializer list; InitializeUninitializer uses it to hook
    /// DomainUnload.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Rebuilds a managed Guid from the native layout: a 32-bit field at offset 0, 16-bit fields at
    /// offsets 4 and 6, and single bytes at offsets 8 through 15.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe Guid FromGUID(_GUID* guid)
    {
        // The signed reads are cast to unsigned types, which keeps the bit patterns unchanged; a
        // short holding -1 becomes 0xFFFF.
        return new Guid((uint) *((int*) guid), (ushort) *(((short*) guid) + 2), (ushort) *(((short*) guid) + 3), *(((byte*) guid) + 8), *(((byte*) guid) + 9), *(((byte*) guid) + 10), *(((byte*) guid) + 11), *(((byte*) guid) + 12), *(((byte*) guid) + 13), *(((byte*) guid) + 14), *(((byte*) guid) + 15));
    }

    /// <summary>
    /// Ignores cookie and returns 0 without changing any state in this class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough, SecuritySafeCritical]
    internal static unsafe int DoNothing(void* cookie)
    {
        GC.KeepAlive(0x7fffffff);
        return 0;
    }
    #endregion

    #region " Unloading "

    /// <summary>
    /// True when the per-process part exists but is not initialized, or when the native part
    /// exists, is not initialized and native startup is still at state 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.NoInlining), SecuritySafeCritical, DebuggerStepThrough]
    internal static bool NeedsInitialization()
    {
        int needsInitialization;
        if ((HasPerProcess() && !InitializedPerProcess) || ((HasNative() && !InitializedNative) && (__native_startup_state == 0)))
        {
            needsInitialization = 1;
        }
        else
        {
            needsInitialization = 0;
        }
        return (((byte) needsInitialization) != 0);
    }

    /// <summary>
    /// Returns cb unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eo()
    {
        return cb;
    }

    /// <summary>
    /// Clears Initialized, so a later DomainUnload does nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void eq()
    {
        Initialized = 0;
    }

    /// <summary>
    /// Resets Uninitialized to 0, so the next DomainUnload can claim the teardown again.
    /// </summary>
    [DebuggerStepThrough, MethodImpl(MethodImplOptions.NoInlining)]
    internal static void er()
    {
        Uninitialized = 0;
    }

    [DebuggerStepThrough, MethodImpl(MethodImplOptions.NoInlining)]
    internal static void es()
    {
        bm = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void et()
    {
        bu = 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void eu()
    {
        bp = 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void ev()
    {
        bx = 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void ew()
    {
        bk = 0;
    }

    /// <summary>
    /// Stores this step's failure message before starting, so an exception that reaches Initialize
    /// for the same t is reported with this message.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical, MethodImpl(MethodImplOptions.NoInlining)]
    internal static unsafe void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* t)
    {
        AssignGcroot((gcroot*) t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }

    /// <summary>
    /// Stores its own failure message first, then hooks DomainUnload so unload events trigger the
    /// teardown.
    /// </summary>
    [DebuggerStepThrough, MethodImpl(MethodImplOptions.NoInlining), SecurityCritical]
    internal static unsafe void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* t)
    {
        AssignGcroot((gcroot*) t, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(ModuleGlobals.DomainUnload));
    }

    [MethodImpl(MethodImplOptions.NoInlining), SecurityCritical, DebuggerStepThrough]
    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Tears down the default domain's state; cookie is ignored and 0 is always returned.
    /// </summary>
    [DebuggerStepThrough, MethodImpl(MethodImplOptions.NoInlining), SecurityCritical]
    internal static unsafe int _UninitializeDefaultDomain(void* cookie)
    {
        _exit_callback();
        InitializedPerProcess = false;
        // _cexit runs only when native startup happened from the static constructor; resetting
        // __native_startup_state to 0 lets NeedsInitialization report native startup as needed
        // again.
        if (InitializedNativeFromCCTOR)
        {
            _cexit();
            __native_startup_state = 0;
            InitializedNativeFromCCTOR = false;
        }
        InitializedNative = false;
        return 0;
    }

    /// <summary>
    /// Runs the teardown at most once per domain, and only after a successful initialization.
    /// </summary>
    [DebuggerStepThrough, PrePrepareMethod, MethodImpl(MethodImplOptions.NoInlining), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), SecurityCritical]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        // Interlocked.Exchange returns the old value, so only the first event to change
        // Uninitialized from 0 to 1 gets past this check.
        if ((Initialized != 0) && (Interlocked.Exchange(ref Uninitialized, 1) == 0))
        {
            // The domain whose decrement brings AllDomainsCount to 0 also tears down the default
            // domain, after its own app-domain cleanup.
            bool lastDomain = Interlocked.Decrement(ref AllDomainsCount) == 0;
            UninitializeAppDomain();
            if (lastDomain)
            {
                UninitializeDefaultDomain();
            }
        }
    }

    /// <summary>
    /// Undoes the domain count taken in Initialize after a failed load, using the same order as
    /// DomainUnload.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), MethodImpl(MethodImplOptions.NoInlining), SecurityCritical]
    internal static unsafe void Cleanup(CrtImplementationDetails.LanguageSupport* t, Exception innerException)
    {
        try
        {
            bool lastDomain = Interlocked.Decrement(ref AllDomainsCount) == 0;
            UninitializeAppDomain();
            if (lastDomain)
            {
                UninitializeDefaultDomain();
            }
        }
        catch (Exception exception)
        {
            // A failure during cleanup is wrapped together with the original load failure, so the
            // original is still reported.
            ThrowNestedModuleLoadException(innerException, exception);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Allocates the GCHandle that will hold the current failure message; pair it with
    /// DestroyLanguageSupport.
    /// </summary>
    [SecurityCritical, MethodImpl(MethodImplOptions.NoInlining)]
    internal static unsafe CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* t)
    {
        ConstructGcroot((gcroot*) t);
        return t;
    }

    [SecurityCritical, MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static unsafe void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* t)
    {
        DestroyGcroot((gcroot*) t);
    }

    /// <summary>
    /// Loads the module for the current domain and turns any failure into a ModuleLoadException.
    /// </summary>
    [SecurityCritical, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), MethodImpl(MethodImplOptions.NoInlining)]
    internal static unsafe void Initialize(CrtImplementationDetails.LanguageSupport* t)
    {
        bool domainCounted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Default message, used when _Initialize fails before a later step stores a more
            // specific one.
            AssignGcroot((gcroot*) t, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally of an empty try inside a constrained region, so a
            // thread abort cannot separate the count from the domainCounted flag.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref AllDomainsCount);
                domainCounted = true;
            }
            _Initialize(t);
        }
        catch (Exception exception)
        {
            // Cleanup runs only if the domain was counted, so AllDomainsCount is never decremented
            // for a domain that was not added.
            if (domainCounted)
            {
                Cleanup(t, exception);
            }
            // The message comes from the gcroot, so it names the last step that stored one before
            // the failure.
            ThrowModuleLoadException(GcrootTarget((gcroot*) t), exception);
        }
        catch
        {
            if (domainCounted)
            {
                Cleanup(t, null);
            }
            ThrowModuleLoadException(GcrootTarget((gcroot*) t), null);
        }
    }
    #endregion

    #region " Exception Processing "
    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores it as a 32-bit value at t;
    /// DestroyGcroot must be called once for each handle, or it is never freed.
    /// </summary>
    [SecuritySafeCritical, MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static unsafe gcroot* ConstructGcroot(gcroot* t)
    {
        IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
        *((int*) t) = (int) ptr.ToPointer();
        return t;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot; the other gcroot helpers then must not be used on t
    /// until ConstructGcroot runs again.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), SecurityCritical, DebuggerStepThrough]
    internal static unsafe void DestroyGcroot(gcroot* t)
    {
        IntPtr ptr = new IntPtr((int) *((int*) t));
        GCHandle handle = (GCHandle) ptr;
        handle.Free();
        *((int*) t) = 0;
    }

    /// <summary>
    /// Replaces the handle's target; the previous string is no longer held by it.
    /// </summary>
    [SecurityCritical, MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static unsafe gcroot* AssignGcroot(gcroot* t, string str)
    {
        IntPtr ptr = new IntPtr((int) *((int*) t));
        GCHandle handle = (GCHandle) ptr;
        handle.Target = str;
        return t;
    }

    /// <summary>
    /// The cast assumes the target is a string or null; any other target throws
    /// InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), SecuritySafeCritical]
    internal static unsafe string GcrootTarget(gcroot* t)
    {
        IntPtr ptr = new IntPtr((int) *((int*) t));
        GCHandle handle = (GCHandle) ptr;
        return (string) handle.Target;
    }
    #endregion

    #region " Native Symbol Thunk Helpers "
    /// <summary>
    /// Returns null when no lock exists, otherwise the GCHandle rebuilt from the stored value,
    /// boxed as a ValueType.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough, MethodImpl(MethodImplOptions.NoInlining)]
    internal static unsafe ValueType AtExitLockHandle()
    {
        if (atExitLock != null)
        {
            IntPtr ptr = new IntPtr(atExitLock);
            return (ValueType) GCHandle.FromIntPtr(ptr);
        }
        return null;
    }

    /// <summary>
    /// Clears atExitLock before SetAtExitLock is called with value, so no earlier handle value is
    /// still stored at that point.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical, MethodImpl(MethodImplOptions.NoInlining)]
    internal static unsafe void ConstructAtExitLock(object value)
    {
        atExitLock = null;
        SetAtExitLock(value);
    }

    [DebuggerStepThrough, SecuritySafeCritical, MethodImpl(MethodImplOptions.NoInlining)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsAtExitLockInitialized()
    {
        int isInitialized;
        if (GetAtExitLock() == null)
        {
            isInitialized = 0;
        }
        else
        {
            isInitialized = 1;
        }
        return (((byte) isInitialized) != 0);
    }

    /// <summary>
    /// The first reference creates the lock object and resets the count, so after one call the
    /// count is 1; three calls give 3.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), SecurityCritical, DebuggerStepThrough]
    internal static void AddRefAtExitLock()
    {
        if (!IsAtExitLockInitialized())
        {
            object lockObject = new object();
            ConstructAtExitLock(lockObject);
            atExitLockRefCount = 0;
        }
        atExitLockRefCount++;
    }

    /// <summary>
    /// When the count reaches 0 the lock is destroyed, and the next AddRefAtExitLock builds a fresh
    /// one.
    /// </summary>
    [SecurityCritical, MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static void RemoveRefAtExitLock()
    {
        atExitLockRefCount--;
        if (atExitLockRefCount == 0)
        {
            DestructAtExitLock();
        }
    }

    /// <summary>
    /// Takes a reference and reports whether a lock now exists.
    /// </summary>
    [DebuggerStepThrough, MethodImpl(MethodImplOptions.NoInlining), SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __alloc_global_lock()
    {
        AddRefAtExitLock();
        return IsAtExitLockInitialized();
    }

    [DebuggerStepThrough, SecurityCritical, MethodImpl(MethodImplOptions.NoInlining)]
    internal static void __dealloc_global_lock()
    {
        RemoveRefAtExitLock();
    }

    /// <summary>
    /// Sets up an empty exit list of 32 slots in a 128-byte unmanaged block, returning 1 on success
    /// and 0 when no lock could be obtained.
    /// </summary>
    [SecurityCritical, MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int num = 0;
        if (__alloc_global_lock() == flag)
        {
            // AllocHGlobal throws on failure instead of returning zero, so the pointer stored next
            // is never null.
            IntPtr ptr = Marshal.AllocHGlobal(0x80);
            __onexitbegin_m = (delegate*<void>*) EncodePointer(ptr.ToPointer());
            // Begin equal to end marks the list as empty.
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 0x20;
            num = 1;
        }
        return num;
    }

    /// <summary>
    /// Same setup for the app-domain exit list, except that 1 is returned even when no lock was
    /// obtained and nothing was allocated.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough, SecurityCritical]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        if (__alloc_global_lock() == flag)
        {
            IntPtr ptr = Marshal.AllocHGlobal(0x80);
            __onexitbegin_app_domain = (delegate*<void>*) EncodePointer(ptr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 0x20;
        }
        return 1;
    }

    /// <summary>
    /// Module handle of the module that declares ThisModule, against which ResolveMethod resolves
    /// its tokens.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough]
    internal static ModuleHandle ThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer value as a method metadata token, truncated to int, resolves it in this
    /// module and returns the method's native entry point.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), DebuggerStepThrough, SecurityCritical]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        IntPtr functionPointer = ThisModuleHandle().ResolveMethodHandle((int) methodToken).GetFunctionPointer();
        return (delegate*<void*>) functionPointer.ToPointer();
    }
    #endregion
}
