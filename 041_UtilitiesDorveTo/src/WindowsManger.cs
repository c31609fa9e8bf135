/*
 * Wraps Windows operations behind static methods: logging off, shutting down or rebooting after
 * the shutdown privilege is enabled on the process token, and locking the station. It also waits
 * for a service to reach the running state and captures the desktop to an image file through GDI.
 * Machine-wide environment variables are read and written under the HKEY_LOCAL_MACHINE Session
 * Manager\Environment key, and each registry write is followed by a WM_SETTINGCHANGE broadcast so
 * open windows can reload them. Local and remote registry helpers accept hive names such as
 * "HKEY_LOCAL_MACHINE" as strings. Failures are passed to the WindowsMangerErrorMessage event when
 * it has subscribers; some methods then rethrow, while others return an empty string or carry on.
 */
using System;
using System.Net.NetworkInformation;
using System.Management;

using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;

using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Utilities.DorveTo
{
    public static class WindowsManger
    {
        #region Native API
        /// <summary>
        /// The HWND_BROADCAST constant is defined as (HWND)0xffff.
        /// </summary>
        public const int HWND_BROADCAST = 0xffff;

        /// <summary>
        /// The WM_SETTINGCHANGE message (0x1A) (WM_WININICHANGE is deprecated)
        /// </summary>
        public const int WM_SETTINGCHANGE = 0x001A;

        /// <summary>
        /// Versions: Windows 2000, XP, Server 2003.
        /// </summary>
        public const int SMTO_NORMAL = 0x0000;

        /// <summary>
        /// Versions: Windows 2000, XP, Server 2003.
        /// Prevents the calling thread from processing any other requests until the function returns.
        /// </summary>
        public const int SMTO_BLOCK = 0x0001;

        /// <summary>
        /// Versions: Windows 2000, XP, Server 2003.
        /// The function returns without waiting for the time-out period to elapse if the receiving thread appears to not respond or "hangs."
        /// </summary>
        public const int SMTO_ABORTIFHUNG = 0x0002;

        /// <summary>
        /// Versions: Windows XP, Server 2003.
        /// The function does not enforce the time-out period as long as the receiving thread is processing messages.
        /// </summary>
        public const int SMTO_NOTIMEOUTIFNOTHUNG = 0x0008;

        /// <summary>
        /// Same value as WM_SETTINGCHANGE, so either name sends the same message.
        /// </summary>
        public const int WM_WININICHANGE = 0x001A;

        /// <summary>
        /// Attribute written into TokPriv1Luid.Attr so that AdjustTokenPrivileges turns the
        /// privilege on.
        /// </summary>
        internal const int  SE_PRIVILEGE_ENABLED = 0x00000002;
        /// <summary>
        /// Access rights requested together in OpenProcessToken, because the token is both queried
        /// and adjusted.
        /// </summary>
        internal const int  TOKEN_QUERY          = 0x00000008;
        internal const int  TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        /// <summary>
        /// Privilege name looked up by LookupPrivilegeValue; ExitWindowsEx needs it enabled to shut
        /// down or reboot.
        /// </summary>
        internal const string SE_SHUTDOWN_NAME      = "SeShutdownPrivilege";
        /// <summary>
        /// Flag values for ExitWindowsEx that SetWindowsState combines with a bitwise OR:
        /// forcedreboot gives 2 | 4 = 6, and forcedlogoff gives 0 | 4 = 4.
        /// </summary>
        internal const int  EWX_LOGOFF           = 0x00000000;
        internal const int  EWX_SHUTDOWN         = 0x00000001;
        internal const int  EWX_REBOOT           = 0x00000002;
        internal const int  EWX_FORCE            = 0x00000004;
        internal const int  EWX_POWEROFF         = 0x00000008;
        internal const int  EWX_FORCEIFHUNG      = 0x00000010;

        public delegate void WindowsMangerErrorMessageDel(string message);

        /// <summary>
        /// Typed form of the SMTO constants above, needed because the SendMessageTimeout import
        /// takes this enum rather than an int.
        /// </summary>
        [Flags]
        internal enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0,
            SMTO_BLOCK = 0x1,
            SMTO_ABORTIFHUNG = 0x2,
            SMTO_NOTIMEOUTIFNOTHUNG = 0x8
        }

        /// <summary>
        /// Matches a privilege block with one entry: a count, the privilege LUID and its
        /// attributes; Pack = 1 keeps the fields next to each other with no padding, so the layout
        /// the API reads lines up.
        /// </summary>
        [StructLayout (LayoutKind.Sequential, Pack = 1)]
        internal               struct TokPriv1Luid
        {
            public int Count;
            public long Luid;
            public int Attr;
        }

        /// <summary>
        /// lParam is declared as a string so that "Environment" is marshalled as a pointer to text,
        /// which is what a WM_SETTINGCHANGE receiver reads.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessageTimeout(IntPtr windowHandle, uint Msg,IntPtr wParam, string lParam, SendMessageTimeoutFlags flags, uint timeout, out IntPtr result);

        [DllImport("user32.dll")]
        internal static extern void LockWorkStation();

        /// <summary>
        /// SetLastError = true is what lets SetWindowsState read the failure code with
        /// Marshal.GetLastWin32Error afterwards.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling=true, SetLastError=true)]
        internal static extern bool ExitWindowsEx(int uFlags, int dwReason); 

        [DllImport("kernel32.dll", ExactSpelling=true)]
        internal static extern IntPtr GetCurrentProcess(); 

        [DllImport("advapi32.dll", ExactSpelling=true, SetLastError=true)]
        internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok); 

        [DllImport("advapi32.dll", SetLastError=true)]
        internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

        [DllImport("advapi32.dll", ExactSpelling=true, SetLastError=true)] 
        internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen );

        [DllImport("kernel32.dll", SetLastError=true)]
        internal static extern bool CloseHandle(IntPtr handle);

        #endregion

        

        /// <summary>
        /// Any failure gives false rather than an exception: an unknown service name, a wait that
        /// runs past MinutesToWait minutes (WaitForStatus throws TimeoutException), or any other
        /// error. With MinutesToWait = 2 the wait lasts at most two minutes; with 0 it returns true
        /// only if the service is already running.
        /// </summary>
        public static bool ServiceWaitForRuningStatus(string ServiceName, int MinutesToWait)
        {
            try
            {
                using (ServiceController svc = new ServiceController(ServiceName))
                {
                    TimeSpan t = new System.TimeSpan(0, MinutesToWait, 0);
                    svc.WaitForStatus(ServiceControllerStatus.Running, t);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Static event shared by every method here; when nobody subscribes, SetWindowsState writes
        /// its error to the console, and the registry helpers drop the text.
        /// </summary>
        public static event WindowsMangerErrorMessageDel WindowsMangerErrorMessage;

        /// <summary>
        /// Matching ignores case, since state is lowered first; a null state throws
        /// NullReferenceException. An unknown word does nothing and reports nothing, because
        /// Success stays true.
        /// </summary>
        public static void SetWindowsState(string state)
        {
            bool Success = true;
            switch (state.ToLower())
            {
                case "logoff":
                    Success = DoExitWindowsEx(EWX_LOGOFF);
                    break;
                case "shutdown":
                    Success = DoExitWindowsEx(EWX_SHUTDOWN);
                    break;
                case "reboot":
                    Success = DoExitWindowsEx(EWX_REBOOT);
                    break;
                case "forcedlogoff":
                    Success = DoExitWindowsEx(EWX_FORCE);
                    break;
                case "forcedshutdown":
                    Success = DoExitWindowsEx(EWX_SHUTDOWN | EWX_FORCE);
                    break;
                case "forcedreboot":
                    Success = DoExitWindowsEx(EWX_REBOOT | EWX_FORCE);
                    break;
                case "lockstation":
                    // The lock call returns nothing, so this branch never reports a failure.
                    LockWorkStation();
                    break;
            }

            if (!Success)
            {
                // This reads the error left by ExitWindowsEx, the last platform call
                // DoExitWindowsEx makes.
                int lastError = Marshal.GetLastWin32Error();

                if (WindowsMangerErrorMessage != null)
                {
                    WindowsMangerErrorMessage("WindowsManger GetLastError return " + lastError + " while trying to:" + state);
                }
                else
                {
                    Console.WriteLine("WindowsManger GetLastError return " + lastError + " while trying to:" + state);
                }

            }
        }

        /// <summary>
        /// Opens the current process token, looks up the shutdown privilege LUID, enables it, and
        /// closes the token before calling ExitWindowsEx with flg and reason 0. The results of the
        /// token calls are not checked, so only ExitWindowsEx's result becomes the return value.
        /// </summary>
        public static bool DoExitWindowsEx(int flg)
        {
            TokPriv1Luid tp;
            IntPtr hproc = GetCurrentProcess();
            IntPtr htok  = IntPtr.Zero;
            OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref htok); 
            tp.Count = 1; 
            tp.Luid  = 0;
            tp.Attr  = SE_PRIVILEGE_ENABLED; 
            LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid); 
            // The previous-state buffer and its length are passed as null and 0 because the
            // earlier privilege state is not kept.
            AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero); 
            CloseHandle(htok);
            return ExitWindowsEx(flg, 0); 
        }

        /// <summary>
        /// Reads the machine-wide value from the registry first. If the value is missing or the
        /// read fails, RegistryGetValue returns an empty string, and the process environment is
        /// used instead, which can return null when the variable is not set there either.
        /// </summary>
        public static string GetEnvironmentVariable(string envVarName)
        {
            // Registry.LocalMachine.ToString() gives the hive name, which RegistryGetValue puts in
            // front of the path.
            string data = RegistryGetValue(
                Microsoft.Win32.Registry.LocalMachine.ToString(),
                @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment",
                envVarName);


            if (data.Equals(string.Empty))
            {
                data = Environment.GetEnvironmentVariable(envVarName);
            }

            return data;
        }
        
        
        /// <summary>
        /// This method updates the registry variable and the environment variable, 
        /// but note that the environment variable will be updated only for new processes.
        /// </summary>
        /// <param name="VariableName"></param>
        /// <param name="Value"></param>
        /// <param name="relativepath"></param>
        public static void UpdateEnvironmentVariable(string VariableName, string Value, bool relativepath)
        {
            // When relativepath is true, Value is first turned into a full path through
            // FileManager, based on the execution path.
            if (relativepath)
            {
                Value = FileManager.GetFullPathRelativeToExecutionPath(Value);
            }

            UpdateEnvironmentVariableAction(VariableName, Value);
        }

        public static void UpdateEnvironmentVariable(string VariableName, string Value)
        {
            UpdateEnvironmentVariableAction(VariableName, Value);
        }


        /// <summary>
        /// Three steps in order: set the variable for this process, write it to the machine key as
        /// REG_SZ, then broadcast the change. RegistrySetValue rethrows on failure, so a failed
        /// write means no broadcast, while the process variable has already changed.
        /// </summary>
        private static void UpdateEnvironmentVariableAction(string VariableName, string Value)
        {
            Environment.SetEnvironmentVariable(VariableName, Value);

            RegistrySetValue(Microsoft.Win32.Registry.LocalMachine.ToString(),
                @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment",
                VariableName,
                RegistryValueKind.String,
                Value);

            IntPtr result = IntPtr.Zero;
            // The broadcast goes to all top-level windows with the text "Environment";
            // SMTO_ABORTIFHUNG and the 5000 ms timeout keep a hung window from holding up the
            // call, and result is not checked.
            WindowsManger.SendMessageTimeout((IntPtr)WindowsManger.HWND_BROADCAST,
                WindowsManger.WM_SETTINGCHANGE,
                IntPtr.Zero,
                "Environment",
                WindowsManger.SendMessageTimeoutFlags.SMTO_ABORTIFHUNG,
                5000,
                out result);
        }

        public static void ReplaceInEnvironmentVariable(string VariableName, string ValueToReplace, string newValue)
        {
            // A null result here means the variable is neither in the machine key nor in this
            // process, so nothing is written.
            string environmentVariable = GetEnvironmentVariable(VariableName);
            if (environmentVariable == null)
            {
                return;
            }

            // Regex.Escape makes ValueToReplace match as literal text, ignoring case, and the
            // lambda inserts newValue as is, so a "$" in it is not read as a group reference. For
            // example, replacing "c:\tools" with "D:\x" in "C:\Tools;c:\tools\bin" gives
            // "D:\x;D:\x\bin".
            string strippedVariable = Regex.Replace(environmentVariable, Regex.Escape(ValueToReplace), m => newValue, RegexOptions.IgnoreCase);

            UpdateEnvironmentVariable(VariableName, strippedVariable);
        }

        /// <summary>
        /// The new text goes in front of the current registry value, separated by ";": adding
        /// "C:\b" to "C:\a" stores "C:\b;C:\a", and when the value is missing it stores "C:\b;".
        /// The current process environment is not changed.
        /// </summary>
        public static void AppandToEnvironmentVariable(string VariableName, string ValueToAppand)
        {
            string registryPath = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";
            string registryEnvVar = RegistryGetValue(
                Microsoft.Win32.Registry.LocalMachine.ToString(),
                registryPath,
                VariableName);

            // This write goes straight to Registry.SetValue as REG_EXPAND_SZ, so environment
            // references in the text are kept as they are instead of being replaced as in
            // RegistrySetValue.
            Microsoft.Win32.Registry.SetValue(
                Microsoft.Win32.Registry.LocalMachine + "\\" + registryPath,
                VariableName,
                ValueToAppand + ";" + registryEnvVar,
                Microsoft.Win32.RegistryValueKind.ExpandString);

            IntPtr result = IntPtr.Zero;
            WindowsManger.SendMessageTimeout((IntPtr)WindowsManger.HWND_BROADCAST,
                WindowsManger.WM_SETTINGCHANGE,
                IntPtr.Zero,
                "Environment",
                WindowsManger.SendMessageTimeoutFlags.SMTO_ABORTIFHUNG,
                5000,
                out result);
        }

        /// <summary>
        /// RootKey must be a full hive name such as "HKEY_LOCAL_MACHINE". A missing value returns
        /// the "" default. A missing key makes GetValue return null, and ToString then throws, so
        /// that case also returns an empty string but also raises the error event.
        /// </summary>
        public static string RegistryGetValue(string RootKey, string RegistryPath, string RegKey)
        {
            try
            {
                return Microsoft.Win32.Registry.GetValue(RootKey + @"\" + RegistryPath, RegKey, "").ToString();
            }
            catch (Exception exception)
            {
                if (WindowsMangerErrorMessage != null)
                {
                    WindowsMangerErrorMessage(exception.ToString());
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Set's a registry value on the local machine.
        /// The regValue will be replaced with the real environment variable values.
        /// </summary>
        /// <param name="rootKey"></param>
        /// <param name="registryPath"></param>
        /// <param name="regKey"></param>
        /// <param name="regValueKind"></param>
        /// <param name="regValue"></param>
        public static void RegistrySetValue(string rootKey, string registryPath, string regKey, Microsoft.Win32.RegistryValueKind regValueKind, string regValue)
        {
            try
            {
                // Environment references in regValue are replaced with their current values
                // through FileManager before the write, so the stored text is already expanded.
                regValue = FileManager.ReplaceEnvVariableWithRealValues(regValue);
                Microsoft.Win32.Registry.SetValue(rootKey + @"\" + registryPath, regKey, regValue, regValueKind);
            }
            catch (Exception exception)
            {
                if (WindowsMangerErrorMessage != null)
                {
                    WindowsMangerErrorMessage(exception.ToString());
                }
                // After the event is raised the exception is rethrown, so callers such as
                // UpdateEnvironmentVariableAction stop at this point.
                throw;
            }
        }

        /// <summary>
        /// Failures are only reported, never thrown: an unknown root name, or a key that still has
        /// subkeys, which DeleteSubKey rejects. A missing key is ignored because
        /// throwOnMissingSubKey is false.
        /// </summary>
        public static void RegistryDeleteKey(string RootKey, string RegistryPath)
        {
            try
            {
                Microsoft.Win32.RegistryKey objRegistryKey = GetRootKeyFromString(RootKey);
                objRegistryKey.DeleteSubKey(RegistryPath, false);
            }
            catch (Exception exception)
            {
                if (WindowsMangerErrorMessage != null)
                {
                    WindowsMangerErrorMessage(exception.ToString());
                }
            }
        }


        public static void RegistryCreateKey(string rootKey, string registryPath)
        {
            try
            {
                Microsoft.Win32.RegistryKey objRegistryKey = GetRootKeyFromString(rootKey);
                                
                // CreateSubKey opens the key when it already exists, so calling this again for the
                // same path is not an error.
                objRegistryKey.CreateSubKey(registryPath);
            }
            catch (Exception exception)
            {
                if (WindowsMangerErrorMessage != null)
                {
                    string msg = string.Format("Error creating sub key [{0}]. The ex was: [{1}]", registryPath , exception.ToString());
                    WindowsMangerErrorMessage(msg);
                }
                throw;
            }
        }

        
        /// <summary>
        /// Opens the key for writing; if the key is missing, nothing happens, and a missing value
        /// is ignored because DeleteValue is called with false. Other errors are reported through
        /// the event and not thrown.
        /// </summary>
        public static void RegistryDeleteValue(string rootKey, string RegistryPath, string RegKey)
        {
            try
            {
                Microsoft.Win32.RegistryKey objRegistryKey = GetRootKeyFromString(rootKey);
                using (Microsoft.Win32.RegistryKey subKey = objRegistryKey.OpenSubKey(RegistryPath, true))
                {
                    if (subKey != null)
                    {
                        subKey.DeleteValue(RegKey, false);
                    }
                }
            }
            catch (Exception exception)
            {
                if (WindowsMangerErrorMessage != null)
                {
                    WindowsMangerErrorMessage(exception.ToString());
                }
            }
        }

        /// <summary>
        /// This always opens the LocalMachine hive on sServer, whatever RootKey holds; RootKey only
        /// feeds the permission object. A missing subkey makes OpenSubKey return null, and the
        /// resulting exception is caught, reported and turned into an empty string, the same result
        /// as a missing value.
        /// </summary>
        public static string RemoteRegistryLocalMachineGetValue(string sServer, string RootKey, string RegistryPath, string RegKey)
        {
            try
            {
                System.Security.Permissions.SecurityPermission perm = new System.Security.Permissions.SecurityPermission(
                          System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);

                System.Security.Permissions.RegistryPermission FullReg = new System.Security.Permissions.RegistryPermission(
                     System.Security.Permissions.RegistryPermissionAccess.AllAccess, RootKey);

                using (Microsoft.Win32.RegistryKey RootKeyRemote = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, sServer))
                using (Microsoft.Win32.RegistryKey subKey = RootKeyRemote.OpenSubKey(RegistryPath))
                {
                    if (subKey.GetValue(RegKey) != null)
                    {
                        return subKey.GetValue(RegKey).ToString();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                
            }
            catch (Exception exception)
            {
                if (WindowsMangerErrorMessage != null)
                {
                    WindowsMangerErrorMessage(exception.ToString());
                }
                return string.Empty;
            }
        }
        
        /// <summary>
        /// RootKey is not passed on: the LocalMachine hive and REG_SZ are always used.
        /// </summary>
        public static void RemoteRegistryLocalMachineSetValue(string sServer, string RootKey, string RegistryPath, string RegKey, string Value)
        {
            RemoteRegistrySetValue(sServer, Microsoft.Win32.RegistryHive.LocalMachine, RegistryPath, RegKey, Value, Microsoft.Win32.RegistryValueKind.String);
        }
        
        public static void RemoteRegistrySetValue(string sServer, Microsoft.Win32.RegistryHive registryHive, string RegistryPath, string RegKey, string Value, Microsoft.Win32.RegistryValueKind registryValueKind)
        {
            try
            {
                System.Security.Permissions.SecurityPermission perm = new System.Security.Permissions.SecurityPermission(
                          System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);

                System.Security.Permissions.RegistryPermission FullReg = new System.Security.Permissions.RegistryPermission(
                     System.Security.Permissions.RegistryPermissionAccess.AllAccess, registryHive.ToString());

                using (Microsoft.Win32.RegistryKey RootKeyRemote = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(registryHive, sServer))
                using (Microsoft.Win32.RegistryKey subKey = RootKeyRemote.OpenSubKey(RegistryPath, true))
                {
                    subKey.SetValue(RegKey, Value, registryValueKind);
                }
                
            }
            catch (Exception exception)
            {
                if (WindowsMangerErrorMessage != null)
                {
                    WindowsMangerErrorMessage(exception.ToString());
                }
                throw;
            }
        }

        public static void RemoteRegistryCreateKey(string sServer, string rootKey, string registryPath)
        {
            //http://www.csharphelp.com/archives2/archive321.html#:~:text=Creating%20A%20Key%20in%20HKEY_CLASSES_ROOT&text=ClassesRoot.,CreateSubKey(%22access007%22)%3B

            try
            {
                Microsoft.Win32.RegistryHive registryHive = GetRegistryHiveFromString(rootKey);

                System.Security.Permissions.SecurityPermission perm = new System.Security.Permissions.SecurityPermission(
                          System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);

                System.Security.Permissions.RegistryPermission FullReg = new System.Security.Permissions.RegistryPermission(
                     System.Security.Permissions.RegistryPermissionAccess.AllAccess, registryHive.ToString());

                // The empty using block exists only to close both keys; CreateSubKey creates the
                // key or opens it if it already exists on the remote machine.
                using (Microsoft.Win32.RegistryKey RootKeyRemote = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(registryHive, sServer))
                using (Microsoft.Win32.RegistryKey createdKey = RootKeyRemote.CreateSubKey(registryPath))
                {
                }

            }
            catch (Exception exception)
            {
                if (WindowsMangerErrorMessage != null)
                {
                    string msg = string.Format("Error creating sub key [{0}] on remote computer [{1}]. The ex was: [{2}]", registryPath, sServer, exception.ToString());
                    WindowsMangerErrorMessage(msg);
                }
                throw;
            }
        }

        public static void RemoteRegistryAdd(string sServer, string rootKey , string registryPath , 
            string regValueName , string regValueData , string regValueKindName)
        {
            //http://www.csharphelp.com/archives2/archive321.html#:~:text=Creating%20A%20Key%20in%20HKEY_CLASSES_ROOT&text=ClassesRoot.,CreateSubKey(%22access007%22)%3B

            try
            {
                Microsoft.Win32.RegistryHive registryHive = GetRegistryHiveFromString(rootKey);
                // An unrecognised kind name becomes RegistryValueKind.Unknown instead of an error.
                Microsoft.Win32.RegistryValueKind regValueKind = GetRegValueKindFromString(regValueKindName);

                // Environment references are replaced using this machine's values, before the data
                // is sent to sServer.
                regValueData = FileManager.ReplaceEnvVariableWithRealValues(regValueData);
                

                // A failure inside RemoteRegistrySetValue raises the event there and then again
                // here, so a subscriber sees two messages for one error.
                RemoteRegistrySetValue(sServer, registryHive, registryPath, regValueName, regValueData, regValueKind);
            }
            catch (Exception exception)
            {
                if (WindowsMangerErrorMessage != null)
                {
                    string msg = string.Format("Error creating Value [{0}] in key [{1}] on remote computer [{2}]. The ex was: [{3}]", regValueName, registryPath,sServer, exception);
                    WindowsMangerErrorMessage(msg);
                }
                throw;
            }
        }

        /// <summary>
        /// Only the four names below match, and the match is exact and case-sensitive; any other
        /// string throws.
        /// </summary>
        private static Microsoft.Win32.RegistryHive GetRegistryHiveFromString(string rootKey)
        {
            Microsoft.Win32.RegistryHive registryHive; ;
            switch (rootKey)
            {
                case "HKEY_LOCAL_MACHINE":
                    registryHive = Microsoft.Win32.RegistryHive.LocalMachine;
                    break;
                case "HKEY_CURRENT_USER":
                    registryHive = Microsoft.Win32.RegistryHive.CurrentUser;
                    break;
                case "HKEY_CLASSES_ROOT":
                    registryHive = Microsoft.Win32.RegistryHive.ClassesRoot;
                    break;
                case "HKEY_USERS":
                    registryHive = Microsoft.Win32.RegistryHive.Users;
                    break;
                default:
                    throw new Exception("RootKey initialization error");

            }
            return registryHive;
        }

        /// <summary>
        /// Maps three registry type names; everything else becomes Unknown, and no exception is
        /// thrown.
        /// </summary>
        private static Microsoft.Win32.RegistryValueKind GetRegValueKindFromString(string RegType)
        {
            Microsoft.Win32.RegistryValueKind regValueKind;
            switch (RegType)
            {                
                case "REG_SZ":
                    regValueKind = Microsoft.Win32.RegistryValueKind.String;
                    break;
                case "REG_EXPAND_SZ":
                    regValueKind = Microsoft.Win32.RegistryValueKind.ExpandString;
                    break;
                case "REG_DWORD":
                    regValueKind = Microsoft.Win32.RegistryValueKind.DWord;
                    break;
                default:
                    regValueKind = Microsoft.Win32.RegistryValueKind.Unknown;
                    break;
            }
            return regValueKind;
        }
        

        /// <summary>
        /// Get Root key for registry like HKEY_LOCAL_MACHINE, HKEY_CURRENT_USER
        /// </summary>
        /// <param name="RootKey"></param>
        /// <returns></returns>
        private static Microsoft.Win32.RegistryKey GetRootKeyFromString(string RootKey)
        {
            Microsoft.Win32.RegistryKey rootKey;
            switch (RootKey)
            {
                case "HKEY_LOCAL_MACHINE":
                    rootKey = Microsoft.Win32.Registry.LocalMachine;
                    break;
                case "HKEY_CURRENT_USER":
                    rootKey = Microsoft.Win32.Registry.CurrentUser;
                    break;
                case "HKEY_CLASSES_ROOT":
                    rootKey = Microsoft.Win32.Registry.ClassesRoot;
                    break;
                case "HKEY_USERS":
                    rootKey = Microsoft.Win32.Registry.Users;
                    break;
                default:
                    throw new Exception("Invalid Root Key: " + RootKey);
            }
            return rootKey;
        }

        public enum ExitWindowsOptions : int
        {
            Restart,
            Shutdown
        }

        public static class Screenshot
        {
            /// <summary>
            /// Gets the desktop window's device context, builds a memory context and a bitmap sized
            /// by GetDeviceCaps indexes 8 and 10 (passed as width and height), copies the screen
            /// into it, and saves it. Cleanup runs in finally, so the handles are released even
            /// when saving throws.
            /// </summary>
            public static void CaptureScreen(string fileName, ImageFormat imageFormat)
            {
                int hdcSrc = User32.GetWindowDC(User32.GetDesktopWindow()),
                    hdcDest = GDI32.CreateCompatibleDC(hdcSrc),
                    hBitmap = GDI32.CreateCompatibleBitmap(hdcSrc, GDI32.GetDeviceCaps(hdcSrc, 8), GDI32.GetDeviceCaps(hdcSrc, 10));

                // The bitmap must be selected into the memory context before BitBlt, because
                // BitBlt draws into whatever bitmap that context holds.
                GDI32.SelectObject(hdcDest, hBitmap);

                try
                {
                    // 0x00CC0020 is SRCCOPY
                    GDI32.BitBlt(hdcDest, 0, 0, GDI32.GetDeviceCaps(hdcSrc, 8), GDI32.GetDeviceCaps(hdcSrc, 10), hdcSrc, 0, 0, 0x00CC0020);

                    SaveImageAs(hBitmap, fileName, imageFormat);
                }
                finally
                {
                    Cleanup(hBitmap, hdcSrc, hdcDest);
                }
            }

            /// <summary>
            /// Releases the window context against the same desktop window it came from, then
            /// deletes the memory context and the bitmap.
            /// </summary>
            private static void Cleanup(int hBitmap, int hdcSrc, int hdcDest)
            {
                User32.ReleaseDC(User32.GetDesktopWindow(), hdcSrc);
                GDI32.DeleteDC(hdcDest);
                GDI32.DeleteObject(hBitmap);
            }

            private static void SaveImageAs(int hBitmap, string fileName, ImageFormat imageFormat)
            {
                // fileName needs a directory part: a bare name gives an empty directory name,
                // which CreateDirectory rejects with an exception.
                if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                }

                // FromHbitmap builds a GDI+ image from the GDI bitmap handle; it is copied into a
                // new Bitmap of the same size, which is then saved in imageFormat.
                using (Image img = Image.FromHbitmap(new IntPtr(hBitmap)))
                using (Bitmap bmp = new Bitmap(img, img.Width, img.Height))
                {
                    bmp.Save(fileName, imageFormat);
                }
            }
        }

        /// <summary>
        /// Handle parameters are declared as int, matching the int values Screenshot passes between
        /// these calls and User32.
        /// </summary>
        private static class GDI32
        {
            [DllImport("GDI32.dll", EntryPoint = "BitBlt")]
            public static extern bool BitBlt(int hdcDest,
                                             int nXDest,
                                             int nYDest,
                                             int nWidth,
                                             int nHeight,
                                             int hdcSrc,
                                             int nXSrc,
                                             int nYSrc,
                                             int dwRop
                                             );

            [DllImport("GDI32.dll", EntryPoint = "CreateCompatibleBitmap")]
            public static extern int CreateCompatibleBitmap(int hdc, int nWidth, int nHeight);

            [DllImport("GDI32.dll", EntryPoint = "CreateCompatibleDC")]
            public static extern int CreateCompatibleDC(int hdc);

            [DllImport("GDI32.dll", EntryPoint = "DeleteDC")]
            public static extern bool DeleteDC(int hdc);

            [DllImport("GDI32.dll", EntryPoint = "DeleteObject")]
            public static extern bool DeleteObject(int hObject);

            [DllImport("GDI32.dll", EntryPoint = "GetDeviceCaps")]
            public static extern int GetDeviceCaps(int hdc, int nIndex);

            [DllImport("GDI32.dll", EntryPoint = "SelectObject")]
            public static extern int SelectObject(int hdc, int hgdiobj);
        }

        private static class User32
        {
            [DllImport("User32.dll", EntryPoint = "GetDesktopWindow")]
            public static extern int GetDesktopWindow();

            [DllImport("User32.dll", EntryPoint = "GetWindowDC")]
            public static extern int GetWindowDC(int hWnd);

            [DllImport("User32.dll", EntryPoint = "ReleaseDC")]
            public static extern Int32 ReleaseDC(Int32 hWnd, Int32 hDC);
        }


    }
}
