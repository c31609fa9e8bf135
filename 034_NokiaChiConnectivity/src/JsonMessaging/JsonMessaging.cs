using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Nokia.Chi;
using Nokia.Connectivity.Messaging;
using Nokia.Connectivity.Messaging.Messages;
using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;
using Nokia.Marvin.Utilities;
using Newtonsoft.Json;
using System.Threading;

namespace Nokia.Chi.Connectivity.JsonMessaging
{
    /// <summary>
    /// Class for sending and receiving JSON messages.
    /// </summary>
    public class JsonMessaging : SynchronizeInvoke, IJsonMessaging, IInitializable, IReleasable
    {
        /// <summary>
        /// Holds the JsonMessaging instances, keyed by connection id.
        /// </summary>
        private static readonly Dictionary<string, JsonMessaging> JsonMessagingInstances;
        
        /// <summary>
        /// Lock object for JsonMessagingInstances.
        /// </summary>
        private static readonly object JsonMessagingInstancesFlagLock;

        /// <summary>
        /// The JSON message id-counter.
        /// </summary>
        private static int messageIdCounter = 1;

        /// <summary>
        /// The JSON message mutex. Ensures that only a single transaction can be ongoing at a time.
        /// </summary>
        private readonly JsonMessagingMutex jsonMessagingMutex;

        /// <summary>
        /// Indicates if internal resources have been released.
        /// </summary>
        private bool resourcesReleased;

        /// <summary>
        /// Indicates whether this instance was initialized properly by calling <see cref="Initialize"/>.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Holds the connection id.
        /// </summary>
        private string connectionId;

        /// <summary>
        /// Trace source.
        /// </summary>
        private MarvinTraceSource trace;

        /// <summary>
        /// The base messaging instance.
        /// </summary>
        private IBaseMessaging baseMessaging;

        /// <summary>
        /// Prevents a default instance of the <see cref="JsonMessaging"/> class from being created.
        /// </summary>
        /// <param name="chiConnection">
        /// Reference to a connection.
        /// </param>
        protected JsonMessaging(IChiConnection chiConnection)
        {
            this.connectionId = chiConnection.GetConnectionId();
            var chiMessageConnection = (IChiFuseConnection)chiConnection;
            this.baseMessaging = chiMessageConnection.CreateMessaging();
            this.jsonMessagingMutex = new JsonMessagingMutex(this.connectionId);
        }

        #region Enums, consts, delegates, events, structs
        
        /// <summary>
        /// Used for delegate calling to <see cref="Initialize"/>.
        /// </summary>
        public delegate void InitializeDelegate();
        
        /// <summary>
        /// Used for delegate calling to <see cref="Release"/>.
        /// </summary>
        public delegate void ReleaseDelegate();

        /// <summary>
        /// Used for delegate calling to <see cref="SendAndReceive(JsonRpcRequest, TimeSpan)"/>.
        /// </summary>
        /// <param name="request">
        /// JSON request object.
        /// </param>
        /// <param name="timeSpan">
        /// Timespan.
        /// </param>
        /// <returns>
        /// The response to the specified <paramref name="request"/>.
        /// </returns>
        private delegate JsonRpcResponse SendAndReceiveDelegate(JsonRpcRequest request, TimeSpan timeSpan);

        /// <summary>
        /// Used for delegate calling to <see cref="Send"/>.
        /// </summary>
        /// <param name="request">
        /// JSON request object.
        /// </param>
        /// <param name="timeSpan">
        /// Timespan.
        /// </param>
        private delegate void SendDelegate(JsonRpcRequest request, TimeSpan timeSpan);

        /// <summary>
        /// Used for delegate calling to <see cref="SendSynchronous(string, TimeSpan)"/>.
        /// </summary>
        /// <param name="request">
        /// JSON request object.
        /// </param>
        /// <param name="timeSpan">
        /// Timespan.
        /// </param>
        private delegate string SendStringDelegate(string request, TimeSpan timeSpan);
        private delegate string SendStringDelegateFixed(string request);

        /// <summary>
        /// Used for delegate calling to <see cref="Wait"/>.
        /// </summary>
        /// <param name="timeSpan">
        /// Timespan.
        /// </param>
        /// <returns>
        /// A <see cref="JsonRpcResponse"/> object.
        /// </returns>
        private delegate JsonRpcResponse WaitDelegate(TimeSpan timeSpan);

        private delegate string WaitIndDelegate(TimeSpan timeSpan);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets reference count which holds the number of how many instances of the messaging object are being shared.
        /// </summary>
        private int ReferenceCount { get; set; }

        #endregion

        private System.TimeSpan ReceiveTimeout = System.TimeSpan.FromMilliseconds(5000);

        /// <summary>
        /// Initializes static members of the <see cref="JsonMessaging"/> class.
        /// </summary>
        static JsonMessaging()
        {
            JsonMessagingInstancesFlagLock = new object();

            JsonMessagingInstances = new Dictionary<string, JsonMessaging>();
        }

        #region Methods
        
        /// <summary>
        /// Initializes this <see cref="JsonMessaging"/> object depending on the connection type.
        /// </summary>
        public void Initialize()
        {
            if (this.initialized)
            {
                return;
            }

            if (this.resourcesReleased)
            {
                throw new ObjectDisposedException(this.ToString());
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new InitializeDelegate(this.Initialize));
                return;
            }

            MethodBase methodBase = MethodBase.GetCurrentMethod();

            this.trace = new MarvinTraceSource(methodBase.DeclaringType.Namespace);

            this.baseMessaging.Initialize(false, false);

            this.initialized = true;    
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        public void Release()
        {
            if (this.initialized == false)
            {
                return;
            }

            if (this.resourcesReleased)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new ReleaseDelegate(this.Release));
                return;
            }
            
            this.Release(true);

            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        /// <param name="releasing">
        /// True if Release was called by users code.
        /// </param>
        protected virtual void Release(bool releasing)
        {
            if (this.resourcesReleased)
            {
                return;
            }
            
            ReleaseInstance(this.connectionId);

            // Raw messaging instances are not released by the user because it is static. So release it
            // if this is the last instance.
            if (this.ReferenceCount > 0)
            {
                return;
            }

            if (releasing)
            {
                // call base messaging release method, ignore invokation in the base class if already called
                ((IReleasable)this.baseMessaging).Release();

                // Releasing of the mutex must be done last
                this.jsonMessagingMutex.DisposeMutex();

                this.connectionId = string.Empty;

                this.trace = null;

                this.resourcesReleased = true;

                this.initialized = false;
            }
        }

        /// <summary>
        /// Releases the instance.
        /// </summary>
        /// <param name="connectionId">
        /// Specifies the connection id to be removed from the dictionary.
        /// </param>
        private static void ReleaseInstance(string connectionId)
        {
            if (!Monitor.TryEnter(JsonMessagingInstancesFlagLock, 5000))
            {
                throw new SimultaneousResourceHandlingException("The method is being called simultaneously.");
            }

            try
            {
                // Remove the reference to the JsonMessaging object from the instance dictionary
                if (JsonMessagingInstances.ContainsKey(connectionId))
                {
                    // If there are multiple references reduce the count and keep the instance
                    var messaging = JsonMessagingInstances[connectionId];
                    messaging.ReferenceCount--;

                    // release the RawMessaging object if no more references exist.
                    if (messaging.ReferenceCount <= 0)
                    {
                        JsonMessagingInstances.Remove(connectionId);
                    }
                }
            }
            finally
            {
                Monitor.Exit(JsonMessagingInstancesFlagLock);
            }
        }

        public static IJsonMessaging CreateInstance(IChiConnection chiConnection)
        {
            if (chiConnection == null)
            {
                throw new ArgumentNullException("chiConnection");
            }

            if (!Monitor.TryEnter(JsonMessagingInstancesFlagLock, 5000))
            {
                throw new SimultaneousResourceHandlingException("The method is being called simultaneously.");
            }

            try
            {
                // If a new type (connection id) is added to the dictionary, then new instance of messaging object must be created.
                if (JsonMessagingInstances.ContainsKey(chiConnection.GetConnectionId()) == false)
                {
                    JsonMessagingInstances[chiConnection.GetConnectionId()] = new JsonMessaging(chiConnection);
                }

                // Reference count tells how many objects use a single messaging stream. The object is only released after
                // the last Dispose is called by the last user (reference).
                JsonMessagingInstances[chiConnection.GetConnectionId()].ReferenceCount++;

                return JsonMessagingInstances[chiConnection.GetConnectionId()];
            }
            finally
            {
                Monitor.Exit(JsonMessagingInstancesFlagLock);
            }
        }

        public JsonRpcResponse SendAndReceive(JsonRpcRequest request, TimeSpan timeSpan)
        {
            if (this.InvokeRequired)
            {
                return (JsonRpcResponse)this.Invoke(new SendAndReceiveDelegate(this.SendAndReceive), new object[] { request, timeSpan });
            }

            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            if (!this.jsonMessagingMutex.WaitOne(5000))
            {
                this.trace.TraceError("Transaction already ongoing.");
                throw new Exception("Transaction already ongoing.");
            }

            try
            {
                // Set ID for request
                request.Id = messageIdCounter;
                messageIdCounter++;

                // Prepare Json message for sending
                string jsonMessage = JsonConvert.SerializeObject(request);

                Console.WriteLine("JSON MSG REQ: " + jsonMessage);

                // Send Json message via messaging object
                var message = SendSynchronous(jsonMessage, timeSpan);


                Console.WriteLine("JSON MSG RESP: " + message);

                string messageReceived = "Chi: Json Message received: " + message;
                this.trace.TraceInformation(messageReceived);
                JsonRpcResponse response = null;
                try{
                    response = JsonConvert.DeserializeObject<JsonRpcResponse>(message);
                    
                }catch(Exception ex){
                     string errorMessage = "DeserializeObject: failed, not a Json connection ?: " + ex.Message;
                    Console.WriteLine(errorMessage);
                    trace.TraceError(errorMessage);
                }

                if (response == null)
                {
                    this.trace.TraceError("Invalid response from device, response contains no data.");
                    throw new InvalidDataException("Invalid response from device, response contains no data.");
                }

                if (response.Result == null && response.Error == null)
                {
                    this.trace.TraceWarning("Invalid response from device, no error message received from phone.");
                }

                return response;
            }
            finally
            {
               
                this.jsonMessagingMutex.ReleaseMutex();
            }
        }
        
        private string SendMessage(JsonRpcRequest request, TimeSpan timeSpan, out ASCIIEncoding encoding)
        {
            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            // Set ID for request
            request.Id = messageIdCounter;
            messageIdCounter++;

            // Prepare Json message for sending
            string strToSend = JsonConvert.SerializeObject(request);

            string messageToSend;

            messageToSend = "Json message to send: " + strToSend;

            this.trace.TraceInformation(messageToSend);

            // Form raw message
            encoding = new ASCIIEncoding();
            byte[] data = encoding.GetBytes(strToSend);
            Message message = new RawMessage(data, false);

            // Send Json message via messaging object
            var receiveByte = this.baseMessaging.SendAndReceive(message, timeSpan);
            string strReceived = HelperFunctions.ByteArrayToString(receiveByte);

            messageToSend = "Json message received: " + strReceived;

            this.trace.TraceInformation(messageToSend);

            return strReceived;
        }

        public void Send(JsonRpcRequest request, TimeSpan timeSpan)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SendDelegate(this.Send), new object[] { request, timeSpan });
                return;
            }

            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            if (!this.jsonMessagingMutex.WaitOne(5000))
            {
                this.trace.TraceError("Transaction already ongoing.");
                throw new Exception("Transaction already ongoing.");
            }

            try
            {
                ASCIIEncoding encoding;
                var jsonMessage = this.SendMessage(request, timeSpan, out encoding);

                string messageToSend = "Json message to send: " + jsonMessage;
                
                this.trace.TraceInformation(messageToSend);                
            }
            finally
            {
                this.jsonMessagingMutex.ReleaseMutex();
            }
        }

        public string SendSynchronous(string strdata, TimeSpan timeSpan)
        {
            if (this.InvokeRequired)
            {
                return (string)this.Invoke(new SendStringDelegate(this.SendSynchronous), new object[] { strdata, timeSpan });
            }

            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            // Form raw message
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] data = encoding.GetBytes(strdata);
            Message message = new RawMessage(data, false);
            string strReceived = null;

            try
            {
                var receivedByte = this.baseMessaging.MsgIO(message, timeSpan);
                strReceived = HelperFunctions.ByteArrayToString(receivedByte); 
            }
            catch (MessagingException ex)
            {
                this.trace.TraceError("Send failed: " + ex.Message);
                throw new Exception("Send failed: " + ex.Message);
            }

            return strReceived;
        }

        public string SendSynchronous(string strdata)
        {
            if (this.InvokeRequired)
            {
                return (string)this.Invoke(new SendStringDelegateFixed(this.SendSynchronous), new object[] { strdata });
            }

            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            // Form raw message
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] data = encoding.GetBytes(strdata);
            Message message = new RawMessage(data, false);
            string strReceived = null;

            try
            {
                var receivedByte = this.baseMessaging.SendAndReceive(message, this.ReceiveTimeout);
                strReceived = HelperFunctions.ByteArrayToString(receivedByte);
            }
            catch (MessagingException ex)
            {
                this.trace.TraceError("Send failed: " + ex.Message);
                throw new Exception("Send failed: " + ex.Message);
            }

            return strReceived;
        }

        public JsonRpcResponse Wait(TimeSpan timeSpan)
        {
            if (this.InvokeRequired)
            {
                return (JsonRpcResponse)this.Invoke(new WaitDelegate(this.Wait), new object[] { timeSpan });
            }

            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            var waitByte = this.baseMessaging.Wait(timeSpan);
            string strReceived = HelperFunctions.ByteArrayToString(waitByte);

            string messageReceived = "Chi: Json Message received: " + strReceived;
            this.trace.TraceInformation(messageReceived);

            var response = JsonConvert.DeserializeObject<JsonRpcResponse>(strReceived);

            if (response == null)
            {
                this.trace.TraceError("Invalid response from device, response contains no data.");
                throw new InvalidDataException("Invalid response from device, response contains no data.");
            }


            if (response.Result != null)
            {
                return response;
            }
            else if (response.Error == null)
            {
                this.trace.TraceError("Invalid response from device, no error message received from phone.");
                throw new InvalidDataException("Invalid response from device, no error message received from phone.");
            }

            string errorStr = response.Error.ToString();
            string[] errorParts = errorStr.Split(',');
            string[] codeStr = errorParts[0].Split(':');
            string[] messageStr = errorParts[1].Split(':');

            string errorMessage = messageStr[1].Trim(new char[] { '}' });
            string errorCode = codeStr[1].Trim();

            this.trace.TraceError("Invalid response from device: " + errorMessage + ". Error code: " + errorCode);
            throw new InvalidDataException("Invalid response from device: " + errorMessage + ". Error code: " + errorCode);

        }


        public string WaitInd(TimeSpan timeSpan)
        {
            if (this.InvokeRequired)
            {
                return (string)this.Invoke(new WaitIndDelegate(this.WaitInd), new object[] { timeSpan });
            }

            this.trace.TraceInformation("{0} called.", MethodInfo.GetCurrentMethod().Name);

            var waitByte = this.baseMessaging.Wait(timeSpan);
            string strReceived = HelperFunctions.ByteArrayToString(waitByte);

            string messageReceived = "Chi: AT command Message received: " + strReceived;
            this.trace.TraceInformation(messageReceived);

            return strReceived;
        }
        #endregion
    }
}
