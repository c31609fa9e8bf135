/*
 * Keeps one shared, reference-counted device-startup object that waits for a product device to
 * appear on a port, moves it out of boot-manager flash mode when needed, and returns connection
 * handles for ISI, JSON-type and DIAG channels. Callers get the object from CreateInstance and
 * must call Initialize before the device methods. They call Release once per CreateInstance, and
 * teardown happens only when the count reaches zero. Connection enumeration, presence waiting, and
 * connection creation and release all go through the single FuseClient made in Initialize, which
 * all holders share. The two timeout properties share the response timeout that ReadPSN uses for
 * JSON and NCSD reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Nokia.Chi;
using Nokia.Chi.Connectivity;
using Nokia.Chi.Connectivity.JsonMessaging;
using Nokia.Chi.Connectivity.JsonMessaging.Messages;
using Nokia.Chi.Connectivity.Messaging;
using Nokia.Chi.Connectivity.Messaging.Messages;
using Nokia.Chi.Connectivity.FuseAdaptation;
using Nokia.Marvin.Utilities;
using Nokia.Connectivity.Messaging.Messages;
using FuseLib;

namespace Nokia.Chi.Product.DeviceStartup
{
    /// <summary>
    /// The chi device startup
    /// </summary>
    public class ChiDeviceStartup : IChiDeviceStartup, IInitializable, IReleasable
    {
        /// <summary>
        /// The shared object handed out by CreateInstance. The static constructor creates it
        /// eagerly, and the final release sets it back to null so that a later CreateInstance
        /// builds a fresh object.
        /// </summary>
        private static ChiDeviceStartup ChiDeviceStartupInstance;
        /// <summary>
        /// Guards the shared instance and its ReferenceCount. CreateInstance and ReleaseInstance
        /// each wait at most 5000 ms for it and throw SimultaneousResourceHandlingException if it
        /// stays taken.
        /// </summary>
        private static readonly object ChiDeviceStartupInstanceFlagLock;
        /// <summary>
        /// Set only by the final release. Once it is true, Initialize throws
        /// ObjectDisposedException and both release paths return at once.
        /// </summary>
        private bool released;
        /// <summary>
        /// Set by Initialize and cleared by the final release. The device methods throw
        /// InvalidOperationException while it is false.
        /// </summary>
        private bool initialized;
        private MarvinTraceSource trace;
        /// <summary>
        /// Created in Initialize and released on the final release. Every connection query,
        /// presence wait and connection creation below runs through this one client, so all holders
        /// of the shared object use the same registration.
        /// </summary>
        private FuseClient fuseClient;

        /// <summary>
        /// Runs once before the type is first used, so the shared instance already exists before
        /// any CreateInstance call. That eager instance starts with a ReferenceCount of zero.
        /// </summary>
        static ChiDeviceStartup()
        {
            ChiDeviceStartupInstanceFlagLock = new object();

            if (ChiDeviceStartupInstance == null)
            {
                ChiDeviceStartupInstance = new ChiDeviceStartup();
            }
        }

        /// <summary>
        /// myTimeout backs only the ConfigureTimeout getter. myTimeSpan backs ResponseTimeout and
        /// the JSON or NCSD PSN read in ReadPSN. Both start at 5 seconds.
        /// </summary>
        private System.TimeSpan myTimeout = new System.TimeSpan(0, 0, 5);
        private System.TimeSpan myTimeSpan = new System.TimeSpan(0, 0, 5);

        /// <summary>
        /// Protected, so code outside the type hierarchy must go through CreateInstance. It only
        /// sets up tracing, named after the declaring type's namespace. The logged count is
        /// ReferenceCount + 1, which shows 1 for a new object because its count stays 0 until
        /// CreateInstance increments it.
        /// </summary>
        protected ChiDeviceStartup()
        {
            MethodBase methodBase;
            methodBase = MethodInfo.GetCurrentMethod();

            this.trace = new MarvinTraceSource(methodBase.DeclaringType.Namespace);
            this.trace.TraceInformation("{0} being initialized.", methodBase.Name);
            this.trace.TraceInformation("Version of {0}.dll is {1}.", Assembly.GetExecutingAssembly().GetName().Name, Assembly.GetExecutingAssembly().GetName().Version.ToString());
            this.trace.TraceInformation("{0} called, instance count:{1}", MethodInfo.GetCurrentMethod().Name, ReferenceCount + 1);
        }

        /// <summary>
        /// Number of CreateInstance calls not yet matched by a Release. It is changed only while
        /// the instance lock is held.
        /// </summary>
        private int ReferenceCount { get; set; }

        /// <summary>
        /// Returns the shared object and counts one more holder, rebuilding the object first if an
        /// earlier final release cleared it. For example, two calls leave the count at 2. The first
        /// Release drops it to 1 and keeps everything alive; the second drops it to 0 and tears
        /// down. Every caller gets the same object, so callers share its timeouts and FuseClient.
        /// </summary>
        public static IChiDeviceStartup CreateInstance()
        {
            if (!Monitor.TryEnter(ChiDeviceStartupInstanceFlagLock, 5000))
            {
                throw new SimultaneousResourceHandlingException("The method is being called simultaneously.");
            }

            // The finally block frees the lock even if building a new instance throws, so later
            // callers do not time out on the 5000 ms wait.
            try
            {
                if (ChiDeviceStartupInstance == null)
                {
                    ChiDeviceStartupInstance = new ChiDeviceStartup();
                }

                // Incremented while the lock is held so that a concurrent ReleaseInstance cannot
                // interleave with it.
                ChiDeviceStartupInstance.ReferenceCount += 1;

                return ChiDeviceStartupInstance;
            }
            finally
            {
                Monitor.Exit(ChiDeviceStartupInstanceFlagLock);
            }
        }

        /// <summary>
        /// Creates the FuseClient once. Repeat calls on an initialized object return without
        /// creating another. On a released object it throws, so a caller holding a torn-down
        /// reference must call CreateInstance again, which yields a new object, rather than
        /// re-initialize.
        /// </summary>
        public void Initialize()
        {
            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }

            if (this.IsInitialized())
            {
                return;
            }
            fuseClient = new FuseClient();

            this.initialized = true;
        }

        internal virtual bool IsReleased()
        {
            return this.released;
        }

        internal virtual bool IsInitialized()
        {
            return this.initialized;
        }

        /// <summary>
        /// Drops one reference, then tears down only when no holder remains and releasing is true.
        /// With releasing false the count still drops but nothing else happens. Teardown clears the
        /// trace, releases and drops the FuseClient, flips both flags, and clears the static
        /// instance so the next CreateInstance starts over.
        /// </summary>
        protected virtual void Release(bool releasing)
        {
            if (this.IsReleased())
            {
                return;
            }

            // The decrement comes before the check below, so the trace line shows the count left
            // after this release.
            ReleaseInstance();

            if (this.trace != null)
            {
                this.trace.TraceInformation("{0} called, instance count:{1}", MethodInfo.GetCurrentMethod().Name, ReferenceCount);
            }

            // Other holders still use the shared FuseClient, so it must stay alive until the last
            // one releases.
            if (ReferenceCount > 0)
            {
                return;
            }

            // Trace is cleared first, so nothing after this point in teardown may log.
            if (releasing)
            {
                this.trace = null;
                this.fuseClient.FuseClientRelease();
                this.fuseClient = null;
                this.released = true;
                this.initialized = false;
                ChiDeviceStartupInstance = null;
            }
        }

        /// <summary>
        /// Decrements the shared instance's count under the lock, never going below zero. An extra
        /// Release on a count of 0 therefore leaves it at 0, and the caller goes on to teardown. It
        /// acts on the static field rather than on this.
        /// </summary>
        private static void ReleaseInstance()
        {
            if (!Monitor.TryEnter(ChiDeviceStartupInstanceFlagLock, 5000))
            {
                throw new SimultaneousResourceHandlingException("The method is being called simultaneously.");
            }

            if (ChiDeviceStartupInstance.ReferenceCount > 0)
            {
                ChiDeviceStartupInstance.ReferenceCount -= 1;
            }

            Monitor.Exit(ChiDeviceStartupInstanceFlagLock);
        }

        /// <summary>
        /// Public release. It does nothing once released, throws if Initialize was never called,
        /// and otherwise logs and runs the counted release. Call it once per CreateInstance.
        /// </summary>
        public void Release()
        {
            if (this.IsReleased())
            {
                return;
            }

            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }
            
            // Logged here, before Release(true), because that call may set the trace to null.
            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            this.Release(true);

            // Tells the runtime not to finalize this object once an explicit Release has run.
            GC.SuppressFinalize(this);
        }




        #region TimeOut implementations

        /// <summary>
        /// Gets or sets the configure timeout.
        /// </summary>
        /// <value>The configure timeout.</value>
        /// <exception cref="System.IO.InvalidDataException">Device Startup: Configure timeout does not allow negative ConfigureTimeout.</exception>
        public TimeSpan ConfigureTimeout
        {
            get
            {
                this.trace.TraceInformation("{0} get called.", MethodInfo.GetCurrentMethod().Name);
                this.trace.TraceWarning("This method will be removed in future. Use ResponseTimeout instead, which is TimeSpan!!");
                return this.myTimeout;
            }

            // Writes both fields, so ResponseTimeout and the JSON PSN read follow it. For example,
            // setting 10 s makes both getters return 10 s. A later ResponseTimeout of 3 s changes
            // only the response value and leaves ConfigureTimeout at 10 s.
            set
            {
                this.trace.TraceInformation("{0} set called.", MethodInfo.GetCurrentMethod().Name);
                this.trace.TraceWarning("This method will be removed in future. Use ResponseTimeout instead, which is TimeSpan!!");
                // The comparison is strictly greater than zero, so TimeSpan.Zero is rejected and
                // throws, just as negative values do.
                if (value > new TimeSpan(0, 0, 0))
                {
                    this.myTimeout = value;
                    this.myTimeSpan = value;
                    this.trace.TraceInformation("Device Startup Timeout: " + this.myTimeout);
                    Console.WriteLine( "Device Startup timeout: " + this.myTimeout);
                }
                else
                {
                    trace.TraceError("Device Startup: Configure timeout does not allow negative ConfigureTimeout: " + value);
                    throw new InvalidDataException("Device Startup: Configure timeout does not allow negative ConfigureTimeout.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the response timeout.
        /// </summary>
        /// <value>The response timeout.</value>
        /// <exception cref="System.IO.InvalidDataException">DeviceStartup: Configure timeout does not allow negative ResponseTimeout.</exception>
        public TimeSpan ResponseTimeout
        {
            get
            {
                this.trace.TraceInformation("{0} get called.",MethodInfo.GetCurrentMethod().Name);
                Console.WriteLine("DeviceStartup timeout read: " + this.myTimeSpan);
                return this.myTimeSpan;
            }

            // Changes only myTimeSpan, so ConfigureTimeout keeps its last value. Zero and negative
            // values throw InvalidDataException without changing anything.
            set
            {
                this.trace.TraceInformation("{0} set called.",MethodInfo.GetCurrentMethod().Name);
                if (value > new TimeSpan(0, 0, 0))
                {
                    this.myTimeSpan = value;
                    Console.WriteLine("DeviceStartup timeout: " + this.myTimeSpan);
                }
                else
                {
                    trace.TraceError("DeviceStartup: Configure timeout does not allow negative ResponseTimeout: " + value);
                    throw new InvalidDataException("DeviceStartup: Configure timeout does not allow negative ResponseTimeout.");
                }
            }
        }

        #endregion TimeOut implementations

        #region WaitDeviceReady

        /// <summary>
        /// the method blocks until first connection (also already existing if any connection
        /// )to product device is now established. The method disconnects immediately and is not able to communicate with the device.
        /// Used by applications only interested of  waiting the apperiance of a device.
        /// </summary>
        public DeviceConnections WaitDeviceReady(DeviceConnectionInfo deviceConnectionInfo, TimeSpan timeOut)
        {
            // Uses the device's port string with UNKNOWN, so a connection of any type ends the
            // wait. Both flags are true, but the ready-indication wait at the end applies only to
            // ISI requests, so it never runs on this path.
            string port = deviceConnectionInfo.PortString;
            
            return WaitDeviceReady(port, ConnectionIdEnum.UNKNOWN, timeOut, true, true);
        }
        /// <summary>
        /// Same as the full overload, with the ready indication and optimized boot-manager start
        /// both turned on.
        /// </summary>
        public DeviceConnections WaitDeviceReady(string portString, ConnectionIdEnum connectionType, TimeSpan timeOut)
        {
            return WaitDeviceReady(portString, connectionType, timeOut, true, true);
        }

        /// <summary>
        /// the method blocks until first connection (also already existing if any connection
        /// )to product device is now established. The method disconnects immediately and is not able to communicate with the device.
        /// Used by applications only interested of  waiting the apperiance of a device.
        /// </summary>
        public DeviceConnections WaitDeviceReady(string portString, ConnectionIdEnum connectionType, TimeSpan timeOut, bool waitReadyIndication, bool optimzeBootMgr)
        {

            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }

            trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            // eventResult tracks whether a connection of the requested type has been seen, with
            // UNKNOWN meaning any type. deviceConnectionInfo records whether the port had any
            // connection at all on entry. noMtcCycleCheckIndications arms the final ISI indication
            // wait, and it is set only on the path where the method had to wait for the device.
            bool eventResult = false;
            bool deviceConnectionInfo = false;
            bool noMtcCycleCheckIndications = false;
            // StartTime is reset after the first wait and measures the boot phases from the moment
            // the device appeared. StartWaitTime measures the second wait and then the indication
            // wait.
            DateTime StartTime = DateTime.Now;
            DateTime StartWaitTime = DateTime.Now;
            
            // Registration must come before the enumeration and the presence waits below.
            fuseClient.FuseClientRegister();

            double span;
            string traceText;
            DeviceConnections result = new DeviceConnections();
            ConnectionInfo[] connectionInfosExisting = new ConnectionInfo[] { };
            
            trace.TraceInformation("GetExistingConnections");

            // First checks what is already up on the port. Any connection at all counts as the
            // device being present, and then no waiting happens even if no connection matches the
            // requested type. In that case eventResult stays false and an empty DeviceConnections
            // comes back.
            connectionInfosExisting = fuseClient.GetExistingConnections(portString);
            System.Console.WriteLine("connectionInfos count:" + connectionInfosExisting.Length);
            foreach (ConnectionInfo item in connectionInfosExisting)
            {
                deviceConnectionInfo = true;
                traceText = string.Format("WaitDeviceReady: portstring:{0}, Device has connections", portString ); HelperFunctions.AppendTraceText(traceText);
                if (connectionType == ConnectionIdEnum.UNKNOWN || item.ConnectionType == connectionType)
                {
                    eventResult = true;
                    traceText = string.Format("WaitDeviceReady: Expected connection found" + connectionType); HelperFunctions.AppendTraceText(traceText);
                    // The first match ends the scan. deviceConnectionInfo is already true by this
                    // point.
                    break;
                }
            }
            DtlConnection dtlConnection;
            IChiConnection connectionForFuseAdapter;
            IJsonMessaging jsonMessaging;
            BootLoaderCommands commands;
            IChiIsiMessaging ChiIsiMessaging;
            // The device is absent. The method subscribes to presence events, waits up to timeOut
            // for a matching connection, and then unsubscribes. The optimization flag is passed to
            // eventWait as well.
            if (deviceConnectionInfo == false)
            {
                // Only this path arms the ISI indication wait, and only when the caller asked for
                // it.
                if (waitReadyIndication) { noMtcCycleCheckIndications = true; }
                fuseClient.RegisterToProductPresences();

                traceText = string.Format("WaitDeviceReady: portstring:{0}, Device has no connections, waiting...",portString); HelperFunctions.AppendTraceText(traceText);
                eventResult = fuseClient.eventWait(portString, connectionType, timeOut, optimzeBootMgr);
                fuseClient.UnRegisterFromProductPresences();
                StartTime = DateTime.Now;

                // A null list marks a failed wait, so the flash-mode loop is skipped. The final
                // enumeration at the end of this branch still runs, so a connection that appears
                // late can still be picked up.
                connectionInfosExisting = null;

                if (eventResult)
                {
                    traceText = string.Format("WaitDeviceReady: portstring:{0}, Device has connections", portString ); HelperFunctions.AppendTraceText(traceText);
                    connectionInfosExisting = fuseClient.GetExistingConnections(portString);
                }
                if (connectionInfosExisting != null)
                {
                    // eventResult is reset for each item. Only the current item's match decides
                    // whether the second wait below runs for a FlashBootMgr entry.
                    foreach (ConnectionInfo item in connectionInfosExisting)
                    {
                        eventResult = false;
                        if (connectionType == ConnectionIdEnum.UNKNOWN || item.ConnectionType == connectionType)
                        {
                            eventResult = true;
                            span = HelperFunctions.GetTimeSpan(StartTime);
                            traceText = string.Format("WaitDeviceReady: DeviceStartup phase1 (connection found) time:{0}ms", span); HelperFunctions.AppendTraceText(traceText);
                        }
                        // A FlashBootMgr connection means the device is in its boot manager. A
                        // JSON channel is opened on it only long enough to send boot-loader
                        // commands, and the command chosen depends on the requested connection
                        // type.
                        if (item.ConnectionType == ConnectionIdEnum.FlashBootMgr)
                        {
                            connectionForFuseAdapter = fuseClient.CreateFuseConnection(item.Identifier, out dtlConnection);
                            traceText = string.Format("WaitDeviceReady: FLASH/Boot mgr connection found"); trace.TraceInformation(traceText);
                            HelperFunctions.AppendTraceText(traceText);
                            jsonMessaging = JsonMessaging.CreateInstance(connectionForFuseAdapter);
                            ((IInitializable)jsonMessaging).Initialize();
                            commands = new BootLoaderCommands(jsonMessaging);
                            // For an NCSD request, ContinueBoot is sent with a 100 ms timeout.
                            if (connectionType == ConnectionIdEnum.NCSD)
                            {
                                traceText = string.Format("WaitDeviceReady: Go to NCSD connection..boost startup"); trace.TraceInformation(traceText);
                                HelperFunctions.AppendTraceText(traceText);
                                commands.ContinueBoot(new TimeSpan(0,0,0,0,100));
                            }
                            else if (connectionType != ConnectionIdEnum.FlashUsbMs)
                            {
                                if (optimzeBootMgr)
                                {
                                    commands.MmosStartCommand(new TimeSpan(0,0,0,0,100));
                                    traceText = string.Format("WaitDeviceReady: Connect to Boot mgr to continue boot immediately"); trace.TraceInformation(traceText);
                                }
                                else
                                {
                                    traceText = string.Format("WaitDeviceReady: Boot via boot manager, but boot not optimized"); trace.TraceInformation(traceText);
                                }
                                HelperFunctions.AppendTraceText(traceText);
                            }
                            else
                            {
                                // For a FlashUsbMs request with optimization on, the method
                                // returns null rather than a DeviceConnections object, so callers
                                // of this overload must handle null.
                                if (optimzeBootMgr)
                                {
                                    commands.MmosStartCommand(new TimeSpan(0,0,0,0,100));
                                    traceText = string.Format("WaitDeviceReady: Connect to Boot mgr to continue boot immediately"); trace.TraceInformation(traceText);
                                    HelperFunctions.AppendTraceText(traceText);
                                    return null;
                                }
                                else
                                {
                                    // Setting eventResult here skips the second wait below. The
                                    // PSN that is read is only traced and never stored in the
                                    // result.
                                    eventResult = true;
                                    // at this point if device was really in fl4 mode/no software connection, the method returns with empty unserablestring..device remains in flash mode.
                                    // so that was true flash mode. User wants to be in there.
                                    traceText = string.Format("Product in flash mode: User wants to go there, Chi reads PSN, device remain in Flash mode."); trace.TraceInformation(traceText);
                                    HelperFunctions.AppendTraceText(traceText);
                                    commands.DisableTimeouts(new TimeSpan(0, 0, 0, 0, 200));
                                    commands.RebootToPhoneInfoAppReq(new TimeSpan(0, 0, 0, 2));
                                    string psn = commands.ReadPsn(new TimeSpan(0, 0, 0, 0, 200));
                                    commands.ContinueBoot(new TimeSpan(0, 0, 0, 0, 100));
                                    traceText = string.Format("Product in flash mode: PSN:" + psn); trace.TraceInformation(traceText);
                                    HelperFunctions.AppendTraceText(traceText);
                                }
                            }

                            // Phase 2 time is measured from when the device appeared until the
                            // boot-loader commands finish.
                            span = HelperFunctions.GetTimeSpan(StartTime);
                            traceText = string.Format("DeviceStartup phase2 (go out from flash mode) time:{0}ms", span); HelperFunctions.AppendTraceText(traceText);

                            ((IReleasable)jsonMessaging).Release();
                            // Presence events are subscribed again so that the second eventWait
                            // can see the connection that follows the boot commands. This wait
                            // passes false for the optimization flag.
                            fuseClient.RegisterToProductPresences();
                            // Skipped when the current item already matched the requested type or
                            // when the FlashUsbMs path set eventResult.
                            if (!eventResult)
                            {
                                traceText = string.Format("WaitDeviceReady: Wait Device to get connections active"); HelperFunctions.AppendTraceText(traceText);
                                StartWaitTime = DateTime.Now;
                                eventResult = fuseClient.eventWait(portString, connectionType, timeOut, false);
                                span = HelperFunctions.GetTimeSpan(StartWaitTime);
                                traceText = string.Format("WaitDeviceReady: DeviceStartup phase3: connection is now up) time:{0}ms", span);  HelperFunctions.AppendTraceText(traceText);
                                // Restarted here so that the ISI indication timing below counts
                                // only that wait.
                                StartWaitTime = DateTime.Now;
                            }
                            fuseClient.UnRegisterFromProductPresences();
                        }// if
                    }//foreach
                }
                // Whatever happened above, the port is enumerated once more and eventResult is
                // recomputed from the new list, which then feeds connection creation. For example,
                // an ISI request with both JSON and ISI up sets eventResult true from the ISI
                // entry.
                eventResult = false;
                connectionInfosExisting = fuseClient.GetExistingConnections(portString);//both json and isi exists
                foreach (ConnectionInfo item in connectionInfosExisting)
                {
                    if (connectionType == ConnectionIdEnum.UNKNOWN || item.ConnectionType == connectionType)
                    {
                        eventResult = true;
                    }
                }
            }//if

            // Builds the result from at most one connection per kind, taking the first in list
            // order: the first ISI, the first JSON, NCSD or FlashBootMgr (with its type recorded
            // in JsonConnectionType), and the first DIAG. Other entries get no connection.
            if (eventResult && connectionInfosExisting.Length > 0)
            {
                traceText = string.Format("WaitDeviceReady: Device connections found, count:{0}.", connectionInfosExisting.Length); trace.TraceInformation(traceText);

                HelperFunctions.AppendTraceText(traceText);
                result.portString = portString;

                foreach (ConnectionInfo item in connectionInfosExisting)
                {
                    // Once an ISI connection is taken, a later ISI entry falls to the else branch.
                    // There it matches neither the JSON kinds nor DIAG, so it is ignored.
                    if (result.ChiIsiConnection == null && item.ConnectionType == ConnectionIdEnum.ISI)
                    {
                        result.ChiIsiConnection = fuseClient.CreateFuseConnection(item.Identifier, out dtlConnection);
                        result.dtlConnectionIsi = dtlConnection;
                    }
                    else
                    {
                        if (result.ChiJsonConnection == null)
                        {
                            if (item.ConnectionType == ConnectionIdEnum.JSON ||
                                item.ConnectionType == ConnectionIdEnum.NCSD ||
                                item.ConnectionType == ConnectionIdEnum.FlashBootMgr)
                            {
                                result.JsonConnectionType = item.ConnectionType;
                                result.ChiJsonConnection = fuseClient.CreateFuseConnection(item.Identifier, out dtlConnection);
                                result.dtlConnectionJson = dtlConnection;
                            }
                        }
                        if (result.ChiDiagConnection == null && item.ConnectionType == ConnectionIdEnum.DIAG)
                        {
                           result.ChiDiagConnection = fuseClient.CreateFuseConnection(item.Identifier, out dtlConnection);
                           result.dtlConnectionDiag = dtlConnection;
                        }
                    }
                }
            }

            // Runs only for ISI requests that went through the waiting path with
            // waitReadyIndication, and only when both an ISI and a JSON-type connection were
            // created. It waits up to 20 seconds for one ISI indication. Any exception, a timeout
            // included, is swallowed and only traced, so the result is returned either way, and
            // the messaging instance is released afterwards.
            if (connectionType == ConnectionIdEnum.ISI)
            {   
                //  Waits indication for preventing intermittent port change bug
                if (noMtcCycleCheckIndications)
                { 
                    traceText = string.Format("WaitDeviceReady: ISI connection: Wait TestServer indications");  trace.TraceInformation(traceText);
                    HelperFunctions.AppendTraceText(traceText);
                    if (result.ChiIsiConnection != null && result.ChiJsonConnection != null)
                    {
                        ChiIsiMessaging = Nokia.Chi.Connectivity.Messaging.ChiIsiMessaging.CreateInstance(result.ChiIsiConnection);
                        ((IInitializable)ChiIsiMessaging).Initialize();
                        try
                        {
                            IsiMessage indResult = ChiIsiMessaging.WaitInd(new TimeSpan(0,0,20));
                            Console.WriteLine("MessageID:" + indResult.MessageId);
                            Console.WriteLine("IsiDataLength:" + indResult.IsiDataLength);
                            span = HelperFunctions.GetTimeSpan(StartWaitTime);
                            traceText = string.Format("DeviceStartup phase4 start (MTC ready indication, MMOS ready) time: {0}ms  spent waiting indication", span); trace.TraceInformation(traceText);
                            HelperFunctions.AppendTraceText(traceText);
                            span = HelperFunctions.GetTimeSpan(StartTime);
                            traceText = string.Format("DeviceStartup phase4, full boot time: (from flash mode to test server ready) time: {0}ms", span); trace.TraceInformation(traceText);
                            HelperFunctions.AppendTraceText(traceText);
                        }
                        catch (Exception) { traceText = string.Format("Indication wait Timeout Occured, no problems :-)");  trace.TraceInformation(traceText); HelperFunctions.AppendTraceText(traceText); }
                        ((IReleasable)ChiIsiMessaging).Release();
                    }
                }
            }
            return result;
        }//WaitDeviceReady

        /// <summary>
        /// the method blocks until first connection (also already existing if any connection
        /// )to product device is now established. The method disconnects immediately and is not able to communicate with the device.
        /// Used by applications only interested of  waiting the apperiance of a device.
        /// </summary>
        public DeviceConnections WaitDeviceReady(int portId, ConnectionIdEnum connectionType, TimeSpan timeOut)
        {
            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }

            trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            // Follows the same flow as the port-string overload, with these differences. An entry
            // counts only when its PortID equals portId or portId is FuseClient.AnyPort. The
            // indication wait is armed whenever the method had to wait. eventWait takes no
            // optimization flag. MmosStartCommand is always sent for types other than NCSD and
            // FlashUsbMs. The FlashUsbMs case never returns null. portString in the result is
            // never set.
            bool eventResult = false;
            bool deviceConnectionInfo = false;
            bool noMtcCycleCheckIndications = false;
            DateTime StartTime = DateTime.Now;
            DateTime StartWaitTime = DateTime.Now;
            
            fuseClient.FuseClientRegister();

            double span;
            DeviceConnections result = new DeviceConnections();
            ConnectionInfo[] connectionInfosExisting = new ConnectionInfo[] { };

            // The enumeration also receives connectionType, yet the port and type checks are still
            // repeated on every entry below.
            connectionInfosExisting = fuseClient.GetExistingConnections(portId, connectionType);
            System.Console.WriteLine("connectionInfos count:" + connectionInfosExisting.Length);
            foreach (ConnectionInfo item in connectionInfosExisting)
            {
                // A connection on the wanted port, or on any port with AnyPort, marks the device
                // present even when its type differs. Then no wait happens, and eventResult stays
                // false if nothing matches. Connections on other ports are ignored, so a device
                // seen only elsewhere still leads to waiting.
                if (item.PortID == portId || portId == FuseClient.AnyPort)
                {
                    // When REG entries are checked by port string, if found, all port ID's have connections
                    deviceConnectionInfo = true;
                }

                if (connectionType == ConnectionIdEnum.UNKNOWN || item.ConnectionType == connectionType)
                {
                    if (item.PortID == portId || 
                        portId == FuseClient.AnyPort)
                    {
                        eventResult = true;
                        break;
                    }
                }
            }
            DtlConnection dtlConnection;
            IChiConnection connectionForFuseAdapter;
            IJsonMessaging jsonMessaging;
            BootLoaderCommands commands;
            IChiIsiMessaging ChiIsiMessaging;
            if (deviceConnectionInfo == false) // no connections at current moment.
            {
                // Armed unconditionally here, unlike the port-string overload, which needs
                // waitReadyIndication.
                noMtcCycleCheckIndications = true;
                fuseClient.RegisterToProductPresences();
                eventResult = fuseClient.eventWait(portId, connectionType, timeOut);
                fuseClient.UnRegisterFromProductPresences();
                StartTime = DateTime.Now;

                connectionInfosExisting = null;

                if (eventResult)
                {
                    connectionInfosExisting = fuseClient.GetExistingConnections(portId, connectionType);
                }
                // now check all connections if Event was fired for flash mode or ISI for some reason...
                if (connectionInfosExisting != null)
                {
                    foreach (ConnectionInfo item in connectionInfosExisting)
                    {
                        // Reset for each item, as in the port-string overload, so only the current
                        // entry decides whether the second wait runs.
                        eventResult = false;
                        if (connectionType == ConnectionIdEnum.UNKNOWN || item.ConnectionType == connectionType)
                        {
                            if (item.PortID == portId || portId == FuseClient.AnyPort)
                            {
                                eventResult = true;
                                span = HelperFunctions.GetTimeSpan(StartTime);
                                Console.WriteLine("DeviceStartup phase1 (connection found) time:{0}ms", span);
                            }
                        }
                        if (item.ConnectionType == ConnectionIdEnum.FlashBootMgr)
                        {
                            connectionForFuseAdapter = this.fuseClient.CreateFuseConnection(item.Identifier, out dtlConnection);
                            trace.TraceInformation("Chi Json connection created for reset command.");
                            Console.WriteLine("Chi Json connection created for continue boot command.");
                            jsonMessaging = JsonMessaging.CreateInstance(connectionForFuseAdapter);
                            ((IInitializable)jsonMessaging).Initialize();
                            commands = new BootLoaderCommands(jsonMessaging);
                            if (connectionType == ConnectionIdEnum.NCSD)
                            {
                                trace.TraceInformation("Go to NCSD connection..boost startup");
                                commands.ContinueBoot(new TimeSpan(0,0,0,0,100));
                            }
                            // this optimizes flash mode..fastens startup to next connection..
                            else if (connectionType != ConnectionIdEnum.FlashUsbMs)
                            {
                                commands.MmosStartCommand(new TimeSpan(0,0,0,0,100));
                                trace.TraceInformation("Product in flash mode: Chi fastens the boot!");
                                Console.WriteLine("Product in flash mode: Chi fastens the boot!");
                            }
                            else
                            {
                                // For FlashUsbMs the PSN is read and the boot is continued.
                                // Setting eventResult skips the second wait, and the PSN is only
                                // printed, never stored.
                                eventResult = true;
                                // at this point if device was really in fl4 mode/no software connection, the method returns with empty unserablestring..device remains in flash mode.
                                // so that was true flash mode. User wants to be in there.
                                trace.TraceInformation("Product in flash mode: User wants to go there, Chi reads PSN, device remain in Flash mode.");
                                Console.WriteLine("Product in flash mode: User wants to go there, Chi reads PSN, device remain in Flash mode.");
                                commands.DisableTimeouts(new TimeSpan(0, 0, 0, 0, 200));
                                commands.RebootToPhoneInfoAppReq(new TimeSpan(0, 0, 0, 2));
                                string psn = commands.ReadPsn(new TimeSpan(0, 0, 0, 0, 200));
                                commands.ContinueBoot(new TimeSpan(0, 0, 0, 0, 100));                                               
                                trace.TraceInformation("Product in flash mode: PSN:" + psn);
                                Console.WriteLine("Product in flash mode: PSN:" + psn);
                            }

                            span = HelperFunctions.GetTimeSpan(StartTime);
                            Console.WriteLine("DeviceStartup phase2 (go out from flash mode) time:{0}ms", span); 

                            ((IReleasable)jsonMessaging).Release();
                            // The second wait below uses the same portId, type and timeOut as the
                            // first.
                            fuseClient.RegisterToProductPresences();
                            if (!eventResult)
                            {
                                Console.WriteLine("Wait Device to get connections:");
                                StartWaitTime = DateTime.Now;
                                eventResult = fuseClient.eventWait(portId, connectionType, timeOut);
                                span = HelperFunctions.GetTimeSpan(StartWaitTime);
                                Console.WriteLine("DeviceStartup phase3 start (next connection up after flash mode) time:{0}ms", span);
                                StartWaitTime = DateTime.Now;
                            }
                            fuseClient.UnRegisterFromProductPresences();
                        }
                    }
                }
                // A final port-filtered recount decides eventResult and supplies the list used to
                // build connections.
                eventResult = false;
                connectionInfosExisting = fuseClient.GetExistingConnections(portId, connectionType);//both json and isi exists
                foreach (ConnectionInfo item in connectionInfosExisting)
                {
                    if (connectionType == ConnectionIdEnum.UNKNOWN || item.ConnectionType == connectionType)
                    {
                        if (item.PortID == portId || portId == FuseClient.AnyPort)
                        {
                            eventResult = true;
                        }
                    }
                }
            }

            // Uses the same first-of-each-kind selection as the port-string overload, except that
            // entries on ports other than portId are skipped unless AnyPort was given.
            if (eventResult && connectionInfosExisting.Length > 0)
            {
                #region Create Fuse connections
                trace.TraceInformation("{0} Device connections found, count:{1}.",
                     MethodInfo.GetCurrentMethod().Name,
                     connectionInfosExisting.Length);
                foreach (ConnectionInfo item in connectionInfosExisting)
                {
                    if (result.ChiIsiConnection == null && item.ConnectionType == ConnectionIdEnum.ISI)
                    {
                        if (item.PortID == portId || portId == FuseClient.AnyPort)
                        {
                            result.ChiIsiConnection = this.fuseClient.CreateFuseConnection(item.Identifier, out dtlConnection);
                            result.dtlConnectionIsi = dtlConnection;
                            trace.TraceInformation("Chi ISI connection created. Port ID:" + portId);
                        }
                    }
                    else
                    {
                        if (result.ChiJsonConnection == null)
                        {
                            if (item.ConnectionType == ConnectionIdEnum.JSON ||
                                item.ConnectionType == ConnectionIdEnum.NCSD ||
                                item.ConnectionType == ConnectionIdEnum.FlashBootMgr)
                            {
                                if (item.PortID == portId || portId == FuseClient.AnyPort)
                                {
                                    result.JsonConnectionType = item.ConnectionType;
                                    result.ChiJsonConnection = this.fuseClient.CreateFuseConnection(item.Identifier, out dtlConnection);
                                    result.dtlConnectionJson = dtlConnection;
                                    trace.TraceInformation("Chi Json connection created. Port ID:" + portId);
                                }
                            }
                        }
                        if (result.ChiDiagConnection == null && item.ConnectionType == ConnectionIdEnum.DIAG)
                        {
                            if (item.PortID == portId || portId == FuseClient.AnyPort)
                            {
                                result.ChiDiagConnection = this.fuseClient.CreateFuseConnection(item.Identifier, out dtlConnection);
                                result.dtlConnectionDiag = dtlConnection;
                                trace.TraceInformation("Chi Diag connection created. Port ID:" + portId);
                            }
                        }
                    }
                }
 
                #endregion
            }
            
            // Same indication wait as the port-string overload. The 20 second timeout and any
            // other exception are swallowed and only printed.
            if (connectionType == ConnectionIdEnum.ISI)
            {
                //  Waits indication for preventing intermittent port change bug
                if (noMtcCycleCheckIndications)
                {
                    if (result.ChiIsiConnection != null && 
                                            result.ChiJsonConnection != null)
                    {
                        ChiIsiMessaging = Nokia.Chi.Connectivity.Messaging.ChiIsiMessaging.CreateInstance(result.ChiIsiConnection);
                        ((IInitializable)ChiIsiMessaging).Initialize();
                        try
                        {
                            IsiMessage indResult = ChiIsiMessaging.WaitInd(new TimeSpan(0,0,20));
                            Console.WriteLine("MessageID:" + indResult.MessageId);
                            Console.WriteLine("IsiDataLength:" + indResult.IsiDataLength);
                            span = HelperFunctions.GetTimeSpan(StartWaitTime);
                            Console.WriteLine("DeviceStartup phase4 start (MTC ready indication, MMOS ready) time:{0}ms  spent waiting indication", span);
                            span = HelperFunctions.GetTimeSpan(StartTime);
                            Console.WriteLine("DeviceStartup phase4, full boot time: (from flash mode to test server ready) time:{0}ms", span);
                        }
                        catch (Exception) { Console.WriteLine("Timeout Occured, no problems :-)"); }
                        ((IReleasable)ChiIsiMessaging).Release();
                    }
                }
            }
            return result;
        }//WaitDeviceReady

        #endregion WaitDeviceReady

        #region PowerOffDevice
        /// <summary>
        /// Power off Device and check connections is down 
        /// </summary>
        /// <param name="JsonConnection">The Json Connection</param>
        /// <param name="timeOut">Timeout to wait report device power off confirmation.</param>
        public void PowerOffDevice(IChiConnection JsonConnection, TimeSpan timeOut)
        {
            // Only checks the object state and delegates to FuseClient.WaitConnectionDown with
            // PowerOff as the mode. The timeOut bounds that call.
            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }
            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);
            Console.WriteLine("{0} called.", MethodInfo.GetCurrentMethod().Name);
            fuseClient.WaitConnectionDown(JsonConnection, DeviceModeChange.DeviceMode.PowerOff, timeOut);
        }

        /// <summary>
        /// Same as the overload above, except the caller picks the DeviceModeChange mode passed to
        /// WaitConnectionDown.
        /// </summary>
        public void PowerOffDevice(IChiConnection JsonConnection, DeviceModeChange.DeviceMode deviceMode, TimeSpan timeOut)
        {
            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }
            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);
            Console.WriteLine("{0} called.", MethodInfo.GetCurrentMethod().Name);
            fuseClient.WaitConnectionDown(JsonConnection, deviceMode, timeOut);
        }
        #endregion PowerOffDevice

        #region ReleaseFuseConnection

        /// <summary>
        /// Releases the fuse connection.
        /// </summary>
        /// <param name="connections">The connections.</param>
        public void ReleaseFuseConnection(ref DeviceConnections connections)
        {
            
            // A null connections object does nothing. Passing by ref means that anything
            // FuseClient assigns to the variable reaches the caller's variable.
            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }
            if (connections != null)
            {
              this.fuseClient.ReleaseFuseConnection(ref connections);
            }
        }
        public void ReleaseFuseConnection(DtlConnection dtlConnection, IChiConnection chiConnection)
        {

            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }
            // Releases a single pair created by CreateFuseConnection. Both objects go to
            // FuseClient unchecked.
            this.fuseClient.ReleaseFuseConnection(dtlConnection, chiConnection);
        }

        #endregion ReleaseFuseConnection

        #region ReadPSN

        /// <summary>
        /// Reads the PSN.
        /// </summary>
        /// <param name="connections">The connections.</param>
        /// <returns></returns>
        public string ReadPSN(DeviceConnections connections, ConnectionIdEnum connectionType)
        {
            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }
            // The empty string is returned when connections is null, when no usable connection
            // exists, or when the JSON connection type is none of FlashBootMgr, JSON or NCSD.
            string psn = string.Empty;
            if (connections != null)
            {
                // JSON is preferred unless the caller asks for ISI. With ISI requested and no ISI
                // connection, nothing is read and the result is empty. With no JSON connection,
                // the ISI path runs whatever type was requested.
                if (connections.ChiJsonConnection != null && connectionType != ConnectionIdEnum.ISI)
                {
                    IJsonMessaging jsonMessaging = JsonMessaging.CreateInstance(connections.ChiJsonConnection);
                    ((IInitializable)jsonMessaging).Initialize();
                    // In the boot manager the phone info app must be requested first (2 s). The
                    // PSN is then read (100 ms), and ContinueBoot is sent so the device boots on
                    // afterwards.
                    if (connections.JsonConnectionType == ConnectionIdEnum.FlashBootMgr)
                    {
                        BootLoaderCommands commands = new BootLoaderCommands(jsonMessaging);
                        commands.RebootToPhoneInfoAppReq(new TimeSpan(0, 0, 0, 2));
                        psn = commands.ReadPsn(new TimeSpan(0, 0, 0, 0, 100));
                        trace.TraceInformation("Product in flash mode: PSN:" + psn);
                        Console.WriteLine("Product in flash mode: PSN:" + psn);
                        commands.ContinueBoot(new TimeSpan(0,0,0,0,100));
                        commands = null;
                    }
                    else if (connections.JsonConnectionType == ConnectionIdEnum.JSON ||
                             connections.JsonConnectionType == ConnectionIdEnum.NCSD)
                    {
                        Nokia.Chi.Connectivity.JsonMessaging.Messages.ReadPsn psnCommands = new Nokia.Chi.Connectivity.JsonMessaging.Messages.ReadPsn(jsonMessaging);
                        // Uses ResponseTimeout, which is 5 seconds unless one of the timeout
                        // properties changed it.
                        psn = psnCommands.GetPsn(myTimeSpan);
                        Console.WriteLine("Read PSN over Json: PSN:" + psn);
                    }
                    ((IReleasable)jsonMessaging).Release();
                }
                else if (connections.ChiIsiConnection != null)
                {
                    // Each ISI attempt is given 1 second. A TimeoutException on the first attempt
                    // triggers exactly one retry, and a timeout on the retry propagates to the
                    // caller.
                    IChiIsiMessaging messaging = ChiIsiMessaging.CreateInstance(connections.ChiIsiConnection);
                    ((IInitializable)messaging).Initialize();
                    Nokia.Chi.Connectivity.Messaging.Messages.ReadPsn psnCommands = new Nokia.Chi.Connectivity.Messaging.Messages.ReadPsn(messaging);
                    try
                    {
                        psn = psnCommands.GetPsn(new System.TimeSpan(0, 0, 1));
                    }
                    catch (TimeoutException)
                    {
                        // 2nd time should work... first might fail after port change...
                        psn = psnCommands.GetPsn(new System.TimeSpan(0, 0, 1));
                    }
                    Console.WriteLine("Read PSN over ISI: PSN:" + psn);
                    ((IReleasable)messaging).Release();
                }
            }
            return psn;
        }

        #endregion ReadPSN

        #region GetExistingConnection
        /// <summary>
        /// Get existing Connection by Port ID and connection type of ConnectionIdEnum
        /// </summary>
        /// <param name="portID">Port ID</param>
        /// <param name="connectionType">ConnectionIdEnum value </param>
        /// <returns>Existing ConnectionInfo. If connection is not existing, ConnectionInfo object is null.</returns>
        public ConnectionInfo GetExistingConnection(int portID, ConnectionIdEnum connectionType)
        {
            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }
            // A plain delegation to FuseClient after the state checks.
            return this.fuseClient.GetExistingConnection(portID, connectionType);
        }

        /// <summary>
        /// Get existing Connection by Port String and connction type of ConnectionIdEnum
        /// </summary>
        /// <param name="portString">Port String</param>
        /// <param name="connectionType">COnnectionIdEnum value </param>
        /// <returns>Existing ConnectionInfo. If connection is not existing, ConnectionInfo object is null.</returns>
        public ConnectionInfo GetExistingConnection(string portString, ConnectionIdEnum connectionType)
        {
            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }
            // A plain delegation to FuseClient after the state checks, keyed by port string
            // instead of port ID.
            return this.fuseClient.GetExistingConnection(portString, connectionType);
        }
        #endregion GetExistingConnection

        /// <summary>
        /// Get existing device connection for a product, only one instance.
        /// </summary>
        public List<DeviceConnectionInfo> GetDeviceConnections()
        {
            // Groups every existing connection on all ports into one DeviceConnectionInfo per
            // device. The key is the port string minus its last two characters. For example,
            // "PORT7.1" and "PORT7.2" both give "PORT7" and share one entry, while "PORT8.1"
            // starts a second. The list keeps enumeration order, and an empty enumeration gives an
            // empty list.
            if (!this.IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }

            if (this.IsReleased())
            {
                throw new ObjectDisposedException(this.ToString());
            }

            List<DeviceConnectionInfo> connectionsList = new List<DeviceConnectionInfo>();
            ConnectionInfo[] connectionInfos = fuseClient.GetExistingConnections();
            
            foreach (ConnectionInfo item in connectionInfos)
            {
                // The first item always starts a new group. It is handled the same way as an
                // unmatched item below.
                if (connectionsList.Count == 0)
                {
                    DeviceConnectionInfo connectionInfo = new DeviceConnectionInfo();
                    connectionInfo.PortString = item.PortString.Substring(0, item.PortString.Length - 2);
                    // A group keeps the TypeDesignator of its first connection. Later connections
                    // added to the group do not change it.
                    connectionInfo.TypeDesignator = item.TypeDesignator;
                    connectionInfo.ConnectionList.Add(item);
                    connectionsList.Add(connectionInfo);
                }
                else
                {
                    DeviceConnectionInfo notExisting;
                    // Matching uses Contains rather than equality, so a new key joins any existing
                    // key that contains it. For example, entries keyed "PORT1" join an existing
                    // "PORT17" group. Find returns the first such group.
                    DeviceConnectionInfo connectionInfo = connectionsList.Find(rInfo =>
                        {
                            string compareString = item.PortString.Substring(0, item.PortString.Length - 2);
                            return rInfo.PortString.Contains(compareString);
                        });

                    if (connectionInfo != null)
                    {
                        connectionInfo.ConnectionList.Add(item);
                    }
                    else
                    {
                        notExisting = new DeviceConnectionInfo();
                        notExisting.PortString = item.PortString.Substring(0, item.PortString.Length - 2);
                        notExisting.TypeDesignator = item.TypeDesignator;
                        notExisting.ConnectionList.Add(item);
                        connectionsList.Add(notExisting);
                    }
                }
            }
            
            return connectionsList;
        }
    }
}
