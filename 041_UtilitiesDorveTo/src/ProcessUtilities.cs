/*
 * Starts, waits for and stops other processes, and hides or restores this process's console
 * window. ExecuteProcess is the single implementation behind two public overloads: it validates
 * the options, configures a Process, optionally streams its output to a handler, and then either
 * waits with an optional timeout or returns at once. The kill helpers all end in the private
 * KillSingleProcess, which ignores an already-exited process and throws if the process outlives a
 * five-second wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.IO;
using System.ServiceProcess;
using System.Net;

namespace Utilities.DorveTo
{
    public static class ProcessUtilities
    {
        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "GetWindowText")]
        static extern int GetWindowText(int hWnd, System.Text.StringBuilder title, int size);

        [DllImport("user32.dll", EntryPoint = "GetWindowModuleFileName")]
        static extern int GetWindowModuleFileName(int hWnd, System.Text.StringBuilder title, int size);

        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        static extern int EnumWindows(EnumWindowsProc ewp, int lParam);

        [DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
        static extern bool IsWindowVisible(int hWnd);

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", SetLastError = true)]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);


        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        /// <summary>
        /// SetConsoleVisibility shows the console with SW_RESTORE, which also un-minimizes it, and
        /// hides it with SW_HIDE.
        /// </summary>
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;
        /// <summary>
        /// The wait after Kill; the error message divides it by 1000, so 5000 prints as 5 seconds.
        /// </summary>
        private const int Kill_TIMEOUT_IN_MILISECONDS = 5000; //5 seconds

        /// <summary>
        /// Names are looked up without extension, so both "tool.exe" and "tool" match processes
        /// named tool. Blocks until every instance found at the call has exited, one after another,
        /// and returns at once when none is running.
        /// </summary>
        public static void WaitForProcess(string processName)
        {
            processName = Path.GetFileNameWithoutExtension(processName);
            Process[] bdConsoles = Process.GetProcessesByName(processName);
            foreach (Process p in bdConsoles)
            {
                p.WaitForExit();
            }
        }


        /// <summary>
        /// GetProcessById throws ArgumentException when no process has this ID, so this overload
        /// fails rather than doing nothing.
        /// </summary>
        public static void KillSingleProcess(int procID)
        {
            Process proc = Process.GetProcessById(procID);
            KillSingleProcess(proc);
        }


        /// <summary>
        /// The name must omit the extension, because GetProcessesByName does not strip it. Matches
        /// are killed in turn, and the first one that outlives its wait aborts the rest with its
        /// exception.
        /// </summary>
        public static void KillSingleProcessByName(string procName)
        {
            Process[] procs = Process.GetProcessesByName(procName);
            foreach (Process proc in procs)
            {
                KillSingleProcess(proc);
            }
        }

        /// <summary>
        /// Asks the process to close through CloseMainWindow, waits one second, and calls Kill only
        /// if it is still running. A null argument is ignored, and the using block disposes the
        /// Process, so the caller must not touch it afterwards.
        /// </summary>
        public static void CloseOrKillProcess(Process process)
        {
            if (process == null)
                return;

            using (process)
            {
                process.CloseMainWindow();
                var exited = process.WaitForExit(1000);

                if (!exited)
                    process.Kill();

                process.Close();
            }
        }

        private static void KillSingleProcess(Process procToKill)
        {
            if (procToKill == null)
            {
                throw new ArgumentNullException("procToKill");
            }

            try
            {
                // The name is read before Kill because ProcessName throws
                // InvalidOperationException once the process has exited, and the message below
                // needs it.
                string procName = procToKill.ProcessName;
                try
                {
                    // Kill throws InvalidOperationException when the process has already exited;
                    // that case is ignored, and the wait below then returns true at once. Other
                    // failures, such as Win32Exception, propagate, and finally still closes the
                    // handle.
                    procToKill.Kill();
                }
                catch (InvalidOperationException)
                { }
                
                bool exited = procToKill.WaitForExit(Kill_TIMEOUT_IN_MILISECONDS);
                if (!exited)
                {
                    string message = string.Format("Process {0} could not be killed after {1} seconds", procName, Kill_TIMEOUT_IN_MILISECONDS / 1000);
                    throw new Exception(message);
                }
            }
            finally
            {
                procToKill.Close();
            }
        }

        //The following method enables to start a process independent of parent process.
        //In order to so the following is used - UseShellExecute is set to true.
        public static void StartShellProcess(string filePath)
        {
            // ErrorDialog makes the shell show its own error dialog when the file cannot be
            // opened. filePath may also be a document, which opens in its associated program.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filePath) { UseShellExecute = true, ErrorDialog = true });
        }

        #region [new] IsLocalAddress
        public static bool IsLocalAddress(String hostName)
        {
            List<IPAddress> localIPList = new List<IPAddress>(Dns.GetHostAddresses(""));
            localIPList.Add(System.Net.IPAddress.Parse("127.0.0.1"));

            IPAddress parsedAddress;
            if (IPAddress.TryParse(hostName, out parsedAddress))
                return localIPList.Contains(parsedAddress);

            return Dns.GetHostAddresses(hostName).Any(a => localIPList.Contains(a));
        }
        #endregion

        /// <summary>
        /// Output-capturing overload; it always runs without the shell, which stream redirection
        /// requires.
        /// </summary>
        public static int ExecuteProcess(string processName, string args, bool isSynchronic, int? timeOut, bool showWindow, DataReceivedEventHandler dataReceivedEventHandler, string workingDirectory)
        {
            return ExecuteProcess(processName, args, isSynchronic, timeOut, showWindow, dataReceivedEventHandler, workingDirectory, false);
        }

        public static int ExecuteProcess(string processName, string args, bool isSynchronic, int? timeOut, bool showWindow, string workingDirectory, bool useShellExecute)
        {
            return ExecuteProcess(processName, args, isSynchronic, timeOut, showWindow, null, workingDirectory, useShellExecute);
        }

        /// <summary>
        /// Returns the exit code in synchronous mode and 0 in asynchronous mode. A null or empty
        /// processName throws ArgumentNullException. An output handler combined with
        /// useShellExecute throws ArgumentException, because redirection needs UseShellExecute to
        /// be false. The Process object is always closed in finally, but in asynchronous mode the
        /// started program keeps running.
        /// </summary>
        private static int ExecuteProcess(string processName, string args, bool isSynchronic, int? timeOut, bool showWindow, DataReceivedEventHandler dataReceivedEventHandler, string workingDirectory, bool useShellExecute)
        {
            Process process = new Process();
            string debugInfo = string.Format("ExecuteProcess method: processName:{0}, args:{1}, isSynchronic:{2},timeOut:{3},showWindow:{4},workingDirectory:{5}",
                                             processName, args, isSynchronic, timeOut, showWindow, workingDirectory);

            try
            {
                if (processName == null || processName == string.Empty)
                {
                    throw new ArgumentNullException("processName");
                }

                if (dataReceivedEventHandler != null)
                {
                    if (useShellExecute)
                    {
                        throw new ArgumentException("dataReceivedEventHandler can not have value while useShellExecute is true");
                    }
                }

                process.StartInfo.FileName = processName;
                process.StartInfo.Arguments = args;
                process.StartInfo.WorkingDirectory = workingDirectory;

                process.StartInfo.UseShellExecute = useShellExecute;
                if (showWindow)
                {
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                }
                else
                {
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    process.StartInfo.CreateNoWindow = true;
                }

                if (dataReceivedEventHandler != null)
                {
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    // One handler receives both stdout and stderr lines, interleaved, with no
                    // marker of which stream each came from; a null Data marks the end of a
                    // stream.
                    process.OutputDataReceived += dataReceivedEventHandler;
                    process.ErrorDataReceived += dataReceivedEventHandler;
                }

                process.Start();
                if (dataReceivedEventHandler != null)
                {
                    // Asynchronous reading can only begin after Start, once the redirected streams
                    // exist.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                }

                if (isSynchronic)
                {
                    // A positive timeout bounds the wait in milliseconds, while null, zero or a
                    // negative value waits without limit. For example, with timeOut 3000 a program
                    // still running after three seconds is killed, and the exception names the
                    // file, its arguments or "No arguments", and 3000 msec.
                    if (timeOut != null && timeOut.Value > 0)
                    {
                        bool processExited = process.WaitForExit(timeOut.Value);
                        if (!processExited)
                        {
                            process.Kill();
                            string formattedArgs = "No arguments";
                            if (args != null && args != string.Empty)
                            {
                                formattedArgs = args;
                            }
                            string message = string.Format("Process [{0}] with parameters [{1}] was terminated due to timeout of [{2}] msec", process.StartInfo.FileName, formattedArgs, timeOut.Value);
                            throw new Exception(message);
                        }
                        process.WaitForExit();
                    }
                    else
                    {
                        process.WaitForExit();
                    }
                    // ExitCode is read here, before finally calls Close, because it can no longer
                    // be read after that.
                    return process.ExitCode;
                }
                else //Asynchronic
                {
                    return 0;
                }
            }
            finally
            {
                process.Close();

            }
        }

        /// <summary>
        /// Signature of the EnumWindows callback: it receives each top-level window handle and the
        /// lParam given to EnumWindows, and returning false stops the enumeration.
        /// </summary>
        public delegate bool EnumWindowsProc(int hWnd, int lParam);

        public static void SetConsoleVisibility(bool show)
        {
            // GetConsoleWindow returns a zero handle when this process has no console, which
            // leaves ShowWindowAsync no window to act on.
            IntPtr windowHandle = GetConsoleWindow();

            SetConsoleVisibility(show, windowHandle);
        }

        [DllImport("kernel32.dll", EntryPoint = "GetConsoleTitle")]
        static extern int GetConsoleTitle(System.Text.StringBuilder sb, int size);

        [DllImport("kernel32.dll", EntryPoint = "GetConsoleWindow")]
        static extern IntPtr GetConsoleWindow();

        private static void SetConsoleVisibility(bool show, IntPtr windowHandle)
        {
            if (show)
            {
                // ShowWindowAsync posts the change to the window's thread and returns without
                // waiting, and its result is not checked.
                ShowWindowAsync(windowHandle, SW_RESTORE);
            }
            else
            {
                ShowWindowAsync(windowHandle, SW_HIDE);
            }
        }

        
    }
}
