/*
 * Drives a USB switch over a serial port. Initialize finds and opens the serial port and resets
 * the pigtails. The public methods map a Side to one of 16 ports and send checksummed text
 * commands, and Terminate closes everything. Every command passes through SendCommand, which waits
 * for a one-line reply and turns any failure into a UsbSwitchControllerException. The source and
 * target port fields are the only record of what is connected. Port scanning runs SwitchPort on a
 * timer thread, guarded by _portScanningLock. Most public methods throw NotInitialized unless the
 * serial port is open.
 */
using System;
using System.Collections.Specialized;
using System.IO.Ports;
using System.Threading;
using Exodus.Types;
using System.Diagnostics;
using log4net;

namespace Zalvetor.Exodus.Devices
{
    public static class UsbSwitchController
    {
        /// <summary>
        /// Reason codes carried by UsbSwitchControllerException; errors raised by the controller,
        /// including wrapped serial or parsing failures, are reported as one of these.
        /// </summary>
        public enum Error
        {
            Unknown,
            InitializationFailed,
            TerminationFailed,
            NotInitialized,
            CableNotFound,
            PortAlreadyUsed,
            NotConnected,
            ConnectionExists,
            NotScanning,
            BadCommand,
        }

        /// <summary>
        /// The exception type the controller throws; Error says which check failed, and the
        /// two-argument constructor keeps the underlying cause (serial I/O, timeout, parse) as
        /// InnerException.
        /// </summary>
        public class UsbSwitchControllerException : Exception
        {
            public Error Error { get; private set; }

            public UsbSwitchControllerException(Error error)
            {
                Error = error;
            }

            public UsbSwitchControllerException(Error error, Exception innerException)
                : base("", innerException)
            {
                Error = error;
            }
        }

        /// <summary>
        /// Ports are 0 to 15, and the cable list is indexed by port, so it needs at least this many
        /// entries. Ports below 8 form one bank and ports 8 to 15 the other, each addressed by port
        /// % 8.
        /// </summary>
        private const int PortsNum = 16;
        /// <summary>
        /// Marks a side with no open connection; SwitchPort maps it to port 15 so that scanning
        /// begins at port 0.
        /// </summary>
        private const int InvalidPort = -1;
        /// <summary>
        /// Milliseconds between SwitchPort calls while scanning.
        /// </summary>
        private const int ScanTimerInterval = 1500;

        private static ILog log = LogManager.GetLogger("UsbSwitchController");

        /// <summary>
        /// Current port of each side, or InvalidPort. It is set only after the open commands
        /// succeed and reset only after the close commands succeed.
        /// </summary>
        private static int _usbSwitchSourcePort = InvalidPort;
        private static int _usbSwitchTargetPort = InvalidPort;

        /// <summary>
        /// Lowest COM number accepted when Initialize picks the serial port.
        /// </summary>
        private static uint UsbSwitchComPort = uint.MaxValue;
        /// <summary>
        /// Cable name per port; a null or empty entry means no cable, and scanning skips that port.
        /// </summary>
        private static StringCollection UsbSwitchPortCables = null;

        private static SerialPort _serialPort;
        /// <summary>
        /// Non-null only while scanning is active; OpenConnection(Side) uses this as its scanning
        /// check.
        /// </summary>
        private static Timer _portScanningTimer;
        private static readonly object _portScanningLock = new object();

        /// <summary>
        /// Stores the configuration, opens the switch's serial port and resets the pigtails; any
        /// failure closes the port and surfaces as InitializationFailed.
        /// </summary>
        public static void Initialize(uint usbSwitchComPort, StringCollection usbSwitchPortCables)
        {
            UsbSwitchComPort = usbSwitchComPort;
            UsbSwitchPortCables = usbSwitchPortCables;

            try
            {
                string portName = null;
                // The first name in the returned order of the form COMn with n at or above the
                // minimum wins. For minimum 3 and names COM1, COM4, COM5, that is COM4. A
                // non-numeric suffix makes int.Parse throw, which ends up as InitializationFailed.
                var portNames = SerialPort.GetPortNames();
                foreach (var name in portNames)
                {
                    if (name.StartsWith("COM") && int.Parse(name.Substring(3)) >= UsbSwitchComPort)
                    {
                        portName = name;
                        break;
                    }
                }

                if (portName == null)
                {
                    throw new ApplicationException("USB switch not found on port >= " + UsbSwitchComPort);
                }

                // Re-initializing closes the previous port before replacing it.
                if (_serialPort != null)
                {
                    _serialPort.Close();
                }
                _serialPort = new SerialPort(portName, 38400, Parity.None, 8, StopBits.One);
                _serialPort.Open();
                // WriteLine also uses NewLine, so commands go out ending in CRLF too.
                _serialPort.NewLine = "\r\n"; // for reading a response until a new line

                 // Set echo mode to ON...
                 SendCommand("*0000000");

                // Disable all pigtails
                for (int port = 0; port < PortsNum; ++port)
                {
                    // With port % 8, the 16 iterations send indices 00 to 07, each twice.
                    SendCommand("*050" + (port % 8).ToString("00") + "00");
                    SendCommand("*060" + (port % 8).ToString("00") + "00");
                }
            }
            catch (Exception ex)
            {
                // After a failure the field still holds the closed port, so later IsOpen checks
                // report NotInitialized.
                if (_serialPort != null)
                {
                    _serialPort.Close();
                }
                throw new UsbSwitchControllerException(Error.InitializationFailed, ex);
            }
        }

        /// <summary>
        /// Stops scanning and quietly closes both sides, then closes the serial port in finally so
        /// it is released even when a switch command fails; any exception is rewrapped as
        /// TerminationFailed.
        /// </summary>
        public static void Terminate()
        {
            try
            {
                try
                {
                    InternalStopPortScanning();

                    InternalCloseConnection(Side.Source, false);
                    InternalCloseConnection(Side.Target, false);
                }
                finally
                {
                    _serialPort.Close();
                }
            }
            catch (Exception ex)
            {
                throw new UsbSwitchControllerException(Error.TerminationFailed, ex);
            }
        }

        /// <summary>
        /// Same teardown as Terminate but leaves the serial port open; exceptions from SendCommand
        /// pass through as they are.
        /// </summary>
        public static void Restart()
        {
            InternalStopPortScanning();

            InternalCloseConnection(Side.Source, false);
            InternalCloseConnection(Side.Target, false);
        }

        /// <summary>
        /// Connects side to a port carrying cable. With lightLed false, both the close and the open
        /// are quiet, so no LED commands are sent.
        /// </summary>
        public static void OpenConnection(Side side, string cable, bool lightLed)
        {
            if (_serialPort == null || !_serialPort.IsOpen)
            {
                throw new UsbSwitchControllerException(Error.NotInitialized);
            }

            // We allow using currently connected cable so the caller doesn't have to close the connection and then open it again
            var oldPort = (side == Side.Source) ? _usbSwitchTargetPort : _usbSwitchSourcePort;

            // The search takes the first matching port not held by the other side (oldPort).
            // Example: cable "A" on ports 2 and 7 with target on 2; opening source skips 2 and
            // stops at 7. If the loop runs out, port is 16: PortAlreadyUsed when only the other
            // side's port matched, CableNotFound when nothing matched.
            var port = 0;
            var cableFound = false;
            for (; port < PortsNum; ++port)
            {
                if (UsbSwitchPortCables[port] == cable)
                {
                    cableFound = true;

                    if (port != oldPort)
                    {
                        break;
                    }
                }
            }

            if (port == PortsNum)
            {
                if (cableFound)
                {
                    throw new UsbSwitchControllerException(Error.PortAlreadyUsed);
                }
                else
                {
                    throw new UsbSwitchControllerException(Error.CableNotFound);
                }
            }

            // If this side's current port already carries a cable with the same name, nothing is
            // sent and scanning is left running.
            var newPort = (side == Side.Source) ? _usbSwitchSourcePort : _usbSwitchTargetPort;
            if (newPort != InvalidPort && UsbSwitchPortCables[newPort] == cable)
            {
                return;
            }

            // Scanning stops first so the timer cannot switch this side while it is being
            // reconnected.
            InternalStopPortScanning();

            InternalCloseConnection(side, lightLed == false);
            InternalOpenConnection(side, port, lightLed == false);
        }

        /// <summary>
        /// Ends scanning and keeps the port it last selected for side, re-sending the open commands
        /// with the LED lit. If scanning has not selected a port yet, InternalOpenConnection does
        /// nothing and the side stays unconnected.
        /// </summary>
        public static void OpenConnection(Side side)
        {
            if (_serialPort == null || !_serialPort.IsOpen)
            {
                throw new UsbSwitchControllerException(Error.NotInitialized);
            }

            if (_portScanningTimer == null)
            {
                throw new UsbSwitchControllerException(Error.NotScanning);
            }

            var port = (side == Side.Source) ? _usbSwitchSourcePort : _usbSwitchTargetPort;

            InternalStopPortScanning();

            InternalOpenConnection(side, port, false);
        }

        /// <summary>
        /// Throws NotConnected when side has no port; otherwise stops scanning and closes that
        /// side, sending the LED commands.
        /// </summary>
        public static void CloseConnection(Side side)
        {
            if (_serialPort == null || !_serialPort.IsOpen)
            {
                throw new UsbSwitchControllerException(Error.NotInitialized);
            }

            var prevPort = (side == Side.Source) ? _usbSwitchSourcePort : _usbSwitchTargetPort;
            if (prevPort == InvalidPort)
            {
                throw new UsbSwitchControllerException(Error.NotConnected);
            }

            InternalStopPortScanning();

            InternalCloseConnection(side, false);
        }

        /// <summary>
        /// Both ports are read before closing because InternalCloseConnection resets the fields to
        /// InvalidPort. Both sides close quietly, then reopen crossed; an unconnected side is
        /// skipped, so source on 3 with no target becomes target on 3 with no source.
        /// </summary>
        public static void SwitchSides()
        {
            var tmp = _usbSwitchSourcePort;
            var newSourcePort = _usbSwitchTargetPort;
            var newTargetPort = tmp;

            InternalCloseConnection(Side.Source, true);
            InternalCloseConnection(Side.Target, true);

            InternalOpenConnection(Side.Source, newSourcePort, true);
            InternalOpenConnection(Side.Target, newTargetPort, true);
        }

        /// <summary>
        /// Sends the connected-state LED commands for side's port; the switch must be initialized
        /// and the side connected.
        /// </summary>
        public static void IndicateDeviceConnected(Side side)
        {
            if (_serialPort == null || !_serialPort.IsOpen)
            {
                throw new UsbSwitchControllerException(Error.NotInitialized);
            }

            var port = (side == Side.Source) ? _usbSwitchSourcePort : _usbSwitchTargetPort;
            if (port == InvalidPort)
            {
                throw new UsbSwitchControllerException(Error.NotConnected);
            }

            var portStr = port.ToString("00");
            SendCommand("*061" + portStr + "00"); // Close led
            SendCommand("*050" + portStr + "00");
        }

        /// <summary>
        /// Counterpart of IndicateDeviceConnected that sends the disconnected-state LED commands.
        /// </summary>
        public static void IndicateDeviceDisconnected(Side side)
        {
            if (_serialPort == null || !_serialPort.IsOpen)
            {
                throw new UsbSwitchControllerException(Error.NotInitialized);
            }

            var port = (side == Side.Source) ? _usbSwitchSourcePort : _usbSwitchTargetPort;
            if (port == InvalidPort)
            {
                throw new UsbSwitchControllerException(Error.NotConnected);
            }

            var portStr = port.ToString("00");
            SendCommand("*051" + portStr + "00"); // Open led
            SendCommand("*060" + portStr + "00");
        }

        /// <summary>
        /// StopPortScanning first closes whatever a previous scan connected; after that, both sides
        /// must be unconnected or ConnectionExists is thrown.
        /// </summary>
        public static void StartPortScanning(Side side)
        {
            if (_serialPort == null || !_serialPort.IsOpen)
            {
                throw new UsbSwitchControllerException(Error.NotInitialized);
            }

            StopPortScanning();

            if (_usbSwitchSourcePort != InvalidPort || _usbSwitchTargetPort != InvalidPort)
            {
                throw new UsbSwitchControllerException(Error.ConnectionExists);
            }

            lock (_portScanningLock)
            {
                // A due time of 0 runs the first SwitchPort at once on a thread-pool thread, then
                // every ScanTimerInterval ms.
                _portScanningTimer = new Timer(SwitchPort, side, 0, ScanTimerInterval);
            }
        }

        /// <summary>
        /// After halting the timer, quietly closes the side the scan connected: target when source
        /// is unconnected, else source. Does nothing when no scan was running.
        /// </summary>
        public static void StopPortScanning()
        {
            if (InternalStopPortScanning())
            {
                if (_usbSwitchSourcePort == InvalidPort)
                {
                    InternalCloseConnection(Side.Target, true);
                }
                else
                {
                    InternalCloseConnection(Side.Source, true);
                }
            }
        }

        /// <summary>
        /// Sends the circuit command by bank and port % 8, then the connect command by full
        /// two-digit port, then the LED command unless quiet. Example port 11 as source:
        /// "*0400300", then "*0101100". InvalidPort is a no-op.
        /// </summary>
        private static void InternalOpenConnection(Side side, int port, bool quiet)
        {
            if (port == InvalidPort)
            {
                return;
            }

            var isSource = (side == Side.Source);
            var upperBank = (port < 8);

            var portStr = port.ToString("00");
            var port8Str = (port % 8).ToString("00");

            SendCommand("*0" + (upperBank ? "3" : "4") + "0" + port8Str + "00"); // Open circuit
            SendCommand("*0" + (isSource ? "1" : "2") + "0" + portStr + "00"); // Connect as source/target
            if (quiet == false)
            {
                SendCommand("*051" + portStr + "00"); // Indicate cable is connected
            }

            // The port is recorded only after every command succeeded; a throwing SendCommand
            // leaves the field unchanged.
            if (isSource)
            {
                _usbSwitchSourcePort = port;
            }
            else
            {
                _usbSwitchTargetPort = port;
            }
        }

        /// <summary>
        /// Reverse of InternalOpenConnection: the disconnect command names only the side, then the
        /// circuit of the side's port is closed, then LED commands follow unless quiet. A side
        /// without a port sends nothing, so a second close is a no-op.
        /// </summary>
        private static void InternalCloseConnection(Side side, bool quiet)
        {
            var isSource = (side == Side.Source);

            int port = (isSource) ? _usbSwitchSourcePort : _usbSwitchTargetPort;
            if (port == InvalidPort)
            {
                return;
            }

            var upperBank = (port < 8);

            var portStr = port.ToString("00");
            var port8Str = (port % 8).ToString("00");

            SendCommand("*" + (isSource ? "09" : "10") + "00000"); // Disconnect source/target
            SendCommand("*0" + (upperBank ? "3" : "4") + "1" + port8Str + "00"); // Close circuit

            if (quiet == false)
            {
                SendCommand("*060" + portStr + "00"); // Indicate cable is disconnected
                SendCommand("*050" + portStr + "00");
            }

            if (isSource)
            {
                _usbSwitchSourcePort = InvalidPort;
            }
            else
            {
                _usbSwitchTargetPort = InvalidPort;
            }
        }

        /// <summary>
        /// Sends only the connect or disconnect step of the open/close sequences, leaving the
        /// circuit and the recorded port unchanged; the side must be connected.
        /// </summary>
        private static void EnableDataLines(Side side, bool enable)
        {
            var isSource = (side == Side.Source);
            var port = (isSource) ? _usbSwitchSourcePort : _usbSwitchTargetPort;
            Trace.Assert(port != InvalidPort, "port == InvalidPort in UsbSwitchController.EnableDataLines");

            var portStr = port.ToString("00");

            if (enable)
            {
                SendCommand("*0" + (isSource ? "1" : "2") + "0" + portStr + "00"); // Connect source/target
            }
            else
            {
                SendCommand("*" + (isSource ? "09" : "10") + "00000"); // Disconnect source/target
            }
        }

        /// <summary>
        /// Sends only the circuit step of the open/close sequences for the side's port, leaving the
        /// data lines and the recorded port unchanged.
        /// </summary>
        private static void EnablePowerLines(Side side, bool enable)
        {
            var isSource = (side == Side.Source);
            var port = (isSource) ? _usbSwitchSourcePort : _usbSwitchTargetPort;
            Trace.Assert(port != InvalidPort, "port == InvalidPort in UsbSwitchController.EnablePowerLines");

            var upperBank = (port < 8);

            var port8Str = (port % 8).ToString("00");

            if (enable)
            {
                SendCommand("*0" + (upperBank ? "3" : "4") + "0" + port8Str + "00"); // Open circuit
            }
            else
            {
                SendCommand("*0" + (upperBank ? "3" : "4") + "1" + port8Str + "00"); // Close circuit
            }
        }

        /// <summary>
        /// Returns true only when a timer was running. Dispose and the null store happen under the
        /// lock, so a SwitchPort waiting on the lock then sees null and returns without switching.
        /// </summary>
        private static bool InternalStopPortScanning()
        {
            if (_portScanningTimer == null)
            {
                return false;
            }

            lock (_portScanningLock)
            {
                _portScanningTimer.Dispose();
                _portScanningTimer = null;
            }

            return true;
        }

        /// <summary>
        /// Timer callback that moves side to the next port after its current one with a non-empty
        /// cable entry, wrapping around.
        /// </summary>
        private static void SwitchPort(object state)
        {
            var side = (Side)state;

            lock (_portScanningLock)
            {
                if (_portScanningTimer == null)
                {
                    return;
                }

                // Controller errors are swallowed, so a failed switch is simply tried again on the
                // next tick.
                try
                {
                    var oldPort = (side == Side.Source) ? _usbSwitchSourcePort : _usbSwitchTargetPort;
                    var connected = (oldPort != InvalidPort);

                    // Maps InvalidPort to 15 so the search starts at 0. Example: unconnected, with
                    // a cable only at port 5; the search stops at 5 and connects it. The next tick
                    // starts from 5, wraps back to 5 and, being connected, returns.
                    oldPort = (oldPort + PortsNum) % PortsNum;
                    var newPort = (oldPort + 1) % PortsNum;
                    while (newPort != oldPort)
                    {
                        if (string.IsNullOrEmpty(UsbSwitchPortCables[newPort]) == false)
                        {
                            break;
                        }

                        newPort = ++newPort % PortsNum;
                    }

                    // Returns when the search came back to its start and either the side is
                    // already on that port (a single cable) or that port has no cable either (no
                    // cables at all).
                    if (newPort == oldPort && (connected || string.IsNullOrEmpty(UsbSwitchPortCables[newPort])))
                    {
                        return;
                    }

                    InternalCloseConnection(side, true);
                    InternalOpenConnection(side, newPort, true);
                }
                catch (UsbSwitchControllerException)
                {
                    // Ignore
                }
            }
        }

        /// <summary>
        /// Sends one command and waits for its one-line reply. "#OK" or a reply starting with
        /// "#Zalvetor" counts as success, anything else throws BadCommand. Other errors, such as
        /// serial timeouts, become Unknown with the cause kept inside.
        /// </summary>
        private static void SendCommand(string command)
        {
            try
            {
                _serialPort.WriteLine(AppendChecksum(command));
                string response = _serialPort.ReadLine();
                if (response != "#OK" && response.StartsWith("#Zalvetor") == false)
                {
                    throw new UsbSwitchControllerException(Error.BadCommand);
                }
                // Each accepted command adds a 100 ms pause, so Initialize's 33 commands take over
                // 3.3 seconds.
                Thread.Sleep(100);
            }
            catch (UsbSwitchControllerException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new UsbSwitchControllerException(Error.Unknown, ex);
            }
        }

        /// <summary>
        /// Appends the sum of all character codes, cut to its low 8 bits, as three digits. Example
        /// "*0000000": 42 + 7×48 = 378, and 378 &amp; 0xff = 122, so "*0000000122" is sent.
        /// </summary>
        private static string AppendChecksum(string s)
        {
            var chsum = 0;

            foreach (char c in s)
            {
                chsum += c;
            }

            chsum &= 0xff;

            return s + chsum.ToString("000");
        }

        /// <summary>
        /// Cycles the data lines, and unless keepPowerOn also the power, of linkSide, which must be
        /// connected. Order: data off, wait dataLinesDelay, power off; sleep resetDuration; power
        /// on, wait dataLinesDelay, data on; sleep waitAfterReset.
        /// </summary>
        internal static void AnalogResetOnKioskBox(int resetDuration,
                                                   int waitAfterReset,
                                                   bool keepPowerOn,
                                                   int dataLinesDelay,
                                                   Side linkSide)
        {
            if (log.IsDebugEnabled)
            {
                System.Text.StringBuilder logLine = new System.Text.StringBuilder();
                logLine.Append("AnalogResetOnKioskBox ");

                logLine.Append("resetDuration=");
                logLine.Append(resetDuration);
                logLine.Append(" ");

                logLine.Append("waitAfterReset=");
                logLine.Append(waitAfterReset);
                logLine.Append(" ");

                logLine.Append("keepPowerOn=");
                logLine.Append(keepPowerOn);
                logLine.Append(" ");

                logLine.Append("dataLinesDelay=");
                logLine.Append(dataLinesDelay);
                logLine.Append(" ");

                logLine.Append("linkSide=");
                logLine.Append(linkSide.ToString());
                logLine.Append(" ");

                log.Debug(logLine.ToString());
            }

            log.Debug("AnalogResetOnKioskBox 0");

            // The disconnect phase runs when resetDuration > 0 or waitAfterReset is 0. With both
            // 0, only this phase runs and the lines are left off. With resetDuration 0 and
            // waitAfterReset > 0, only the reconnect phase runs, without the final wait.
            if (resetDuration > 0 || waitAfterReset == 0)
            {
                log.Debug("AnalogResetOnKioskBox 1");
                EnableDataLines(linkSide, false);
                if (keepPowerOn == false)
                {
                    log.Debug("AnalogResetOnKioskBox 2");
                    Thread.Sleep(dataLinesDelay);
                    EnablePowerLines(linkSide, false);
                }
            }

            if (resetDuration > 0)
            {
                Thread.Sleep(resetDuration);
            }
            log.Debug("AnalogResetOnKioskBox 3");

            // Example: resetDuration 2000, waitAfterReset 500, dataLinesDelay 100, keepPowerOn
            // false gives data off, 100 ms, power off, 2000 ms, power on, 100 ms, data on, 500 ms,
            // plus 100 ms per command.
            if (resetDuration > 0 || waitAfterReset > 0)
            {
                log.Debug("AnalogResetOnKioskBox 4");
                if (keepPowerOn == false)
                {
                    log.Debug("AnalogResetOnKioskBox 5");
                    EnablePowerLines(linkSide, true);
                    Thread.Sleep(dataLinesDelay);
                }
                
                EnableDataLines(linkSide, true);
            }
            if (resetDuration > 0)
            {
                Thread.Sleep(waitAfterReset);
            }
            log.Debug("AnalogResetOnKioskBox 6");
        }
    }
}
