/*
 * Turns on a network adapter through the Windows Shell and reports whether it did so.
 * EnableNetworkAdapter looks for the Network Connections folder among the Control Panel items,
 * finds the adapter there by display name, and invokes its enable verb. It then waits for
 * NetworkChange to report that the network is available. The method resets the static event and
 * flags on each call, so calls must not overlap. It returns true only when the verb ran and the
 * signal arrived in time. A timeout throws Shell32WrapperException.
 */
using System.Threading;

namespace Exodus.Core
{
    using System;
    using System.Net.NetworkInformation;
    using log4net;
    using GenesisAlteraLib;
    using Shell32;

    /// <summary>
    /// Wrapper class for Shell32 lib.
    /// </summary>
    class Shell32Wrapper
    {
        #region Members

        private static readonly ILog _Log = LogManager.GetLogger(typeof(Shell32Wrapper));
        /// <summary>
        /// Manual-reset event; EnableNetworkAdapter resets it at the start of each call and the
        /// availability handler sets it.
        /// </summary>
        private static ManualResetEvent _IsConnected = new ManualResetEvent(false);
        private static bool _HasReceivedSignal = false;
        /// <summary>
        /// Wait limit in milliseconds after the verb is invoked.
        /// </summary>
        private static int _TimeOut = 5000;
        private static string _NetworkConnectionsFolderName = "Network Connections";
        private static string _AdapterName = "Local Area Connection";
        /// <summary>
        /// The ampersand marks the menu accelerator in the shell verb name. The comparison below
        /// ignores case but must still match the ampersand.
        /// </summary>
        private static string _Verb = "En&able";
        /// <summary>
        /// Becomes true only after the verb has run and the signal has arrived; every early return
        /// gives false.
        /// </summary>
        private static bool _IsBootRequired = false;
        #endregion 

        #region Methods
        /// <summary>
        /// Enables the network adapter with name <see cref="_AdapterName"/>
        /// </summary>
        internal static bool EnableNetworkAdapter()
        {
            try
            {
                _IsConnected.Reset();
                _HasReceivedSignal = false;
                _IsBootRequired = false;

                // When the hardware check fails, the method returns false without touching the
                // adapter.
                if (!GenesisAltera.IsZalvetorHardware())
                {
                    _Log.Warn("This is Samsung HW. Shell32Wrapper will NOT be used to enable the network adapter.");
                    return _IsBootRequired;
                }

                _Log.Info("This is Samsung HW. Shell32Wrapper will be used to enable the network adapter.");

                if (IsAdapterUp())
                {
                    _Log.InfoFormat("Adapter \"{0}\" is up.", _AdapterName);
                    return _IsBootRequired;
                }

                // Removing the handler before adding it keeps a single subscription across
                // repeated calls, so the event is not set twice per change.
                NetworkChange.NetworkAvailabilityChanged -= new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
                NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);        

                Shell shell = new Shell();
                // Opens the Control Panel namespace; the Network Connections folder is then
                // matched by exact display name among its items.
                Folder networkConnectionsFolder = shell.NameSpace((Object)ShellSpecialFolderConstants.ssfCONTROLS);

                Folder networkConnectionsSubFolder = null;
                ShellFolderItem adapter = null;
                FolderItemVerb verb = null;

                _Log.DebugFormat("Folder name: {0}, Adapter name: {1}, Verb name: {2}.", _NetworkConnectionsFolderName, _AdapterName, _Verb);

                foreach (FolderItem2 item in networkConnectionsFolder.Items())
                {
                    if (item.Name == _NetworkConnectionsFolderName)
                    {
                        // If GetFolder is not a Folder, the InvalidCastException is caught below
                        // and the method returns false.
                        networkConnectionsSubFolder = (Folder)item.GetFolder;
                        break;
                    }
                }

                if (networkConnectionsSubFolder == null)
                {
                    _Log.ErrorFormat("Folder \"{0}\" not found.", _NetworkConnectionsFolderName);
                    return _IsBootRequired;
                }

                foreach (FolderItem item in networkConnectionsSubFolder.Items())
                {
                    if (item.Name == _AdapterName)
                    {
                        adapter = (ShellFolderItem)item;
                        break;
                    }
                }

                if (adapter == null)
                {
                    _Log.ErrorFormat("Adapter \"{0}\" not found.", _AdapterName);
                    return _IsBootRequired;
                }

                foreach (FolderItemVerb item in ((FolderItem2)adapter).Verbs())
                {
                    if (String.Compare(item.Name, _Verb, true) == 0)
                    {
                        verb = item;
                        break;
                    }
                }

                if (verb != null)
                {
                    verb.DoIt();
                    // NetworkAvailabilityChanged reports overall network availability, so any
                    // adapter becoming available sets the event. The wait returns false after 5000
                    // ms without a signal.
                    _HasReceivedSignal = WaitHandle.WaitAll(new ManualResetEvent[] { _IsConnected }, _TimeOut);
                    if (!_HasReceivedSignal)
                    {
                        throw new Shell32WrapperException(String.Format("TimeOut: didn't received a signal that the network adapter has been enabled in {0} ms.", _TimeOut));
                    }

                    _IsBootRequired = true;
                }
                else
                {
                    _Log.InfoFormat("Verb \"{0}\" not found.", _Verb);
                }
            }
            catch(Shell32WrapperException ex)
            {
                _Log.Error("Shell32Wrapper.EnableNetworkAdapter() Has failed.", ex);
                throw ex;
            }
            catch (InvalidCastException ex)
            {
                _Log.Error("Shell32Wrapper.EnableNetworkAdapter() Has failed.", ex);
            }
            catch (MissingMethodException ex)
            {
                _Log.Error("Shell32Wrapper.EnableNetworkAdapter() Has failed.", ex);
            }
            catch (Exception ex)
            {
                _Log.Error("Shell32Wrapper.EnableNetworkAdapter() Has failed.", ex);
                throw ex;
            }

            return _IsBootRequired;
        }

        private static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {

            try
            {
                // Only a change to available sets the event; a change to unavailable is ignored.
                if (e.IsAvailable == true)
                {
                    _IsConnected.Set();                    
                }
            }
            catch (InvalidCastException ex)
            {
                _Log.Error("Shell32Wrapper.NetworkChange_NetworkAvailabilityChanged() Has failed.", ex);
            }
            catch (Exception ex)
            {
                _Log.Error("Shell32Wrapper.EnableNetworkAdapter() Has failed.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Check if <see cref="_AdapterName"/> is up
        /// </summary>
        public static bool IsAdapterUp()
        {

            try
            {
            // Get a list of all network interfaces (usually one per network card, dialup, and VPN connection)          
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface network in networkInterfaces)
            {
                // The first interface whose name matches exactly decides the result; it counts
                // only when its status is Up.
                if (network.Name == _AdapterName)
                    return network.OperationalStatus == OperationalStatus.Up;
            }
        }

            catch (InvalidCastException ex)
            {
                _Log.Error("Shell32Wrapper.EnableNetworkAdapter() Has failed.", ex);
            }
            catch (MissingMethodException ex)
            {
                _Log.Error("Shell32Wrapper.EnableNetworkAdapter() Has failed.", ex);
            }
            catch (Exception ex)
            {
                _Log.Error("Shell32Wrapper.EnableNetworkAdapter() Has failed.", ex);
                throw ex;
            }


            // Reached when no interface has the adapter name, or after a cast or missing-method
            // failure.
            return false;
        }

        

        #endregion Methods
    }
}
