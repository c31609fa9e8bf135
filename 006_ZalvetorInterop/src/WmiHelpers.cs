namespace Zalvetor.Interop
{
    using System;
    using System.Management;
    using System.Security.Principal;
    using System.Collections.Generic;
    using System.Text;
    using log4net;


    public static class WmiHelpers
    {
        private static readonly ILog _log = LogManager.GetLogger("WmiHelpers");

        #region Private Methods

        /// <summary>
        /// Escapes backslashes and quotes in the specified string.
        /// </summary>
        /// <param name="s">String to escape.</param>
        /// <returns>The escaped string.</returns>
        private static string EscapeString(string s)
        {
            StringBuilder stringBuilder = new StringBuilder(s.Length * 2);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"':
                    case '\'':
                    case '\\':
                        stringBuilder.Append('\\');
                        break;
                }

                stringBuilder.Append(c);
            }

            return stringBuilder.ToString();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the drive partition that is assigned to the specified device.
        /// </summary>
        /// <param name="deviceId">Device ID to get drive for.</param>
        /// <returns>The logical disk enumeration, containing assigned drive letter.</returns>
        public static ManagementObjectCollection GetLogicalDisksOnDevice(string deviceId)
        {
            string deviceQuery = string.Format(
                "ASSOCIATORS OF {{Win32_PnPEntity.DeviceID='{0}'}} WHERE ResultClass=Win32_DiskDrive",
                EscapeString(deviceId));

            try
            {
                var deviceSearcher = new ManagementObjectSearcher(deviceQuery);
                foreach (ManagementObject device in deviceSearcher.Get())
                {
                    string driveQuery = string.Format(
                        "ASSOCIATORS OF {{{0}}}"
                        + " WHERE ResultClass=Win32_DiskPartition", device.Path.RelativePath);

                    var driveSearcher = new ManagementObjectSearcher(driveQuery);
                    foreach (ManagementObject drive in driveSearcher.Get())
                    {
                        string logicalQuery = string.Format(
                            "ASSOCIATORS OF {{{0}}}"
                            + " WHERE ResultClass=Win32_LogicalDisk", drive.Path.RelativePath);

                        var logicalSearcher = new ManagementObjectSearcher(logicalQuery);
                        var logicalDisks = logicalSearcher.Get();
                        if (logicalDisks.Count > 0)
                        {
                            return logicalDisks;
                        }
                    }
                }
            }
            catch (ManagementException)
            {
                // Management exceptions mostly mean NoResults.
            }

            return null;
        }

        /// <summary>
        /// Gets the serial port that is assigned to the device.
        /// </summary>
        /// <param name="deviceId">Device ID to get serial port for.</param>
        /// <returns>The serial port name, or <c>null</c> if none was found.</returns>
        public static string GetSerialPortOnDevice(string deviceId)
        {
            try
            {
                var searcher = new ManagementObjectSearcher(
                    @"root\WMI", string.Format(
                    "SELECT * FROM MSSerial_PortName WHERE InstanceName='{0}_0'", EscapeString(deviceId)))
                    ;

                foreach (var device in searcher.Get())
                {
                    return (string)device["PortName"];
                }
            }
            catch (ManagementException)
            {
                // WMI may not always be available.
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Gets the SID of the specified process by querying WMI.
        /// </summary>
        /// <param name="processId">ID of the process to query.</param>
        /// <returns>SID of the account that owns or started the specified process.</returns>
        public static SecurityIdentifier GetProcessOwnerSid(int processId)
        {
            try
            {
                var searcher = new ManagementObjectSearcher(
                    string.Format("SELECT * FROM Win32_Process WHERE ProcessId={0}", processId));

                foreach (ManagementObject obj in searcher.Get())
                {
                    object[] result = new object[1];
                    if ((UInt32)obj.InvokeMethod("GetOwnerSid", result) == 0)
                    {
                        return new SecurityIdentifier((string)result[0]);
                    }
                }
            }
            catch (ManagementException)
            {
                // WMI may not always be available.
            }

            return null;
        }

        /// <summary>
        /// Gets the value of the defined wmiProperty for the given wmiObject
        /// such wmiObject for hardware identification.
        /// </summary>
        /// <param name="wmiObject">WMI object</param>
        /// <param name="wmiProperty">WMI object property</param>
        /// <returns>The value that depends on the given object WMI property.</returns>
        public static ICollection<string> GetWmiPropertyValue(string wmiObject, string wmiProperty)
        {
            List<string> results = new List<string>();
            
            try
            {
                string query = string.Format( "SELECT * FROM {0}", wmiObject);

                var searcher = new ManagementObjectSearcher(query);
                foreach (var obj in searcher.Get())
                {
                    results.Add((string)obj[wmiProperty]);
                }
            }
            catch (Exception exception)
            {
                results = null;
                _log.ErrorFormat("Error GetWmiPropertyValue('{0}', '{1}'). Exception: {2}",
                    wmiObject, wmiProperty, exception);
            }
           
            return results;
        }

        public static bool IsLANAdapterEnabled()
        {
            SelectQuery query = new SelectQuery(
                @"SELECT * FROM Win32_NetworkAdapter 
Where NetConnectionID != null 
AND ConfigManagerErrorCode=0 AND MACAddress LIKE '00:16%'");
            
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
            {
                bool enabled = searcher.Get().Count > 0;
                _log.InfoFormat("Local Area Connection status: {0}", enabled);
                return enabled;
            }
        }

        public static IEnumerable<string> GetCandidateAdaptersPnpIds()
        {
            List<string> networkAdapters = new List<string>();
            SelectQuery query = new SelectQuery(
                @"SELECT * FROM Win32_NetworkAdapter 
Where NetConnectionID != null AND ProductName = 'Intel(R) Gigabit CT Desktop Adapter'
AND ConfigManagerErrorCode=22");
            _log.Info("Listing all disabled adapters");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
            {
                var foundAdapters = searcher.Get();
                foreach (ManagementObject obj in foundAdapters)
                {
                    try
                    {
                        string adaptersPnpId = obj["PNPDeviceID"].ToString();
                        adaptersPnpId = adaptersPnpId.Substring(0, adaptersPnpId.LastIndexOf(@"\"));
                        _log.InfoFormat("Name: {0} PnPId: {1}", obj["NetConnectionId"].ToString(), adaptersPnpId);
                        networkAdapters.Add(adaptersPnpId);
                    }
                    finally
                    {
                        if (obj != null)
                        {
                            obj.Dispose();
                        }
                    }
                }

                return networkAdapters;
            }
        }
    }
}
