/*
 * Provides device sensor services (gyroscope calibration, light, proximity and barometer
 * calibration, and sensor reads) by turning each call into a request message for the connected
 * device and decoding the reply into a result. Instances are shared per connection id through a
 * static, lock-guarded dictionary with a reference count. CreateInstance hands out the shared
 * instance, Initialize sets up messaging once, and Release drops one reference, tearing messaging
 * down only when the last one goes. Each service method checks state, builds a request, sends it
 * under the shared response timeout, maps generic error replies to exceptions, then reads a status
 * byte, a record count and fixed-offset fields from IsiData.
 */
using System;
using System.IO;
using System.Threading;
using Nokia.Chi.Connectivity;
using Nokia.Connectivity.Messaging.Messages;
using Nokia.Marvin.Utilities;
using Nokia.RD.MessageAPI.SosTest;
using Nokia.Chi.Connectivity.Messaging;
using System.Collections.Generic;
using System.Reflection;

namespace Nokia.Chi.Product.Sensors
{
    /// <summary>
    /// @class	ChiSensors
    /// @brief	This is the direct implementation of the IChiSensors interface. 
    /// </summary>
    public class ChiSensors : IChiSensors, IInitializable, IReleasable
    {
        /// <summary>
        /// Hash of Instances. Key value consists of host address and port.
        /// </summary>
        private static readonly Dictionary<string, ChiSensors> ChiSensorsInstances;

        /// <summary>
        /// Guards the shared dictionary and the ReferenceCount changes made through it.
        /// CreateInstance and ReleaseInstance each wait at most 5000 ms for it and throw
        /// SimultaneousResourceHandlingException instead of blocking longer, so a stuck holder
        /// surfaces as an exception rather than a hang.
        /// </summary>
        private static readonly object ChiSensorsInstancesFlagLock = new object();

        #region Properties
        /// <summary>
        /// Connection this instance was built for, set once in the constructor and later handed to
        /// ChiIsiMessaging.CreateInstance. Because one instance serves every client that asked for
        /// the same connection id, all of them share this connection and the messaging created from
        /// it.
        /// </summary>
        private readonly IChiConnection ChiConn;
        /// <summary>
        /// @brief	Returns IChiConnection.
        /// @return	IChiConnection.
        /// </summary>
        public IChiConnection ChiConnection
        {
            // Exposes the stored connection as given; there is no setter, so the connection cannot
            // be swapped after construction.
            get { return ChiConn; }
        }

        #endregion

        /// <summary>
        /// Messaging object that carries every request and reply. It is null until
        /// InitializeMessaging runs and is set back to null on the final release, so the service
        /// methods depend on the initialized check that runs before they touch it.
        /// </summary>
        private IChiIsiMessaging iChiMessaging;

        /// <summary>
        /// Becomes true only on the final release, when no references remain. After that,
        /// Initialize throws ObjectDisposedException and Release returns at once, so a fully
        /// released instance cannot be reused; callers must go back through CreateInstance.
        /// </summary>
        private bool released;

        /// <summary>
        /// Set by Initialize and cleared on the final release. The flag belongs to the shared
        /// instance, so once any client has initialized it, another client's Initialize returns
        /// early and that client's service calls pass the initialized check.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Copy of the connection id taken in the constructor, so Release can find this instance's
        /// dictionary entry without going back to the connection. It is cleared to an empty string
        /// on the final release.
        /// </summary>
        private string connectionId;

        /// <summary>
        /// tracesource 
        /// </summary>
        private MarvinTraceSource trace;

        /// <summary>
        /// Timeout in ticks of 100 ns, kept for the ConfigureTimeout property: 50,000,000 ticks is
        /// 5 seconds, which the getter reports as 5000 ms. Only ConfigureTimeout's setter changes
        /// it.
        /// </summary>
        private long myTimeout = 50000000L;

        /// <summary>
        /// Timeout actually passed to every SendAndReceive call, starting at 5 seconds to match
        /// myTimeout. ConfigureTimeout's setter rebuilds it from ticks, while ResponseTimeout's
        /// setter replaces it directly without touching myTimeout.
        /// </summary>
        private TimeSpan myTimeSpan = new TimeSpan(0, 0, 5);

        /// <summary>
        /// hooks the constructor
        /// </summary>
        static ChiSensors()
        {
            // Runs once before any static member is used, so CreateInstance and ReleaseInstance
            // always find the dictionary in place.
            ChiSensorsInstances = new Dictionary<string, ChiSensors>();
        }

        /// <summary>
        /// @param	ChiConnection	A IChiConnection 
        /// @private.
        /// </summary>
        protected ChiSensors(IChiConnection ChiConnection)
        {
            // The constructor is protected, so outside code reaches it through CreateInstance or a
            // subclass. A null connection is rejected here before GetConnectionId would be called
            // on it.
            if (ChiConnection == null)
            {
                throw new ArgumentNullException("ChiConnection");
            }
            // The id is read once and kept, because Release later needs the exact key under which
            // CreateInstance stored this instance, and the connection is not consulted again for
            // it.
            connectionId = ChiConnection.GetConnectionId();
            ChiConn = ChiConnection;
            MethodBase methodBase = MethodBase.GetCurrentMethod();
            // The trace source is named after the namespace of the type that declares this
            // constructor, found by reflection on the running method, so all tracing from this
            // class goes to that one source.
            trace = new MarvinTraceSource(methodBase.DeclaringType.Namespace);
            trace.TraceInformation("{0} being initialized.", methodBase.Name);
            trace.TraceInformation("Version of {0}.dll is {1}.",
                       Assembly.GetExecutingAssembly().GetName().Name,
                      Assembly.GetExecutingAssembly().GetName().Version.ToString());
            // ReferenceCount is still 0 here, because CreateInstance increments it only after
            // construction returns. The logged value is therefore the count the instance is about
            // to have, which is 1 for a newly created instance.
            trace.TraceInformation("{0} called, instance count:{1}", MethodBase.GetCurrentMethod().Name, (ReferenceCount + 1));
        }

        /// <summary>
        /// Used to keep track on how many client instances are 
        /// using this instance of this controller class.
        /// </summary>
        private int ReferenceCount { get; set; }

        /// <summary>
        /// @brief Factory method for getting Sensors instance.
        /// @param	ChiConnection	Connection instance.
        /// @return	A IChiSensors.
        /// </summary>
        public static IChiSensors CreateInstance(IChiConnection ChiConnection)
        {
            // Checked before the lock is taken, so a null connection fails at once with
            // ArgumentNullException and never occupies the shared lock.
            if (ChiConnection == null)
            {
                throw new ArgumentNullException("ChiConnection");
            }
            // Waits up to 5000 ms for the same lock ReleaseInstance takes. If another thread holds
            // it longer, the call throws instead of reading or writing the dictionary without
            // protection.
            if (!Monitor.TryEnter(ChiSensorsInstancesFlagLock,5000))
            {
                throw new SimultaneousResourceHandlingException("The method is being called simultaneously.");
            }
            try
            {
                // One instance per connection id. The first call for an id constructs it; later
                // calls with the same id reuse that instance, even if a different IChiConnection
                // object reports the same id.
                if (!ChiSensorsInstances.ContainsKey(ChiConnection.GetConnectionId()))
                {
                    // If the constructor throws, nothing is stored, so the next call for this id
                    // tries again from scratch.
                    ChiSensorsInstances[ChiConnection.GetConnectionId()] = (new ChiSensors(ChiConnection));
                }
                //Increase instance count
                ChiSensorsInstances[ChiConnection.GetConnectionId()].ReferenceCount = ChiSensorsInstances[ChiConnection.GetConnectionId()].ReferenceCount + 1;
                // The count rises on every call, for new and existing instances alike, so each
                // CreateInstance must be matched by one Release. Example: two calls with the same
                // id return the same object with ReferenceCount 2; the first Release leaves it
                // working, and the second tears messaging down and removes the entry.
                return ChiSensorsInstances[ChiConnection.GetConnectionId()];
            }
            finally
            {
                // Runs even when construction throws, so a failed creation does not leave the lock
                // held and later callers timing out.
                Monitor.Exit(ChiSensorsInstancesFlagLock);
            }
        }

        /// <summary>
        /// Being internal and virtual lets code in this assembly, or a subclass, supply its own
        /// messaging object. It acts only while no messaging object is held; once one is set,
        /// further calls change nothing.
        /// </summary>
        internal virtual void InitializeMessaging(IChiIsiMessaging chiMessaging)
        {
            if (iChiMessaging == null)
            {
                // A supplied object is stored as it is and its Initialize is not called here, so
                // whoever passes it in must already have initialized it.
                if (chiMessaging != null)
                {
                    iChiMessaging = chiMessaging;
                    return;
                }
                // Without a supplied object, messaging is created for this instance's connection
                // and initialized immediately. Initialize always takes this path because it passes
                // null.
                iChiMessaging = ChiIsiMessaging.CreateInstance(ChiConn);
                iChiMessaging.Initialize();

                if (iChiMessaging == null)
                {
                    Console.WriteLine("ChiSensors exception!");
                    throw new WrongConnectionTypeException();
                }
            }
        }

        /// <summary>
        /// @brief Initialize core once for instance. Singleton
        /// or ObjectFactory pattern is used for instantiating core.
        /// Instance count is increased by one with every
        /// instantiate call. If null is passed messaging 
        /// instances are created at this level.
        /// Disposal will be directed to core, if this is last instance.
        /// </summary>
        public void Initialize()
        {
            // Checked first so that an instance released for good cannot be started again. A
            // released instance has also left the dictionary, so CreateInstance for its id would
            // build a new one instead.
            if (released)
            {
                throw new ObjectDisposedException(ToString());
            }
            // Repeat calls, including those from other clients that share this instance, return
            // here without creating a second messaging object.
            if (initialized)
            {
                return;
            }
            // The flag is set only after InitializeMessaging returns, so if messaging creation
            // throws, the instance stays uninitialized and Initialize can be called again.
            InitializeMessaging(null);
            initialized = true;
        }

        /// <summary>
        /// @brief	Query if this object is released.
        /// @return	true if released, false if not.
        /// </summary>
        internal virtual bool IsReleased()
        {
            // Internal and virtual so a subclass can change the state that Release and the service
            // methods see; the base version reports the field as it is.
            return released;
        }

        /// <summary>
        /// @brief	Query if this object is initialized.
        /// @return	true if initialized, false if not.
        /// </summary>
        internal virtual bool IsInitialized()
        {
            // Same pattern as IsReleased: the service methods and Release call this rather than
            // reading the field directly, so an override affects all of them at once.
            return initialized;
        }

        /// <summary>
        /// @brief	Releases this object.
        /// </summary>
        protected virtual void Release(bool releasing)
        {
            // A released instance returns before ReleaseInstance, so its connection id is not
            // decremented again.
            if (IsReleased())
            {
                return;
            }

            // The shared reference count drops under the lock before anything else happens here.
            // Once it reaches zero or below, the dictionary entry is removed.
            ReleaseInstance(connectionId);
            if (trace != null)
            {
                // The count logged is the value after this call's decrement, so the final release
                // logs 0.
                trace.TraceInformation("{0} called, instance count:{1}", MethodBase.GetCurrentMethod().Name, (ReferenceCount));
            }
            //Does not release anything if there is references left.
            //(client in the same app domain releases the object while
            //some other client is still using the object.)
            if (ReferenceCount > 0)
            {
                return;
            }
            // Only when no references remain and releasing is true is state cleared: the flags
            // flip, the trace source and id are dropped, and messaging is released and let go. In
            // the code shown, Release() is the caller and always passes true.
            if (releasing)
            {
                trace = null;
                released = true;
                initialized = false;
                connectionId = string.Empty;
                // Relies on Release() having confirmed that Initialize ran, since that is what
                // sets iChiMessaging.
                iChiMessaging.Release();
                iChiMessaging = null;
            }

        }

        /// <summary> 
        /// @brief Decreases the instance count for given connectionId.
        /// Released instances are removed from static instance hash.
        /// </summary>
        /// <param name="connectionId"></param>
        private static void ReleaseInstance(string connectionId)
        {
            // Same 5000 ms limit as CreateInstance. A timeout here throws out of Release before
            // any flag changes, so the instance is left as it was.
            if (!Monitor.TryEnter(ChiSensorsInstancesFlagLock,5000))
            {
                throw new SimultaneousResourceHandlingException("The method is being called simultaneously.");
            }
            try
            {
                // An id that is not in the dictionary, such as an empty one or one already
                // removed, is ignored and no count changes.
                if (ChiSensorsInstances.ContainsKey(connectionId))
                {
                    ChiSensors instance = ChiSensorsInstances[connectionId];
                    // The instance read from the dictionary is the same object whose Release
                    // called this, so this decrement is the ReferenceCount that Release checks
                    // right after.
                    instance.ReferenceCount = instance.ReferenceCount - 1;

                    // Removing at zero or below means the next CreateInstance for this id builds a
                    // fresh instance instead of reviving this one. Example: a count of 1 drops to
                    // 0 and the entry is removed.
                    if (instance.ReferenceCount <= 0)
                    {
                        ChiSensorsInstances.Remove(connectionId);
                    }

                }
            }
            finally
            {
                // The finally block frees the lock even if the dictionary access throws.
                Monitor.Exit(ChiSensorsInstancesFlagLock);
            }
        }

        /// <summary>
        /// @brief	Releases this object.
        /// </summary>
        public void Release()
        {
            // A Release after the final one returns quietly rather than throwing.
            if (IsReleased())
            {
                return;
            }
            // Release needs Initialize to have run on this shared instance, by this client or any
            // other; otherwise it throws and no reference is dropped.
            if (!IsInitialized())
            {
                throw new InvalidOperationException("Not initialized.");
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);
            // Drops this caller's reference; messaging is released only when no other client still
            // holds the instance.
            Release(true);
            // We should avoid using the finalizer wherever possible.
            // source: http://msdn.microsoft.com/en-us/library/system.gc.suppressfinalize.aspx
            System.GC.SuppressFinalize(this);
        }
        #region Properties

        /// <summary>
        /// @brief	This property could be used to configure the ISIMessaging timeout.
        /// </summary>
        /// <value>	A summary timeout value (in milliseconds) of message.</value>
        public Int64 ConfigureTimeout
        {
            // Kept alongside ResponseTimeout; both getter and setter log a warning on each use
            // pointing callers to ResponseTimeout.
            get
            {
                trace.TraceInformation("{0} get called.", MethodBase.GetCurrentMethod().Name);
                trace.TraceWarning("This method will be removed in future. Use ResponseTimeout instead, which is TimeSpan!!");
                // Converts stored ticks to milliseconds: 50,000,000 / 10,000 = 5000. The setter
                // always stores a multiple of 10,000, so this division drops nothing.
                return myTimeout / 10000;
            }

            set
            {
                trace.TraceInformation("{0} set called.", MethodBase.GetCurrentMethod().Name);
                trace.TraceWarning("This method will be removed in future. Use ResponseTimeout instead, which is TimeSpan!!");
                // Zero is rejected along with negative values. Example: setting 2000 multiplies to
                // 20,000,000 ticks, a 2-second TimeSpan that later SendAndReceive calls use.
                if (value > 0)
                {
                    // Int64 arithmetic, so millisecond values up to about 9.2e14 multiply without
                    // exceeding the range of long.
                    myTimeout = value * 10000;
                    myTimeSpan = new TimeSpan(myTimeout);
                    trace.TraceInformation("Device Control Timeout: " + myTimeSpan);
                    Console.WriteLine("Sensors timeout: " + myTimeSpan);
                }
                else
                {
                    // Both zero and negative input end here with InvalidDataException, and the
                    // timeout fields keep their previous values.
                    trace.TraceError("Sensors: Configure timeout does not allow negative value : " + value);
                    throw new InvalidDataException("Sensors: Configure timeout does not allow negative ConfigureTimeout.");
                }
            }
        }

        /// <summary>
        /// @brief	This property could be used to configure the ISIMessaging timeout.
        /// </summary>
        /// <value>	A summary timeout value (in TimeSpan) of Device Control message.</value>
        public TimeSpan ResponseTimeout
        {
            // Returns the TimeSpan the service methods send with, whichever setter last changed
            // it.
            get
            {
                trace.TraceInformation("{0} get called.", MethodBase.GetCurrentMethod().Name);
                Console.WriteLine("Sensors timeout read: " + myTimeSpan);
                return myTimeSpan;
            }
            set
            {
                trace.TraceInformation("{0} set called.", MethodBase.GetCurrentMethod().Name);
                // new TimeSpan(0) is zero, so TimeSpan.Zero and negative spans are refused. This
                // setter leaves myTimeout alone, so ConfigureTimeout keeps reporting its own last
                // value.
                if (value > new TimeSpan(0))
                {
                    myTimeSpan = value;
                    Console.WriteLine("Sensors timeout: " + myTimeSpan);
                }
                else
                {
                    trace.TraceError("Sensors: ResponseTimeout does not allow negative ResponseTimeout: " + value);
                    throw new InvalidDataException("Sensors: ResponseTimeout does not allow negative ResponseTimeout.");
                }
            }
        }

        #endregion

        #region ChiSensors functions

        /// <summary>
        /// @brief	Gyroscope Calibration Reset.
        /// @implements static int GyroscopeCalibrationReset();
        /// </summary>
        public int GyroscopeCalibrationReset()
        {

            // Both guards run before any message is built, so nothing goes to the device unless
            // Initialize has run on this instance.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            // Each service method logs its own name on entry, found by reflection, so traces show
            // which request follows.
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            // Every request in this class goes to the same resource with message id 32. The two
            // bytes appended next choose the operation, here 4 and 1, followed by four zero bytes
            // and no parameters.
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            message += (Byte)4;
            message += (Byte)1;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            // The outgoing message is logged before it is sent, so the trace shows it even when
            // the send fails.
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Uses the current myTimeSpan, so a timeout change affects the next request made
                // through any client of this instance.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                // Any exception from messaging, not only a timeout, is reported as
                // TimeoutException. Only the original exception's type name survives, inside the
                // new message text.
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // A common reply means the device answered with a generic message instead of this
                // operation's reply. Its authentication form becomes
                // ChiDeviceAuthenticationException; any other common reply is reported as an
                // unsupported service.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            // The first data byte of the reply is the status. This operation reads nothing else
            // from the reply.
            i = 0;
            Status = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Status is returned as the raw byte value widened to int; callers decide what its
            // values mean.
            return Status;
        }

        /// <summary>
        /// @brief	Gyroscope Calibration Single Point.
        /// @implements static int GyroscopeCalibrationSinglePoint(ref VCDDL.members.GyroscopeCalibrationDataItem gyroscope_calibration_data);
        /// </summary>
        public GyroscopeCalibrationDataItem GyroscopeCalibrationSinglePoint()
        {
            // Same guard order as the other service methods: not initialized throws
            // InvalidOperationException, released throws ObjectDisposedException.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status
            Int32 NumOfRecords;

            //
            // Form the message
            //
            message = new IsiMessage(); // new message
            // Same resource and message id as every request here; operation bytes 4 and 4 with
            // four zero bytes and no parameters.
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            message += (Byte)4;
            message += (Byte)4;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Sends and waits for the reply under myTimeSpan; any failure becomes
                // TimeoutException as in the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies are turned into exceptions before any data byte is read, so the
                // offsets below are applied only to this operation's own reply.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            // Reply layout read here: byte 0 is the status, byte 1 the record count, and the one
            // record's first field starts at index 4.
            i = 0;
            Status = rxMessage.IsiData[i];
            i = i + 1;
            NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // The result always carries the status, and a data point object is always attached,
            // even when no record follows.
            GyroscopeCalibrationDataItem GyrCalibrationItem = new GyroscopeCalibrationDataItem();
            GyrCalibrationItem.CalibrationStatus = Status;
            GyrCalibrationItem.GyroscopeCalibrationDataPoint = new GyroscopeCalibrationData();


            // Any positive count parses one record. With 0 the item returns with the status and a
            // data point left as it was constructed.
            if (NumOfRecords > 0) //it can be zero in error situation. If value read status is not "normal"
            {
                // Three steps move i from 1 to 4. Each word field then takes two bytes: X offset
                // 4-5, Y 6-7, Z 8-9, the three standard deviations 10-15, temperature 16-17, the
                // three temperature coefficients 18-23 and temperature delta 24-25.
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // MsLsToWord gets the byte at i first and the byte at i + 1 second; every two-byte
                // field in this class is read in that order.
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.XOffsetSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.YOffsetSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.ZOffsetSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.XOffsetSampleStDev = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.YOffsetSampleStDev = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.ZOffsetSampleStDev = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.Temperature = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.XTempCoeffisient = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.YTempCoeffisient = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.ZTempCoeffisient = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.TemperatureDelta = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                // Sample count is the only four-byte field of the record, at indexes 26 to 29.
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.SampleCount = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
            }

            return GyrCalibrationItem;
        }

        /// <summary>
        /// @brief	Gyroscope Calibration Partial.
        /// @implements static int GyroscopeCalibrationPartial(ref VCDDL.members.GyroscopeCalibrationDataItem gyroscope_calibration_data);
        /// </summary>
        public GyroscopeCalibrationDataItem GyroscopeCalibrationPartial()
        {
            // Guards match the other service methods; they run before the request is built.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status
            Int32 NumOfRecords;

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            message += (Byte)4;
            // Operation bytes 4 and 2, again followed by four zero bytes and no parameters.
            message += (Byte)2;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Authentication replies and other generic replies are told apart the same way as
                // elsewhere.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            // Status from byte 0 and record count from byte 1, as in the single point reply.
            i = 0;
            Status = rxMessage.IsiData[i];
            i = i + 1;
            NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Status and an empty data point are set before the count is checked, so the caller
            // always gets both.
            GyroscopeCalibrationDataItem GyrCalibrationItem = new GyroscopeCalibrationDataItem();
            GyrCalibrationItem.CalibrationStatus = Status;
            GyrCalibrationItem.GyroscopeCalibrationDataPoint = new GyroscopeCalibrationData();


            // This parses only when the count is exactly 1. Any other count, 0 or more than 1,
            // leaves the data point as constructed.
            if (NumOfRecords == 1) //it can be zero in error situation. If value read status is not "normal"
            {
                // Offsets match the single point reply: the first field at index 4, word fields
                // two bytes apart up to temperature delta at 24-25, and sample count at 26-29.
                i = i + 1;
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.XOffsetSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.YOffsetSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.ZOffsetSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.XOffsetSampleStDev = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.YOffsetSampleStDev = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.ZOffsetSampleStDev = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.Temperature = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.XTempCoeffisient = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.YTempCoeffisient = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.ZTempCoeffisient = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.TemperatureDelta = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                GyrCalibrationItem.GyroscopeCalibrationDataPoint.SampleCount = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
            }

            return GyrCalibrationItem;
        }

        /// <summary>
        /// @brief	Gyroscope Calibration Backround Start.
        /// @implements static int GyroscopeCalibrationBackroundStart();
        /// </summary>
        public int GyroscopeCalibrationBackroundStart()
        {

            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            message += (Byte)4;
            // Operation bytes 4 and 3. Like the reset, only the reply's status byte is used.
            message += (Byte)3;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions here just as in the reset method.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            // The status from byte 0 is the method's whole result.
            i = 0;
            Status = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            return Status;
        }

        /// <summary>
        /// @brief	Gyroscope Background Calibration Complete.
        /// @implements static int GyroscopeCalibrationComplete(ref List<VCDDL.members.GyroscopeCalibrationData> gyroscope_calibration_data);
        /// </summary>
        public GyroscopeCalibrationDataList GyroscopeCalibrationComplete()
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status
            Int32 NumOfRecords;

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            message += (Byte)4;
            // Operation bytes 4 and 4; this method parses the reply as any number of records
            // rather than at most one.
            message += (Byte)4;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions before the record count is read.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            Status = rxMessage.IsiData[i];
            i = i + 1;
            // The record count from byte 1 drives the loop below; a count of 0 gives an empty
            // list, never null.
            NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            GyroscopeCalibrationDataList GyrCalibrationList = new GyroscopeCalibrationDataList();
            GyrCalibrationList.CalibrationStatus = Status;
            // The list is created before the loop, so the result always has a list even when no
            // records follow.
            GyrCalibrationList.GyroscopeCalibrationDataPoints = new List<GyroscopeCalibrationData>();

            // Records sit 28 bytes apart: i moves three bytes before the first field and three
            // after the sample count. Example: record 0 has X offset at index 4 and sample count
            // at 26-29, record 1 starts at 32, and record k starts at 4 + 28k.
            for (int ctr = 0; ctr < NumOfRecords; ctr++)
            {
                // A new data object per record, so list entries never share an object.
                GyroscopeCalibrationData item = new GyroscopeCalibrationData();
                i = i + 1;
                i = i + 1;
                i = i + 1;
                item.XOffsetSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.YOffsetSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.ZOffsetSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.XOffsetSampleStDev = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.YOffsetSampleStDev = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.ZOffsetSampleStDev = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.Temperature = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.XTempCoeffisient = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.YTempCoeffisient = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.ZTempCoeffisient = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.TemperatureDelta = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                item.SampleCount = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // Records are added in the order they appear in the reply.
                GyrCalibrationList.GyroscopeCalibrationDataPoints.Add(item);

            }

            return GyrCalibrationList;
        }


        /// <summary>
        /// @brief	ALS irradiance calibration.
        /// @implements static int AlsIrradianceCalibration(int target_lux);
        /// </summary>
        /// <param name="targetLux">Target illuminance in lux.</param>
        public AlsIrradianceCalibrationResult AlsIrradianceCalibration(UInt32 targetLux)
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 1 and 4, then three zero bytes and a sub-block that carries the
            // target value.
            message += (Byte)1;
            message += (Byte)4;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 1; //length lsb
            // The sub-block byte here is 0x30; the offset, crosstalk, reflector and barometer
            // calibrations each use a different value in this position.
            message += (Byte)0x30; //length msb
            message += 8; // length lsb
            message += 0; // length msb
            message += 0;
            // targetLux is appended as four bytes, from the HiByteOfDWord result down to
            // LoByteOfDWord. Any UInt32 fits, so no range check is made.
            message += HelperFunctions.HiByteOfDWord(targetLux);
            message += HelperFunctions.HMidByteOfDWord(targetLux);
            message += HelperFunctions.LMidByteOfDWord(targetLux);
            message += HelperFunctions.LoByteOfDWord(targetLux);
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions before any payload offset is used.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Byte 0 is the status, as in every reply here.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Init output
            AlsIrradianceCalibrationResult AlsIrradianceCalibrationResult = new AlsIrradianceCalibrationResult();

            // The status is stored whatever the record count, so callers can inspect it even when
            // no data follows.
            AlsIrradianceCalibrationResult.CalibrationStatus = Status;

            // Parses only when exactly one record is reported; otherwise the result carries the
            // status alone.
            if (NumOfRecords == 1) // it can be zero in error situation
            {
                // From index 1, five steps reach index 6, where the four-byte fields begin:
                // coefficient 6-9, raw visible light 10-13, raw IR 14-17 and the value after
                // calibration 18-21.
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                i = i + 1;
                i = i + 1;
                // Calibration coefficient master
                AlsIrradianceCalibrationResult.CalibrationCoefficientMaster = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // Raw visible light 
                AlsIrradianceCalibrationResult.RawVisibleLight = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // Raw IR value
                AlsIrradianceCalibrationResult.RawValueIr = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // ALS value after calibration
                AlsIrradianceCalibrationResult.AlsValueAfterCalibration = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
            }

            return AlsIrradianceCalibrationResult;

        }

        /// <summary>
        /// @brief	Proximity crosstalk calibration.
        /// @implements static int ProximityCrosstalkCalibration(int target_value);
        /// </summary>
        /// <param name="targetValue">Target proximity sensor reading (in dark)</param>
        public ProximityCrosstalkCalibrationResult ProximityCrosstalkCalibration(UInt32 targetValue)
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 2 and 4, shared with the offset and reflector calibrations; the
            // sub-block byte 0x37 that follows is what sets this request apart from those two.
            message += (Byte)2;
            message += (Byte)4;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 1; //length lsb
            message += (Byte)0x37; //length msb
            message += 8; // length lsb
            message += 0; // length msb
            message += 0;
            // targetValue is appended as four bytes in the same helper order as the light target.
            message += HelperFunctions.HiByteOfDWord(targetValue);
            message += HelperFunctions.HMidByteOfDWord(targetValue);
            message += HelperFunctions.LMidByteOfDWord(targetValue);
            message += HelperFunctions.LoByteOfDWord(targetValue);
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions just as in the other calibrations.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Init output
            ProximityCrosstalkCalibrationResult ProximityCrosstalkCalibrationResult = new ProximityCrosstalkCalibrationResult();
            // The status is set first, so it is returned even when no record follows.
            ProximityCrosstalkCalibrationResult.CalibrationStatus = Status;

            // With one record, fields start at index 6: near-to-far 6-9, far-to-near 10-13,
            // crosstalk 14-17, each four bytes read as unsigned.
            if (NumOfRecords == 1) // it can be zero in error situation
            {
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                i = i + 1;
                i = i + 1;
                // Near to far
                ProximityCrosstalkCalibrationResult.NearToFar = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // Far to near
                ProximityCrosstalkCalibrationResult.FarToNear = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // Crosstalk
                ProximityCrosstalkCalibrationResult.Crosstalk = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
            }

            return ProximityCrosstalkCalibrationResult;

        }


        /// <summary>
        /// @brief	Proximity offset calibration.
        /// @implements static int ProximityOffsetCalibration(int target_value);
        /// </summary>
        /// <param name="targetValue">Target proximity value (for far target) [URDy/ADC ratio]</param>
        public ProximityOffsetCalibrationResult ProximityOffsetCalibration(UInt32 targetValue)
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 2 and 4, the same pair as the crosstalk calibration.
            message += (Byte)2;
            message += (Byte)4;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 1; //length lsb
            // Sub-block byte 0x39 distinguishes this request from the crosstalk (0x37) and
            // reflector (0x38) calibrations.
            message += (Byte)0x39; //length msb
            message += 8; // length lsb
            message += 0; // length msb
            message += 0;
            // targetValue goes out as four bytes, highest helper result first.
            message += HelperFunctions.HiByteOfDWord(targetValue);
            message += HelperFunctions.HMidByteOfDWord(targetValue);
            message += HelperFunctions.LMidByteOfDWord(targetValue);
            message += HelperFunctions.LoByteOfDWord(targetValue);
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions just as in the other calibrations.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);
            // Init output
            ProximityOffsetCalibrationResult ProximityOffsetCalibrationResult = new ProximityOffsetCalibrationResult();
            // The status is recorded regardless of the record count.
            ProximityOffsetCalibrationResult.CalibrationStatus = Status;

            // One record gives crosstalk at 6-9 and offset factor at 10-13; any other count leaves
            // both fields as constructed.
            if (NumOfRecords == 1) // it can be zero in error situation
            {
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                i = i + 1;
                i = i + 1;
                // Crosstalk
                ProximityOffsetCalibrationResult.Crosstalk = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // Offset factor for near
                ProximityOffsetCalibrationResult.OffsetFactor = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
            }
            return ProximityOffsetCalibrationResult;

        }

        /// <summary>
        /// @brief	Proximity reflector calibration.
        /// @implements static int ProximityReflectorCalibration(int reflector_type, int target_value, int distance);
        /// </summary>
        /// <param name="reflectorType">0 = simulated worst case target, 1 = small target (card), 2= large target (box)</param>
        /// <param name="targetValue">Target proximity value (for far target) [URDy/ADC ratio]</param>
        /// <param name="distance">Proximity distance (cm*10)[card-phone] 0 -> don't change current</param>
        /// <param name="reflectivity">Card reflectivity (%)[NGA1xx=17%, NGA2xx=90%], 0 -> don't change current</param>
        public ProximityReflectorCalibrationResult ProximityReflectorCalibration(ProximityReflectorType reflectorType, UInt32 targetValue, Int32 distance, Int32 reflectivity)
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            message += (Byte)2;
            message += (Byte)4;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 1; //length lsb
            // Sub-block byte 0x38, distinct from the crosstalk and offset requests that share
            // operation bytes 2 and 4.
            message += (Byte)0x38; //length msb
            message += 12; // length lsb
            message += 0; // length msb
            // reflectorType is cast to a byte, so only the low eight bits of the enum value are
            // sent.
            message += (Byte)reflectorType; // reflector type
            // The target value follows as four bytes, highest helper result first.
            message += HelperFunctions.HiByteOfDWord(targetValue);
            message += HelperFunctions.HMidByteOfDWord(targetValue);
            message += HelperFunctions.LMidByteOfDWord(targetValue);
            message += HelperFunctions.LoByteOfDWord(targetValue);
            // distance is cast to UInt16 before being split into two bytes, so only its low 16
            // bits are sent; in the default unchecked context, -1 becomes 65535.
            message += HelperFunctions.MsOfWord((UInt16)distance);
            message += HelperFunctions.LsOfWord((UInt16)distance);
            // Only the low eight bits of reflectivity are sent: 300 would arrive as 44.
            message += (Byte)reflectivity;
            message += 0; // spare
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions just as in the other calibrations.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Init output
            ProximityReflectorCalibrationResult ProximityReflectorCalibrationResult = new ProximityReflectorCalibrationResult();
            // The status is stored before the count is checked.
            ProximityReflectorCalibrationResult.CalibrationStatus = Status;

            // One record holds near-to-far at 6-9 and far-to-near at 10-13; any other count leaves
            // both as constructed.
            if (NumOfRecords == 1) // it can be zero in error situation
            {
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                i = i + 1;
                i = i + 1;
                // Near to far
                ProximityReflectorCalibrationResult.NearToFar = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // Far to near
                ProximityReflectorCalibrationResult.FarToNear = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
            }
            return ProximityReflectorCalibrationResult;

        }

        /// <summary>
        /// @brief	Barometer calibration.
        /// @implements static int BarometerCalibration(int reference_pressure, int reference_temperature);
        /// </summary>
        /// <param name="ReferencePressure">Target barometer reference pressure reading (Pa*10).</param>
        /// <param name="ReferenceTemperature">Target barometer reference temperature reading (Celsius*10).</param>
        public BarometerCalibrationResult BarometerCalibration(UInt32 ReferencePressure, UInt32 ReferenceTemperature)
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 6 and 4; the barometer read uses 6 and 5.
            message += (Byte)6;
            message += (Byte)4;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 1; //length lsb
            // Sub-block byte 0x3F, followed by the declared length and the two reference values.
            message += (Byte)0x3F; //length msb
            message += 16; // length lsb
            message += 0; // length msb
            message += 0;
            // Pressure then temperature, each as four bytes in helper order, followed by four
            // reserved zero bytes.
            message += HelperFunctions.HiByteOfDWord(ReferencePressure);
            message += HelperFunctions.HMidByteOfDWord(ReferencePressure);
            message += HelperFunctions.LMidByteOfDWord(ReferencePressure);
            message += HelperFunctions.LoByteOfDWord(ReferencePressure);
            message += HelperFunctions.HiByteOfDWord(ReferenceTemperature);
            message += HelperFunctions.HMidByteOfDWord(ReferenceTemperature);
            message += HelperFunctions.LMidByteOfDWord(ReferenceTemperature);
            message += HelperFunctions.LoByteOfDWord(ReferenceTemperature);
            message += 0; //reserved
            message += 0; //reserved
            message += 0; //reserved
            message += 0; //reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions just as in the other calibrations.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Init output
            BarometerCalibrationResult BarometerCalibrationResult = new BarometerCalibrationResult();
            // The status is stored whatever follows.
            BarometerCalibrationResult.CalibrationStatus = Status;

            // Raw pressure at 6-9, temperature at 10-13 and compensated pressure at 14-17, all
            // read as unsigned four-byte values.
            if (NumOfRecords == 1) // it can be zero in error situation
            {
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                i = i + 1;
                i = i + 1;
                // raw pressure
                BarometerCalibrationResult.RawPessure = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // temperature
                BarometerCalibrationResult.Temperature = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // compensated pressure available after load
                BarometerCalibrationResult.CompensatedPressure = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
            }

            return BarometerCalibrationResult;

        }

        /// <summary>
        /// @brief Reads magnetometer value.
        /// @implements static int MagnetometerValueRead(out int x_component, out int y_component, out int z_component);
        /// </summary>
        public MagnetometerValue MagnetometerValueRead()
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage(); // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 5 and 5, with four zero bytes and no parameters.
            message += (Byte)5;
            message += (Byte)5;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions before the payload is read.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Init output
            MagnetometerValue MagnetometerValueRead = new MagnetometerValue();
            // The read status is stored even when no record follows.
            MagnetometerValueRead.ValueReadStatus = Status;

            // Field widths are mixed: raw X, Y and Z are signed four-byte values at 6-9, 10-13 and
            // 14-17; calibrated X, Y and Z are two-byte words at 18-19, 20-21 and 22-23; the error
            // margin is a word at 24-25.
            if (NumOfRecords == 1) // it can be zero in error situation
            {
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                i = i + 1;
                i = i + 1;
                //X component sample
                MagnetometerValueRead.RawComponentX = HelperFunctions.fourBytesToInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                //Y component sample
                MagnetometerValueRead.RawComponentY = HelperFunctions.fourBytesToInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                //Z component sample
                MagnetometerValueRead.RawComponentZ = HelperFunctions.fourBytesToInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                // Four steps here but two after each later field, matching the change from
                // four-byte to two-byte fields.
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                //Calibrated x
                MagnetometerValueRead.CalibratedX = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                // calibrated y
                MagnetometerValueRead.CalibratedY = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                // calibrated z
                MagnetometerValueRead.CalibratedZ = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                //Error margin 
                MagnetometerValueRead.ErrorMargin = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
            }

            return MagnetometerValueRead;

        }

        /// <summary>
        /// @brief Reads Barometer value.
        /// @implements static int BarometerValueRead( out uint raw_pessure, out uint temperature, out uint compensated_pressure);
        /// </summary>
        public BarometerValue BarometerValueRead()
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 6 and 5, with four zero bytes and no parameters.
            message += (Byte)6;
            message += (Byte)5;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions before the payload is read.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Init output
            BarometerValue BarometerValueRead = new BarometerValue();
            // The read status is stored even when no record follows.
            BarometerValueRead.ValueReadStatus = Status;

            // Same layout as the barometer calibration reply: raw pressure 6-9, temperature 10-13,
            // compensated pressure 14-17, all unsigned.
            if (NumOfRecords == 1) // it can be zero in error situation
            {
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                i = i + 1;
                i = i + 1;
                // raw pressure
                BarometerValueRead.RawPessure = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // temperature
                BarometerValueRead.Temperature = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // calibrated pressure
                BarometerValueRead.CompensatedPressure = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
            }

            return BarometerValueRead;

        }

        /// <summary>
        /// @brief Read gyroscope measurement.
        /// @implements static int GyroscopeValueRead(out int x_component, out int y_component, out int z_component);
        /// </summary>
        public GyroscopeValue GyroscopeValueRead()
        {

            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 4 and 5, sharing the first byte with the gyroscope calibration
            // requests.
            message += (Byte)4;
            message += (Byte)5;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions before the payload is read.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Init output
            GyroscopeValue Gyroscope = new GyroscopeValue();
            // The read status is stored even when no record follows.
            Gyroscope.ValueReadStatus = Status;

            if (NumOfRecords == 1) // it can be zero in error situation
            {
                // Only three steps here, so the samples start at index 4 rather than 6 as in the
                // other value reads: X at 4-5, Y at 6-7, Z at 8-9, each a two-byte word.
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                //X component sample
                Gyroscope.XSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                //Y component sample
                Gyroscope.YSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
                i = i + 1;
                //Z component sample
                Gyroscope.ZSample = HelperFunctions.MsLsToWord(rxMessage.IsiData[i], rxMessage.IsiData[i + 1]);
                i = i + 1;
            }

            return Gyroscope;

        }

        /// <summary>
        /// @brief Read accelerometer measurement.
        /// @implements static int AccelerometerValueRead(out int x_axis, out int y_axis, out int z_axis);
        /// </summary>
        public AccelerometerValue AccelerometerValueRead()
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 3 and 5, with four zero bytes and no parameters.
            message += (Byte)3;
            message += (Byte)5;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions before the payload is read.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            //Init output
            AccelerometerValue Accelerometer = new AccelerometerValue();
            // The read status is stored even when no record follows.
            Accelerometer.ValueReadStatus = Status;

            // The axes are four-byte values at 6-9, 10-13 and 14-17, decoded with fourBytesToInt32
            // rather than the unsigned helper.
            if (NumOfRecords == 1) // it can be zero in error situation
            {
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                i = i + 1;
                i = i + 1;
                // X - axis
                Accelerometer.XAxis = HelperFunctions.fourBytesToInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // Y - axis
                Accelerometer.YAxis = HelperFunctions.fourBytesToInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
                i = i + 1;
                // Z - axis
                Accelerometer.ZAxis = HelperFunctions.fourBytesToInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
            }

            return Accelerometer;

        }

        /// <summary>
        /// @brief Read proximity value.
        /// @implements static int ProximityValueRead(out int sensor_status, out int raw_value);
        /// </summary>
        public ProximityValue ProximityValueRead()
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 2 and 5, sharing the first byte with the proximity calibrations.
            message += (Byte)2;
            message += (Byte)5;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions before the payload is read.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Init output
            ProximityValue ProximityValueRead = new ProximityValue();
            // The read status is stored even when no record follows.
            ProximityValueRead.ValueReadStatus = Status;

            if (NumOfRecords == 1) // it can be zero in error situation
            {
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                // Four steps put i at 5, where a single status byte sits and is cast to
                // ProximitSensorStatus; the raw value then takes 6-9. A byte with no matching enum
                // member is still stored, because C# enum casts do no range check.
                i = i + 1;
                // Status
                ProximityValueRead.SensorStatus = (ProximitSensorStatus)rxMessage.IsiData[i];
                i = i + 1;
                // raw value
                ProximityValueRead.RawValue = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
                i = i + 1;
                i = i + 1;
                i = i + 1;
            }

            return ProximityValueRead;

        }


        /// <summary>
        /// @brief Read ALS value.
        /// @implements static int AlsValueRead(out uint value);
        /// </summary>
        public AlsValue AlsValueRead()
        {
            // Guards match the other service methods.
            if (!IsInitialized())
            {
                trace.TraceError("{0} ...not Initialized.", MethodBase.GetCurrentMethod().Name);
                throw new InvalidOperationException("Not initialized.");
            }
            if (IsReleased())
            {
                trace.TraceError("{0} ...released already.", MethodBase.GetCurrentMethod().Name);
                throw new ObjectDisposedException(ToString());
            }
            trace.TraceInformation("{0} called.", MethodBase.GetCurrentMethod().Name);

            IsiMessage message;      //message out
            IsiMessage rxMessage;    //message in

            Int32 i;                 // index

            Int32 Status;            //response status

            //
            // Form the message
            //
            message = new IsiMessage();            // new message
            message.Resource = SosTestResource.ResourceId;
            message.MessageId = (Byte)32;          // Sensors Message
            // Operation bytes 1 and 5, sharing the first byte with the light calibration.
            message += (Byte)1;
            message += (Byte)5;
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            message += 0; //Reserved
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(message, true));

            //
            // Send the message
            //
            try
            {
                // Same send under myTimeSpan as the other methods.
                rxMessage = iChiMessaging.SendAndReceive(message, myTimeSpan);
            }
            catch (System.Exception e)
            {
                trace.TraceInformation("Timeout happened in method {0}", MethodBase.GetCurrentMethod().Name);
                throw new TimeoutException("Exception from messaging was: " + e.GetType());
            }
            trace.TraceInformation(HelperFunctions.IsiMsgtoConsole(rxMessage, false));
            //
            // Get the response
            //

            // Check errors
            if (HelperFunctions.IsThisCommonMsg(rxMessage) == true)
            {
                // Generic replies become exceptions before the payload is read.
                if (HelperFunctions.IsThisCommonAuthMsg(rxMessage) == true)
                {
                    trace.TraceError("This Service: {0} requires authentication before usage!", MethodBase.GetCurrentMethod().Name);
                    throw new ChiDeviceAuthenticationException("Service: " + MethodBase.GetCurrentMethod().Name + " requires authentication before usage!");
                }
                trace.TraceError("This service {0} is not supported by the device!", MethodBase.GetCurrentMethod().Name);
                throw new ChiDeviceException("Service: " + MethodBase.GetCurrentMethod().Name + " is not supported by the device!");
            }

            i = 0;
            // Status from byte 0, record count from byte 1.
            Status = rxMessage.IsiData[i];
            i = i + 1;                                          // length LSB
            Int32 NumOfRecords = rxMessage.IsiData[i];
            trace.TraceInformation("Response status: " + Status);
            Console.WriteLine("Response status: " + Status);

            // Init output
            AlsValue AlsValueRead = new AlsValue();
            // The read status is stored even when no record follows.
            AlsValueRead.ValueReadStatus = Status;

            // One record puts the unsigned sensor value at 6-9, the only payload field; any other
            // count leaves SensorValue as constructed.
            if (NumOfRecords == 1) // it can be zero in error situation
            {
                i = i + 1;      // length MSB
                i = i + 1;      // length 1 LSB
                i = i + 1;      // length 1 MSB
                i = i + 1;
                i = i + 1;
                AlsValueRead.SensorValue = HelperFunctions.fourBytesToUInt32(rxMessage.IsiData[i], rxMessage.IsiData[i + 1], rxMessage.IsiData[i + 2], rxMessage.IsiData[i + 3]);
            }

            return AlsValueRead;

        }
        #endregion

    }
}
