/*
 * Polls the first wireless interface every five seconds and pushes a snapshot of radio state,
 * visible networks and the connected network to subscribers of WirelessPeriodicStatusNotification.
 * A refresh runs TryInitWlan, then TryRetrieveWlanNetworks, then GetFilteredNetworks, which keeps
 * one entry per SSID and counts a connected network only once the wireless adapter has an IP
 * address from WMI. The adapter is found by matching hardware addresses from SetupApi-enumerated
 * LAN devices against .NET network interfaces, with a fallback to a description match. Connect
 * stores the profile name in shared state, and a later refresh may delete that profile. Profile
 * creation, deletion and key lookup each acquire the interface again and turn failures into log
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml;
using Zalvetor.Exodus.Devices;
using log4net;

namespace Zalvetor.Connectivity
{
    /// <summary>
    /// Manage Wifi using native xp methods
    /// Once you connect to network the wifi module will cause your computer to be with 2 IPs
    /// This will cause the tousb module to fail on ip resolution
    /// </summary>
    public class WifiManager
    {
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created the singleton, through its
        /// message loop, so every refresh and every event handler runs on that thread.
        /// </summary>
        private readonly Timer _timerRadioStatusPoller;
        /// <summary>
        /// Created lazily by Instance with no lock, and creating it also starts the poll timer.
        /// </summary>
        private static WifiManager _instance;
        private static readonly ILog _log = LogManager.GetLogger("WifiManager");

        private WifiManager()
        {
            // The first timed refresh comes five seconds after construction unless
            // StartPeriodicRadioNotifications is called sooner.
            _timerRadioStatusPoller = new Timer { Interval = 5000 };
            _timerRadioStatusPoller.Tick += TimerRadioStatusPoller_Tick;
            _timerRadioStatusPoller.Start();
        }

        /// <summary>
        /// Null means the flag has not been set yet, and FeatureEnabled then reads as false.
        /// </summary>
        private static bool? _enabled;

        public static bool FeatureEnabled
        {
            get { return _enabled.GetValueOrDefault(false); }
            set
            {
                // Trace.Assert reports the failure but does not throw, so a second set still
                // overwrites the value.
                Trace.Assert(!_enabled.HasValue, @"WifiManager.Enabled property can only be set once");
                _enabled = value;
            }
        }

        /// <summary>
        /// Invoked whenever the status of wireless networks in the the area changes
        /// </summary>
        public event Action<WirelessStatusInfo> WirelessPeriodicStatusNotification;

        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static WifiManager Instance
        {
            // FeatureEnabled is not consulted here, so any access constructs the instance and
            // starts polling.
            get { return _instance ?? (_instance = new WifiManager()); }
        }

        /// <summary>
        /// Runs one immediate, synchronous refresh; the repeating part comes from the timer started
        /// in the constructor, whose tick also calls this method.
        /// </summary>
        public void StartPeriodicRadioNotifications()
        {
            RefreshWirelessStatus();
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread, so a slow subscriber delays the next
        /// poll.
        /// </summary>
        private void OnWirelessStatusRefreshed(WirelessStatusInfo newStatus)
        {
            if (WirelessPeriodicStatusNotification != null)
            {
                WirelessPeriodicStatusNotification(newStatus);
            }
        }

        private void RefreshWirelessStatus()
        {
            // These defaults are what gets reported when no interface is found or anything throws:
            // radio Off, a null list and no connected network. If only the network list fails, the
            // radio reads On while the list stays null.
            var radioStatus = RadioStatuses.Off;
            List<NetworkInfo> networks = null;
            NetworkInfo connectedNetwork = null;
            try
            {
                NativeWifi.WlanClient.WlanInterface wlanInterface;
                if (TryInitWlan(out wlanInterface))
                {
                    radioStatus = RadioStatuses.On;
                    NativeWifi.Wlan.WlanAvailableNetwork[] wlanNetworks;
                    if (TryRetrieveWlanNetworks(wlanInterface, out wlanNetworks))
                    {
                        networks = GetFilteredNetworks(wlanInterface, wlanNetworks, out connectedNetwork);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failed to get available networks", ex);
            }

            // Raised after the try block, so subscribers get a status on every refresh, including
            // failed ones.
            OnWirelessStatusRefreshed(new WirelessStatusInfo(radioStatus, networks, connectedNetwork));
        }

        private List<NetworkInfo> GetFilteredNetworks(NativeWifi.WlanClient.WlanInterface wlanInterface,
            IEnumerable<NativeWifi.Wlan.WlanAvailableNetwork> wlanNetworks, out NetworkInfo connectedNetwork)
        {
            // The out value must be assigned on every path. If several candidates are connected
            // and the adapter has an IP, the last one enumerated wins.
            connectedNetwork = null;

            // This dictionary is used to enforce uniquness by ssid, since several networks can be reported for the same
            // ssid (bugger, if the network id composed of both ssid and bbsid, see http://goo.gl/6zb0n).
            // Additionally there may be several profiles for each ssid (e.g. if user has tried to connect to different
            // security types, while trying to figure out what the actual security type is).
            // Other then the fact that networks are not unique by ssid - using this dictionary fits our needs best.
            var networkInfoDictionary = new Dictionary<string, NetworkInfo>();

            _log.Debug("Enumerating networks");
            foreach (var candidateNetwork in wlanNetworks)
            {
                var candidateNetworkInfo = new NetworkInfo(candidateNetwork);
                // Networks with an empty SSID are dropped entirely: they are neither listed nor
                // considered as the connected network.
                if (!string.IsNullOrEmpty(candidateNetworkInfo.SsidAsString))
                {
                    _log.Debug("network " + candidateNetworkInfo.SsidAsString);
                    if (candidateNetworkInfo.IsConnected)
                    {
                        // The IP check looks at the wireless adapter as a whole, not at this
                        // candidate; the argument only feeds the log messages.
                        if (HasIpAddress(candidateNetworkInfo))
                        {
                            connectedNetwork = candidateNetworkInfo;
                        }
                        else if (!candidateNetworkInfo.Profiles.Contains(_profileNameOfAttemptedNetworkConnection))
                        {
                            // Network has no IpAddress, and is not connected as a result of connection attempt.
                            // This may happen (for an unknow reasons) with existing profiles, just restart connection.
                            _log.DebugFormat(@"connection attempt was initiated with profile {0}, but was connected different profile",
                                _profileNameOfAttemptedNetworkConnection);
                            // Reached when a network reports connected without an IP and none of
                            // its profiles match the remembered attempt. The connection is restarted
                            // with the remembered profile and the name cleared, so the same attempt
                            // is not acted on again on the next poll.
                            Connect(_profileNameOfAttemptedNetworkConnection);
                            _profileNameOfAttemptedNetworkConnection = string.Empty;
                        }
                    }
                    // A connected candidate goes through the same de-duplication, so the list may
                    // hold a different entry for that SSID than the object returned in
                    // connectedNetwork.
                    EnforceDistinctNetworks(networkInfoDictionary, candidateNetworkInfo);
                }
            }

            // Order follows Dictionary enumeration, which is not guaranteed to match the order the
            // interface reported.
            return networkInfoDictionary.Values.ToList();
        }

        private static void EnforceDistinctNetworks(Dictionary<string, NetworkInfo> dictNetworkInfos, NetworkInfo candidateNetworkInfo)
        {
            // Trace for one SSID seen as A (no profile), B (profile), C (profile): A is added, B
            // replaces A, C trips the assert because B has a profile and then replaces B. The
            // entry finally kept is C.
            if (dictNetworkInfos.ContainsKey(candidateNetworkInfo.SsidAsString))
            {
                // In case when we have some networks with same ssid, prefer the network with the profile;
                // if there are two networks with no profiles at all or there are two profiles - we prefer the first of them.
                if (candidateNetworkInfo.HasProfile)
                {
                    _log.Debug("Found more then one network with same ssid. Preffering the one with profile");
                    Trace.Assert(!dictNetworkInfos[candidateNetworkInfo.SsidAsString].HasProfile,
                        "We assume only one profile per SSID, but several profiles found for ssid: " +
                        candidateNetworkInfo.SsidAsString);

                    dictNetworkInfos[candidateNetworkInfo.SsidAsString] = candidateNetworkInfo;
                }
            }
            else
            {
                dictNetworkInfos.Add(candidateNetworkInfo.SsidAsString, candidateNetworkInfo);
            }
        }

        /// <summary>
        /// Only called for candidates already reported as connected, which is why the first log
        /// line states it.
        /// </summary>
        private bool HasIpAddress(NetworkInfo candidateNetworkInfo)
        {
            _log.Debug("network status is: 'connected'");
            
            // Chains three lookups: adapter by hardware address or description, then that
            // adapter's MAC, then its IP through WMI. Any failure along the way yields false.
            if (DoesWirelessAdapterHasIPAddres(GetWirelessAdapter()))
            {
                _log.Debug("network has IpAddress.");
                return true;
            }

            _log.Debug("network doesn't have IpAddress yet.");
            return false;
        }

        /// <summary>
        /// Written by Connect and read and cleared during refresh; empty means no attempt is
        /// pending.
        /// </summary>
        private string _profileNameOfAttemptedNetworkConnection = string.Empty;

        /// <summary>
        /// Update wireless network status every X seconds
        /// </summary>
        private void TimerRadioStatusPoller_Tick(object sender, EventArgs e)
        {
            // Each tick does a full synchronous refresh, including the SetupApi and WMI queries,
            // on the timer's thread.
            StartPeriodicRadioNotifications();
        }

        private bool TryInitWlan(out NativeWifi.WlanClient.WlanInterface iface)
        {
            _log.Debug("Trying to Initialize NativeWifi");
            iface = null;
            try
            {
                // Only the first interface is ever used, so on machines with several wireless
                // adapters the others are ignored by every operation here.
                var wlan = NativeWifi.WlanClient.Instance;
                if ((wlan != null) && (wlan.Interfaces != null) && (wlan.Interfaces.Length > 0))
                {
                    _log.Debug("WlanInterface retrieved");
                    // pick the first available wlan adapter
                    iface = wlan.Interfaces[0];
                    return true;
                }
                _log.Error("No Wlan Interfaces found");
            }
            catch (Exception ex)
            {
                _log.Error("Failed to initialize Native Wifi objects", ex);
            }

            return false;
        }

        private bool TryRetrieveWlanNetworks(NativeWifi.WlanClient.WlanInterface wlanIface,
            out NativeWifi.Wlan.WlanAvailableNetwork[] wlanNetworks)
        {
            // The out value must be set before the try, because the catch path returns without
            // assigning it.
            wlanNetworks = null;
            try
            {
                // Scan is too long, tried it and always get timeout

                // List is immediate, however retrieve only previously scanned results
                wlanNetworks = wlanIface.GetAvailableNetworkList((NativeWifi.Wlan.WlanGetAvailableNetworkFlags)0);
                _log.DebugFormat("Found {0} networks", wlanNetworks.Length);
            }
            catch (Exception ex)
            {
                _log.Error("Failed to get available networks", ex);
                // Returning false leaves the caller reporting the radio On with a null network
                // list.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get profile keyMaterial (essentialy the encrypted password) for a given
        /// existing profile
        /// </summary>
        public string GetEncryptedPassPhraseOfExistingProfile(string profileName)
        {
            // Empty is returned when the profile XML can't be read or has no keyMaterial node.
            // LoadXml sits outside any try, so malformed XML propagates to the caller.
            var encryptedPassphrase = string.Empty;

            var profileXmlContent = GetExistingProfileXml(profileName);
            if (!string.IsNullOrEmpty(profileXmlContent))
            {
                var xmlDocument = new XmlDocument();
                var xmlNsmgr = new XmlNamespaceManager(xmlDocument.NameTable);
                // Profile elements live in this namespace, so the XPath needs the prefix; an
                // unprefixed //keyMaterial would match nothing.
                xmlNsmgr.AddNamespace("wlan", "http://www.microsoft.com/networking/WLAN/profile/v1");

                xmlDocument.LoadXml(profileXmlContent);
                var keyNode = xmlDocument.SelectSingleNode("//wlan:keyMaterial", xmlNsmgr);
                if (keyNode != null)
                {
                    encryptedPassphrase = keyNode.InnerText;
                }
            }

            return encryptedPassphrase;
        }

        /// <summary>
        /// Get the profile xml of an existing profile
        /// </summary>
        private string GetExistingProfileXml(string profileName)
        {
            // Empty on any failure, including failed interface initialization, since the exception
            // is logged and swallowed.
            var profileXml = string.Empty;
            try
            {
                NativeWifi.WlanClient.WlanInterface wlanInterface;
                if (TryInitWlan(out wlanInterface))
                {
                    profileXml = wlanInterface.GetProfileXml(profileName);
                    _log.DebugFormat("profile xml for profile {0} retrieved",
                        profileName);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failed to get profile xml", ex);
            }

            return profileXml;
        }

        /// <summary>
        /// Create a profile on the OS 
        /// Will overwrite a profile with same name
        /// </summary>
        public bool TryCreateProfile(string profileXml)
        {
            var success = false;
            _log.Debug("trying to create profile");

            try
            {
                NativeWifi.WlanClient.WlanInterface wlanInterface;
                if (TryInitWlan(out wlanInterface))
                {
                    // The profile name is taken from inside the XML, and the final argument allows
                    // an existing profile of that name to be replaced. AllUser makes the profile
                    // apply to all users.
                    wlanInterface.SetProfile(NativeWifi.Wlan.WlanProfileFlags.AllUser, profileXml, true);
                    _log.Debug("profile created");
                    success = true;
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failed to create profile", ex);
            }

            return success;
        }

        /// <summary>
        /// Delete the given profile
        /// </summary>
        private void TryDeleteProfile(NativeWifi.WlanClient.WlanInterface wlanIface, string profileName)
        {
            _log.Debug("Trying to delete profile " + profileName);

            try
            {
                // Failures are only logged; callers cannot tell whether the profile was removed.
                wlanIface.DeleteProfile(profileName);
                _log.Debug("profile deleted");
            }
            catch (Exception ex)
            {
                _log.Error("Failed to delete profile: " + profileName, ex);
            }
        }

        /// <summary>
        /// Connect using a named profile on the OS associated with the network adapter
        /// </summary>
        public void Connect(string profileName)
        {
            _log.Debug("trying to connect with profile: " + profileName);

            NativeWifi.WlanClient.WlanInterface wlanIface = null;
            bool wlanInitSuccess = false;

            try
            {
                // The assignment inside the condition records whether an interface was obtained,
                // so the catch only tries deletion when it has an interface to use.
                if (wlanInitSuccess = TryInitWlan(out wlanIface))
                {
                    // Memorize profile name of connection attempt
                    _profileNameOfAttemptedNetworkConnection = profileName;

                    // Profile mode with BSS type Any lets the named profile decide which network
                    // is joined.
                    wlanIface.Connect(
                        NativeWifi.Wlan.WlanConnectionMode.Profile,
                        NativeWifi.Wlan.Dot11BssType.Any,
                        profileName);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failed to connect with profile: " + profileName, ex);

                if (wlanInitSuccess)
                {
                    // A failed connect call also deletes the saved profile, so the caller must
                    // create it again before retrying.
                    TryDeleteProfile(wlanIface, profileName);
                }
            }
        }

        public void Disconnect()
        {
            _log.Debug("trying to disconnect");

            try
            {
                NativeWifi.WlanClient.WlanInterface wlanInterface;
                if (TryInitWlan(out wlanInterface))
                {
                    wlanInterface.Disconnect();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failed to disconnect", ex);
            }
        }

        /// <summary>
        /// Try and get the wifi network adapter
        /// </summary>
        /// <returns>wifi adapter interface or null</returns>
        private NetworkInterface GetWirelessAdapter()
        {
            NetworkInterface retVal = null;

            try
            {
                // Includes every interface on the machine, such as loopback and wired adapters,
                // which are only logged here.
                var interfaces = NetworkInterface.GetAllNetworkInterfaces();

                _log.Debug("Network adapters found:");
                foreach (var item in interfaces)
                {
                    _log.DebugFormat("{0}: {1}: {2}. {3}", item.NetworkInterfaceType, item.Name, item.Description, item);
                }

                // A null address from the SetupApi scan sends the search to the description
                // fallback below.
                var wirelessAdapterAddress = GetWifiPhysicalAddress();
                if (wirelessAdapterAddress != null)
                {
                    // PhysicalAddress.Equals compares the address bytes, so the match does not
                    // depend on how the address is formatted.
                    retVal = interfaces.FirstOrDefault(a => a.GetPhysicalAddress().Equals(wirelessAdapterAddress));
                    _log.DebugFormat("Found adapter {0} by address {1}", retVal.Description, wirelessAdapterAddress);
                }
                else
                {
                    // With wireless we search the name by orig desc
                    retVal = interfaces.FirstOrDefault(a => a.Description.Contains("Wireless"));
                    _log.DebugFormat("Found adapter {0} by description {1}", retVal.Description, "Wireless");
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failed to get wireless adapter", ex);
            }

            return retVal;
        }

        /// <summary>
        /// Does the adapter have an IP address associated with it
        /// </summary>
        private bool DoesWirelessAdapterHasIPAddres(NetworkInterface wirelessAdapter)
        {
            var retVal = false;

            if (wirelessAdapter != null)
            {
                var adapterMac = wirelessAdapter.GetPhysicalAddress();
                var adapterMacArr = adapterMac.GetAddressBytes();
                // Formats the MAC the way WMI reports MACAddress, as uppercase two-digit hex
                // joined by colons; for example, bytes 10 and 255 become "0A:FF".
                var adapterMACAddress = string.Join(":", adapterMacArr.Select(z => z.ToString("X2")).ToArray());
                var ipAddress = TryGetIpAddressByMac(adapterMACAddress);
                if (!string.IsNullOrEmpty(ipAddress) && ipAddress != "0.0.0.0")
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Query Windows Management Instrumentation to get
        ///     NetworkAdapterConfiguration for all adapters https://goo.gl/kqKMb
        /// and using it's LINQ to object (that is available since we work with .NET 4.0+) filter
        /// it by MAC address.
        /// This allows us to determine IP of the wireless adapter when we only know its MASC.
        /// </summary>
        /// <param name="macAddress">Colon delimited string</param>
        /// <returns>IP address as string or empty string if IP not found</returns>
        private string TryGetIpAddressByMac(string macAddress)
        {
            var ipAddress = string.Empty;

            try
            {
                // IPEnabled = 1 limits the query to adapters with IP bound, so an adapter without
                // IP yields no rows and an empty result.
                var wmi = "SELECT * From Win32_NetworkAdapterConfiguration WHERE IPEnabled = 1 And MACAddress = '{0}'";
                // Backslashes are escaped before quotes so that the backslashes added for quotes
                // are not doubled again, keeping the value a valid WQL string literal.
                var escapedMacAddress = (macAddress ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                var strQuery = string.Format(wmi, escapedMacAddress);
                using (var objComputerSearcher = new ManagementObjectSearcher(strQuery))
                using (var allConfigs = objComputerSearcher.Get())
                {
                    // The first configuration holding a non-empty string array supplies the
                    // result, and its first element is taken.
                    foreach (ManagementObject netConfig in allConfigs)
                    {
                        try
                        {
                            var ipAddresses = netConfig.GetPropertyValue("IPAddress");
                            // in some cases I've seen "is not a valid value for property"
                            // willing to sacrifice code cleanness to avoid cheking for "invalid value for property"
                            if ((ipAddresses != null) && (ipAddresses is string[]))
                            {
                                var ipAddrs = ipAddresses as string[];
                                if (ipAddrs.Length > 0)
                                {
                                    ipAddress = ipAddrs[0];
                                    break;
                                }
                            }
                        }
                        catch { }
                        finally
                        {
                            // Runs on the break path too, so the matching object is disposed
                            // before the loop exits.
                            netConfig.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any query failure leaves the empty string, which the caller reads as having no
                // IP.
                _log.Error("TryGetIpAddressByMac exception. " + ex.ToString());
            }

            return ipAddress;
        }

        /// <summary>
        /// Enumerates present NDIS LAN device interfaces through SetupApi and reads each one's
        /// hardware address and whether it is wireless.
        /// </summary>
        public static List<Interop.EthernetOrWifiPhysicalAddress> GetMacAddresses()
        {
            using (var d = SetupApi.SetupDeviceInformationSet.GetClassDevices(KnownDeviceInterfaces.NdisLan, null, IntPtr.Zero,
                SetupApi.SetupGetClassDevsFlags.Present | SetupApi.SetupGetClassDevsFlags.DeviceInterface))
            {
                var addresses = new List<Interop.EthernetOrWifiPhysicalAddress>();

                foreach (var di in d)
                {
                    string[] paths;

                    // Each device entry is disposed once its interface paths are read; only the
                    // path strings are used afterwards.
                    using (di)
                    {
                        // Following HTC Status 13 fix, prevent usual path if entire device driver is gone, or disconnected
                        if (di == null || di.CmDevice == null || di.CmDevice.Parent == null)
                            continue;

                        // In some cases, multiple device interfaces will be returned for a device, for the same KnownDeviceInterface
                        // (for example.. 2 mobile modems, MSIQ and MCCI, when connected via Proxy)
                        paths = di.GetDeviceInterfacePaths(KnownDeviceInterfaces.NdisLan);
                    }

                    // Devices exposing no usable interface path are skipped; only the first path
                    // is used even when several are returned.
                    if (paths == null || paths.Length < 1 || string.IsNullOrEmpty(paths[0]))
                        continue;

                    try
                    {
                        // Similar to System.BitConverter.ToString
                        // Result is a minus delimited string
                        addresses.Add(Interop.NetworkHelper.GetPhysicalAddressAndWifiness(paths[0]));
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                        // A device whose address can't be read is skipped instead of aborting the
                        // whole scan.
                        continue;
                    }
                    catch (Interop.NetworkHelperException)
                    {
                        continue;
                    }
                }

                // Returned inside the using, so the device set is disposed only after the list is
                // complete.
                return addresses;
            }
        }

        // http://msdn.microsoft.com/en-us/library/ff544657.aspx
        static System.Net.NetworkInformation.PhysicalAddress GetWifiPhysicalAddress()
        {
            // Get all ping enable mac addresses
            var addresses = GetMacAddresses();
            int v;
            
            foreach (var e in addresses)
            {
                // Entries whose address hashes to zero are treated as empty and skipped, along
                // with every non-wireless entry.
                v = e.address.GetHashCode();

                if ((v == 0) || !e.isWifi)
                {
                    continue;
                }

                // Check if it's the one
                var prefixes = new string[] { "0019", "DC85", "98FC" };
                // PhysicalAddress.ToString yields uppercase hex with no separators, so each prefix
                // is compared against the first two address bytes. The first wireless entry
                // matching any prefix is returned.
                foreach (string p in prefixes)
                {
                    if (e.address.ToString().StartsWith(p))
                        return e.address;
                }
            }
            // Null makes GetWirelessAdapter fall back to searching by adapter description.
            return null;
        }
    }
}
