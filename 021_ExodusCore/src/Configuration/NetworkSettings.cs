/*
 * Reads and changes the IPv4 address and DNS configuration of one Ethernet or Wi-Fi adapter. The
 * constructor fills the properties from the adapter's TCP/IP registry key and its live IP
 * properties. Static values go into the plain properties and DHCP-supplied values into the Auto
 * ones. The caller edits the plain properties and the two mode flags, then calls Save. Save
 * re-reads the current state and applies only the parts that changed, through netsh commands whose
 * exit codes decide success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using log4net;
using Microsoft.Win32;

namespace Exodus.Core.Configuration
{
    public class NetworkSettings
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(NetworkSettings));

        /// <summary>
        /// Fixed at construction; Save builds a fresh reading from this same interface to compare
        /// against.
        /// </summary>
        public NetworkInterface NetworkInterface { get; private set; }

        /// <summary>
        /// Chooses which address set is filled: the static properties when false, the Auto ones
        /// when true. The other set stays null.
        /// </summary>
        public bool IsAutoIP { get; set; }

        public string IPAddress { get; set; }

        public string SubnetMask { get; set; }

        public string DefaultGateway { get; set; }

        /// <summary>
        /// The Auto values are only read from the registry; Save compares and writes the static
        /// properties and flags, never these.
        /// </summary>
        public string AutoIPAddress { get; set; }

        public string AutoSubnetMask { get; set; }

        public string AutoDefaultGateway { get; set; }

        /// <summary>
        /// True only when DHCP is on and the registry holds no NameServer value.
        /// </summary>
        public bool IsAutoDNS { get; set; }

        public string PreferredDNSServer { get; set; }

        public string AlternateDNSServer { get; set; }

        public string AutoPreferredDNSServer { get; set; }

        public string AutoAlternateDNSServer { get; set; }

        public NetworkSettings(NetworkInterface networkInterface)
        {
            NetworkInterface = networkInterface;
            // The reading happens immediately, so constructing the object needs access to the
            // registry key.
            SetNetworkIntefaceProperties();
        }

        /// <summary>
        /// Only interfaces that support IPv4 and are Ethernet or Wireless80211 are returned, so
        /// loopback, tunnel and other adapter types are excluded.
        /// </summary>
        public static IEnumerable<NetworkInterface> GetAllNetworks()
        {
            return GetSupportedNetworks(NetworkInterfaceComponent.IPv4);
        }

        private static IEnumerable<NetworkInterface> GetSupportedNetworks(NetworkInterfaceComponent supports)
        {
            // Retrieve list of supported interfaces.
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces()
                .Where(a => a.Supports(supports) &&
                    (a.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                    a.NetworkInterfaceType == NetworkInterfaceType.Wireless80211))
                .ToArray();

            return networkInterfaces;
        }

        private void SetNetworkIntefaceProperties()
        {
            // Retrieve network info for specific interface
            var ipProps = NetworkInterface.GetIPProperties();

            // Connect to the TCPIP registry dir for specific adapter
            using (var key =
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).
                OpenSubKey($@"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces\{NetworkInterface.Id}"))
            {
                // Is DHCP enabled?
                var dhcpEnabled = key.GetValue("EnableDHCP");
                // EnableDHCP is numeric, so 1 gives true and 0 gives false; a missing value counts
                // as static addressing.
                IsAutoIP = dhcpEnabled != null && Convert.ToBoolean(dhcpEnabled);

                //
                //	There does not seem to be a more .NET way to access this stuff
                //	other than WMI and there are no object models exposed to support
                //	setting values.
                //

                if (!IsAutoIP)
                {
                    // Retrieve what the IP address should be.
                    IPAddress = GetRegistryStringValue(key, "IPAddress");

                    // Retrieve what the subnet should be.  
                    SubnetMask = GetRegistryStringValue(key, "SubnetMask");

                    // Retrieve the default gateway.
                    if (ipProps.GatewayAddresses != null)
                    {
                        // In static mode the gateway comes from the live IP properties, not the
                        // registry, and only the first one is kept.
                        var gateway = ipProps.GatewayAddresses.FirstOrDefault();

                        if (gateway != null)
                        {
                            DefaultGateway = Convert.ToString(gateway.Address);
                        }
                    }
                }
                else
                {
                    // Retrieve the DHCP supplied IP address.
                    AutoIPAddress = GetRegistryStringValue(key, "DhcpIPAddress");

                    // Retrieve the DHCP supplied subnet mask.
                    AutoSubnetMask = GetRegistryStringValue(key, "DhcpSubnetMask");

                    // Retrieve the DHCP supplied default gateway.
                    AutoDefaultGateway = GetRegistryStringValue(key, "DhcpDefaultGateway");
                }

                // For example, DHCP on with an empty NameServer gives automatic DNS, and DHCP on
                // with NameServer set gives manual DNS. With DHCP off, DNS is always manual.
                IsAutoDNS = IsAutoIP && string.IsNullOrEmpty(Convert.ToString(key.GetValue("NameServer")));

                if (!IsAutoDNS)
                {
                    // Retrieve the DNS servers configured in Windows.
                    var dnsServers = ipProps.DnsAddresses.Where(d => d.AddressFamily == AddressFamily.InterNetwork).ToArray();
                    if (dnsServers.Length > 0)
                    {
                        PreferredDNSServer = Convert.ToString(dnsServers.FirstOrDefault().ToString());
                        if (dnsServers.Length > 1)
                        {
                            AlternateDNSServer = Convert.ToString(dnsServers[1].ToString());
                        }
                    }
                }
                else
                {
                    // Retrieve the DHCP supplied DNS servers.
                    var dnsServers = key.GetValue("DhcpNameServer");
                    if (dnsServers != null)
                    {
                        // The value holds server addresses separated by spaces: the first token
                        // becomes the preferred server and the second the alternate.
                        var dnsServerAdresses = Convert.ToString(dnsServers).Split(' ');
                        if (dnsServerAdresses.Length > 0)
                        {
                            AutoPreferredDNSServer = dnsServerAdresses[0];
                        }

                        if (dnsServerAdresses.Length > 1)
                        {
                            AutoAlternateDNSServer = dnsServerAdresses[1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Helper method to retrieve the string[] or string value.
        /// </summary>
        /// <param name="registryKey"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string GetRegistryStringValue(RegistryKey registryKey, string name)
        {
            // Multi-string registry values arrive as string[] and yield their first entry, or null
            // when empty. Any other value type is converted with Convert.ToString, and a missing
            // value gives null.
            var value = registryKey.GetValue(name);
            if (value == null)
            {
                return null;
            }

            var stringValue = value as string[];
            if (stringValue != null)
            {
                return stringValue.FirstOrDefault();
            }

            return Convert.ToString(value);
        }

        public bool Save()
        {
            // A fresh reading of the adapter is the baseline, so only real differences trigger
            // netsh commands.
            var settings = new NetworkSettings(NetworkInterface);
            var isValid = true;
            // The address phase runs when the mode flips, or in static mode when the IP, mask or
            // gateway differ. Staying on DHCP does nothing here.
            if (settings.IsAutoIP != IsAutoIP ||
                (!IsAutoIP && (settings.IPAddress != IPAddress || settings.SubnetMask != SubnetMask ||
                               settings.DefaultGateway != DefaultGateway)))
            {
                if (IsAutoIP)
                {
                    isValid = SetAutoIP();
                }
                else
                {
                    isValid = SetIPv4IP();
                }

                if (!isValid)
                {
                    // A failed address change returns at once, so the DNS phase is skipped.
                    return false;
                }
            }

            // The DNS phase follows the same pattern, and its result alone is returned when the
            // address phase succeeded or did nothing.
            if (settings.IsAutoDNS != IsAutoDNS ||
                (!IsAutoDNS && (settings.PreferredDNSServer != PreferredDNSServer ||
                                settings.AlternateDNSServer != AlternateDNSServer)))
            {
                if (IsAutoDNS)
                {
                    isValid = SetAutoDNS();
                }
                else
                {
                    isValid = SetIPv4DNS();
                }
            }

            return isValid;
        }

        /// <summary>
        /// Switches both address and DNS back to DHCP, stopping at the first netsh failure.
        /// </summary>
        private bool SetIPv4Settings()
        {
            if (!SetAutoIP())
            {
                return false;
            }

            if (!SetAutoDNS())
            {
                return false;
            }

            return true;
        }

        private bool SetAutoIP()
        {
            return RunNetsh($"interface ip set address \"{NetworkInterface.Name}\" dhcp");
        }

        private bool SetAutoDNS()
        {
            return RunNetsh($"interface ip set dns \"{NetworkInterface.Name}\" dhcp");
        }

        private bool SetIPv4IP()
        {
            // The gateway is optional, but the IP and mask must be valid before any command runs.
            if (!IsValidAddress(IPAddress) || !IsValidAddress(SubnetMask) ||
                (!string.IsNullOrEmpty(DefaultGateway) && !IsValidAddress(DefaultGateway)))
            {
                _log.ErrorFormat("Invalid IPv4 settings for interface [{0}]", NetworkInterface.Name);
                return false;
            }

            // A present gateway is passed with metric 1; an empty one leaves a trailing space in
            // the arguments.
            var gateway = !string.IsNullOrEmpty(DefaultGateway) ? DefaultGateway + " 1" : string.Empty;
            return RunNetsh($"interface ip set address name=\"{NetworkInterface.Name}\" source=static {IPAddress} {SubnetMask} {gateway}");
        }

        private bool SetIPv4DNS()
        {
            // All existing DNS servers are removed first. If no preferred server is given, the
            // adapter ends with none, and the result of the delete is returned.
            var result = RunNetsh($"interface ip delete dns \"{NetworkInterface.Name}\" all");
            if (!result)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(PreferredDNSServer))
            {
                if (!IsValidAddress(PreferredDNSServer))
                {
                    _log.ErrorFormat("Invalid preferred DNS server for interface [{0}]", NetworkInterface.Name);
                    return false;
                }

                result = RunNetsh($"interface ip set dns \"{NetworkInterface.Name}\" static {PreferredDNSServer}");
                if (!result)
                {
                    return false;
                }

                if (!string.IsNullOrEmpty(AlternateDNSServer))
                {
                    if (!IsValidAddress(AlternateDNSServer))
                    {
                        _log.ErrorFormat("Invalid alternate DNS server for interface [{0}]", NetworkInterface.Name);
                        return false;
                    }

                    // The alternate is added at index 2 so it follows the preferred server, and it
                    // is considered only when a preferred server is set.
                    result = RunNetsh($"interface ip add dns \"{NetworkInterface.Name}\" {AlternateDNSServer} index=2");
                }
            }

            return result;
        }

        private static bool IsValidAddress(string address)
        {
            System.Net.IPAddress parsedAddress;
            // Spaces, tabs, quotes and line breaks are rejected before parsing because the value
            // is spliced into the netsh argument string, where they would split or end an
            // argument. TryParse accepts both IPv4 and IPv6 forms.
            return !string.IsNullOrEmpty(address)
                   && address.IndexOfAny(new[] {' ', '\t', '"', '\r', '\n'}) < 0
                   && System.Net.IPAddress.TryParse(address, out parsedAddress);
        }

        private static bool RunNetsh(string arguments)
        {
            // Both streams are redirected and read asynchronously so that the child process cannot
            // block on a full pipe while this method waits.
            var processInfo = new ProcessStartInfo("netsh", arguments)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            var process = Process.Start(processInfo);

            var output = string.Empty;

            // Only standard output is collected for the log; standard error is read and discarded.
            DataReceivedEventHandler outputDataReceived = (s, e) => output += Environment.NewLine + e.Data;

            process.OutputDataReceived += outputDataReceived;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // Waits with no timeout. The parameterless WaitForExit also waits for the asynchronous
            // readers to reach end of stream, so output is complete afterwards.
            process.WaitForExit();

            process.OutputDataReceived -= outputDataReceived;

            var exitCode = process.ExitCode;
            process.Dispose();

            // Success means exit code 0; anything else is logged with the arguments and collected
            // output.
            if (exitCode != 0)
            {
                _log.ErrorFormat("Error running netsh with arguments [{0}]. ExitCode='{1}'. Output: {2}",
                    arguments, exitCode, output);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares every field, the interface by reference. This is an overload, not an override
        /// of object.Equals, so collections and the == operator still use reference equality.
        /// </summary>
        public bool Equals(NetworkSettings networkSettings)
        {
            if (networkSettings == null)
            {
                return false;
            }

            return (NetworkInterface == networkSettings.NetworkInterface)
                   && IsAutoIP == networkSettings.IsAutoIP
                   && IPAddress == networkSettings.IPAddress
                   && SubnetMask == networkSettings.SubnetMask
                   && DefaultGateway == networkSettings.DefaultGateway
                   && AutoIPAddress == networkSettings.AutoIPAddress
                   && AutoSubnetMask == networkSettings.AutoSubnetMask
                   && AutoDefaultGateway == networkSettings.AutoDefaultGateway
                   && IsAutoDNS == networkSettings.IsAutoDNS
                   && PreferredDNSServer == networkSettings.PreferredDNSServer
                   && AlternateDNSServer == networkSettings.AlternateDNSServer
                   && AutoPreferredDNSServer == networkSettings.AutoPreferredDNSServer
                   && AutoAlternateDNSServer == networkSettings.AutoAlternateDNSServer;
        }
    }
}
