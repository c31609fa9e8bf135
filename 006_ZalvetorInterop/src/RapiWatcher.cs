/*
 * Waits in the background for a device to connect through RAPI, then records a session identifier
 * in the device registry. Start begins RAPI initialization, wraps the returned wait handle in an
 * event and hands it, with the session id, to a worker thread. When the handle is signalled and
 * there was no cancel, the worker reads the previous LastSessionId under
 * HKEY_LOCAL_MACHINE\Software\Zalvetor and writes the new one. It then raises RapiFinished with
 * RAPI's init error code and whether the two ids match. Cancel and the worker's cleanup share
 * rapiInitActive and rapiEvent under rapiLock, so at most one of them calls CeRapiUninit for a
 * given Start.
 */
namespace Zalvetor.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using Microsoft.Win32.SafeHandles;

    public class RapiWatcher : Component
    {
        /// <summary>
        /// Generic failure HRESULT; when CeRapiUninit returns it, Cancel throws
        /// RapiNotInitializedException instead of the generic exception.
        /// </summary>
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int ERROR_SUCCESS = 0;

        /// <summary>
        /// Filled in by CeRapiInitEx; the worker waits on its handle, and its error code is passed
        /// to RapiFinished handlers.
        /// </summary>
        private NativeMethods.RAPIINIT rapiInit;
        /// <summary>
        /// Wraps the RAPI init handle; Cancel sets it to wake the worker early, and it becomes null
        /// once RAPI is uninitialized.
        /// </summary>
        private AutoResetEvent rapiEvent;
        private Thread rapiWaitThread;
        /// <summary>
        /// True from a successful CeRapiInitEx until Cancel or the worker's cleanup claims the
        /// uninitialize; both read and clear it under rapiLock.
        /// </summary>
        private bool rapiInitActive = false;
        /// <summary>
        /// Tells the worker that its wake-up came from Cancel and not from RAPI connecting, so it
        /// skips the registry work.
        /// </summary>
        private bool rapiCancelled = false;
        private readonly object rapiLock = new object();

        /// <summary>
        /// Backing delegate for RapiFinished, updated lock-free by the event accessors; handlers
        /// are invoked on the worker thread.
        /// </summary>
        private RapiFinishedEventHandler rapiFinished;

        /// <summary>
        /// Start waiting for RAPI to become available.
        /// </summary>
        /// <param name="sessionId">The session identifier to be set in registry once RAPI becomes available.</param>
        public void Start(string sessionId)
        {
            // A second Start while a wait is pending is rejected, because it would overwrite
            // rapiInit and the event that the running worker depends on.
            if (this.rapiInitActive)
            {
                throw new InvalidOperationException("Already waiting for RAPI.");
            }

            this.rapiInit = new NativeMethods.RAPIINIT();
            // The size field is filled with the marshalled struct size before the native call
            // reads the struct.
            this.rapiInit.size = Marshal.SizeOf(this.rapiInit);
            this.rapiCancelled = false;

            // A failing HRESULT throws here, before rapiInitActive is set, so nothing needs
            // uninitializing; on success the outcome arrives later through rapiInitHandle.
            Marshal.ThrowExceptionForHR(NativeMethods.CeRapiInitEx(ref this.rapiInit));
            this.rapiInitActive = true;
            // The initial state does not matter because the SafeWaitHandle is replaced with RAPI's
            // handle; ownsHandle false means disposing the event does not close that native
            // handle.
            this.rapiEvent = new AutoResetEvent(true)
            {
                SafeWaitHandle = new SafeWaitHandle(this.rapiInit.rapiInitHandle, false),
            };

            // The event and the session id reach the worker as one boxed struct, so the worker
            // keeps its own reference even after Cancel sets rapiEvent to null.
            var threadData = new ThreadData()
            {
                ev = this.rapiEvent,
                sessionId = sessionId,
            };

            // The worker blocks on the event without a timeout, so Start returns without waiting
            // for the device.
            this.rapiWaitThread = new Thread(this.RapiThreadProc)
            {
                Name = "RAPI Watcher",
            };

            this.rapiWaitThread.Start(threadData);
        }

        public void Cancel()
        {
            // Serializes with the worker's finally block, so CeRapiUninit runs at most once per
            // Start.
            lock (this.rapiLock)
            {
                if (!this.rapiInitActive)
                {
                    return;
                }

                // The flags change before the event is signalled, so the woken worker sees the
                // cancel and skips the registry update, and its cleanup leaves RAPI to this
                // method.
                this.rapiInitActive = false;
                this.rapiCancelled = true;
                if (this.rapiEvent != null)
                {
                    this.rapiEvent.Set();
                }

                // E_FAIL becomes RapiNotInitializedException, any other failing HRESULT throws
                // through ThrowExceptionForHR, and success falls through; after a throw, rapiEvent
                // keeps its value while rapiInitActive is already false.
                int hr = NativeMethods.CeRapiUninit();
                if (hr == E_FAIL)
                {
                    throw new RapiNotInitializedException();
                }

                Marshal.ThrowExceptionForHR(hr);
                this.rapiEvent = null;
            }
        }

        private void RapiThreadProc(object threadDataObj)
        {
            var threadData = (ThreadData)threadDataObj;
            // WaitOne without a timeout returns only after the event is set, either because the
            // RAPI connection completed or because Cancel ran; rapiCancelled tells the two apart.
            bool signalled = threadData.ev.WaitOne();

            try
            {
                if (signalled && !this.rapiCancelled)
                {
                    uint hKeyRegVERelease;
                    NativeMethods.RegCreateKeyDisposition regCreateKeyDisposition;
                    // Creates the key on the device, or opens it if it exists, with default class,
                    // options and security; the uint handle must be closed by the inner finally.
                    var result = NativeMethods.CeRegCreateKeyEx(
                        NativeMethods.HKEY_LOCAL_MACHINE,
                        "Software\\Zalvetor",
                        0,
                        "",
                        0,
                        0,
                        IntPtr.Zero,
                        out hKeyRegVERelease,
                        out regCreateKeyDisposition);

                    if (result != ERROR_SUCCESS)
                    {
                        throw new Win32Exception(
                            result, "Unable to create HKLU\\Zalvetor registry key on the device.");
                    }

                    // This inner finally closes the key even when setting the value throws, and it
                    // runs before the outer catch reports the error.
                    try
                    {
                        NativeMethods.RegType lastSessionIdValueType;
                        int lastSessionIdValueSize = 0;
                        var lastSessionId = string.Empty;

                        // Read the previous session key if it exists.
                        result = NativeMethods.CeRegQueryValueEx(
                            hKeyRegVERelease, "LastSessionId", 0, out lastSessionIdValueType, IntPtr.Zero, ref lastSessionIdValueSize);

                        // The first query passes no buffer, only to learn the stored byte size; if
                        // the value is missing, lastSessionId stays empty and the new id is
                        // compared against the empty string.
                        if (result == ERROR_SUCCESS)
                        {
                            var data = new byte[lastSessionIdValueSize];
                            result = NativeMethods.CeRegQueryValueEx(
                                hKeyRegVERelease, "LastSessionId", 0, out lastSessionIdValueType, data, ref lastSessionIdValueSize);

                            if (result == ERROR_SUCCESS)
                            {
                                // The bytes are decoded as UTF-16 and trailing nulls are trimmed;
                                // e.g. 6 bytes holding "ab" plus a terminator decode to "ab\0" and
                                // trim to "ab".
                                lastSessionId = Encoding.Unicode.GetString(data).TrimEnd('\0');
                            }
                        }

                        // Set the new session identifier.
                        result = NativeMethods.CeRegSetValueEx(
                            hKeyRegVERelease,
                            "LastSessionId", 
                            0,
                            NativeMethods.RegType.SZ,
                            threadData.sessionId,
                            threadData.sessionId.Length * 2);

                        // The byte count given to the set call is the UTF-16 length without a
                        // terminator, e.g. "ab" is written as 4 bytes; a failure throws and is
                        // reported by the catch below.
                        if (result != ERROR_SUCCESS)
                        {
                            throw new Win32Exception(
                                result, "Unable to set LastSessionId registry value on the device.");
                        }

                        if (this.rapiFinished != null)
                        {
                            // Passes RAPI's own init error code, and true only when the stored
                            // previous id equals the new one.
                            this.rapiFinished(this.rapiInit.rapiInitErrorCode, threadData.sessionId == lastSessionId);
                        }
                    }
                    finally
                    {
                        NativeMethods.CeRegCloseKey(hKeyRegVERelease);
                    }
                }
            }
            catch (Win32Exception e)
            {
                // Registry failures reach handlers as the native error code, with the second
                // argument fixed to true.
                if (this.rapiFinished != null)
                {
                    this.rapiFinished(e.NativeErrorCode, true);
                }
            }
            catch (Exception)
            {
                // Any other exception leaves the worker thread after the finally below has run.
                throw;
            }
            finally
            {
                lock (this.rapiLock)
                {
                    // Cleans up only when Cancel has not already done so: RAPI is uninitialized
                    // after a completed or failed wait, but never a second time after Cancel; the
                    // HRESULT is ignored here.
                    if (this.rapiInitActive)
                    {
                        this.rapiInitActive = false;
                        NativeMethods.CeRapiUninit();
                        this.rapiEvent = null;
                    }
                }
            }
        }

        public event RapiFinishedEventHandler RapiFinished
        {
            add
            {
                RapiFinishedEventHandler oldHandler, newHandler;
                // Compare-and-swap retry loop: a combined delegate is built from the current value
                // and stored only if no other thread changed the field in between, so no
                // concurrent subscription is lost.
                do
                {
                    oldHandler = this.rapiFinished;
                    newHandler = (RapiFinishedEventHandler)Delegate.Combine(oldHandler, value);
                }
                while (Interlocked.CompareExchange(ref this.rapiFinished, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                RapiFinishedEventHandler oldHandler, newHandler;
                // Same retry loop as add, removing the handler from the current list; removing a
                // handler that is not subscribed leaves the list unchanged.
                do
                {
                    oldHandler = this.rapiFinished;
                    newHandler = (RapiFinishedEventHandler)Delegate.Remove(oldHandler, value);
                }
                while (Interlocked.CompareExchange(ref this.rapiFinished, newHandler, oldHandler) != oldHandler);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // COMException from Cancel, including RapiNotInitializedException, is swallowed so
                // that disposal completes; other exception types still propagate.
                this.Cancel();
            }
            catch (COMException)
            {
                // Ignored
            }

            base.Dispose(disposing);
        }

        internal static class NativeMethods
        {
            /// <summary>
            /// Predefined root key handles in the form the RAPI registry calls take them; the
            /// worker uses only HKEY_LOCAL_MACHINE.
            /// </summary>
            public const uint HKEY_CLASSES_ROOT = 0x80000000;
            public const uint HKEY_CURRENT_USER = 0x80000001;
            public const uint HKEY_LOCAL_MACHINE = 0x80000002;
            public const uint HKEY_USERS = 0x80000003;

            [DllImport("rapi.dll", EntryPoint = "CeRapiInit")]
            public static extern int CeRapiInit();

            /// <summary>
            /// Starts RAPI initialization and fills the struct in place; Start checks the returned
            /// HRESULT.
            /// </summary>
            [DllImport("rapi.dll", EntryPoint = "CeRapiInitEx", CharSet = CharSet.Unicode)]
            public static extern int CeRapiInitEx([In, Out] ref RAPIINIT rapiInit);

            /// <summary>
            /// Cancel treats an E_FAIL result from this call as RAPI not being initialized.
            /// </summary>
            [DllImport("rapi.dll", EntryPoint = "CeRapiUninit", CharSet = CharSet.Unicode)]
            public static extern int CeRapiUninit();

            [DllImport("rapi.dll", EntryPoint = "CeRegOpenKeyEx", CharSet = CharSet.Unicode)]
            public static extern int CeRegOpenKeyEx(uint hKey, string lpSubKey, int ulOptions, uint samDesired, out uint phkResult);

            [DllImport("rapi.dll", EntryPoint = "CeRegCloseKey")]
            public static extern int CeRegCloseKey(uint hkey);

            [DllImport("rapi.dll", EntryPoint = "CeRegCreateKeyEx", CharSet = CharSet.Unicode)]
            public static extern int CeRegCreateKeyEx(
                uint hKey,
                string lpKeyName,
                int lpReserved,
                string szClass,
                int dwOptions,
                int samDesired,
                IntPtr lpSecurityAttributes,
                out uint phkResult,
                out RegCreateKeyDisposition lpdwDisposition);

            [DllImport("rapi.dll", EntryPoint = "CeRegDeleteKey", CharSet = CharSet.Unicode)]
            public static extern int CeRegDeleteKey(uint hKey, string subKey);

            [DllImport("rapi.dll", EntryPoint = "CeRegDeleteValue", CharSet = CharSet.Unicode)]
            private static extern int CeRegDeleteValue(uint hKey, string sValueName);

            /// <summary>
            /// Two overloads bind the same entry point: the IntPtr form allows a null buffer for
            /// the size query, and the byte[] form receives the data; lpchData is a byte count in
            /// both.
            /// </summary>
            [DllImport("rapi.dll", EntryPoint = "CeRegQueryValueEx", CharSet = CharSet.Unicode)]
            public static extern int CeRegQueryValueEx(uint hKey, string lpValueName, int lpReserved, out RegType lpType, byte[] lpData, ref int lpchData);

            [DllImport("rapi.dll", EntryPoint = "CeRegQueryValueEx", CharSet = CharSet.Unicode)]
            public static extern int CeRegQueryValueEx(uint hKey, string lpValueName, int lpReserved, out RegType lpType, IntPtr lpData, ref int lpchData);

            [DllImport("rapi.dll", EntryPoint = "CeRegSetValueEx", CharSet = CharSet.Unicode)]
            public static extern int CeRegSetValueEx(uint hKey, string lpValueName, int lpReserved, RegType dwType, byte[] lpData, int cbData);

            /// <summary>
            /// With CharSet.Unicode the string is marshalled as UTF-16, so cbData must be its
            /// length in bytes.
            /// </summary>
            [DllImport("rapi.dll", EntryPoint = "CeRegSetValueEx", CharSet = CharSet.Unicode)]
            public static extern int CeRegSetValueEx(uint hKey, string lpValueName, int lpReserved, RegType dwType, string lpszData, int cbData);

            [DllImport("rapi.dll", EntryPoint = "CeGetSystemInfo", CharSet = CharSet.Unicode)]
            public static extern void CeGetSystemInfo(ref SYSTEM_INFO lpSystemInfo);

            /// <summary>
            /// Field order and types set the native layout; size must hold the marshalled struct
            /// size, rapiInitHandle is what the worker waits on, and rapiInitErrorCode is passed to
            /// handlers.
            /// </summary>
            public struct RAPIINIT
            {
                public int size;
                public IntPtr rapiInitHandle;
                public int rapiInitErrorCode;
            }

            public enum RegCreateKeyDisposition : uint
            {
                CreatedNewKey = 1,
                OpenedExistingKey = 2,
            }

            /// <summary>
            /// Registry value type codes; DWORD and DWORD_LITTLE_ENDIAN share the value 4.
            /// </summary>
            public enum RegType : uint
            {
                NONE = 0,
                SZ = 1,
                EXPAND_SZ = 2,
                BINARY = 3,
                DWORD = 4,
                DWORD_LITTLE_ENDIAN = 4,
                DWORD_BIG_ENDIAN = 5,
                LINK = 6,
                MULTI_SZ = 7,
            }

            /// <summary>
            /// With the default sequential layout, the field order and sizes define how the data
            /// written by CeGetSystemInfo maps onto this struct.
            /// </summary>
            public struct SYSTEM_INFO
            {
                private ushort processorArchitecture;
                private ushort reserved;
                private uint pageSize;
                private IntPtr minimumApplicationAddress;
                private IntPtr maximumApplicationAddress;
                private uint activeProcessorMask;
                private uint numberOfProcessors;
                private ushort processorType;
                private ushort allocationGranularity;
                private ushort processorLevel;
                private ushort processorRevision;
            }
        }

        /// <summary>
        /// Carries the worker's inputs as a single object through Thread.Start; the struct is boxed
        /// there and unboxed in RapiThreadProc.
        /// </summary>
        private struct ThreadData
        {
            public AutoResetEvent ev;
            public string sessionId;
        }
    }
}
