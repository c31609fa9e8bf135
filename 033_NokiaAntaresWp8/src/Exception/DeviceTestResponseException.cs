using System;
using System.Runtime.Serialization;

namespace Nokia.Antares.Wp8.Exception
{
    /// <summary>
    /// Exception has to be used when device returns not OK response to the request.
    /// </summary>
    [Serializable]
    public class DeviceTestResponseException : System.Exception
    {
        /// <summary>
        /// Failure reason.
        /// </summary>
        private readonly DeviceTestErrorReason reason;


        // Constructors
      
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTestResponseException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public DeviceTestResponseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTestResponseException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Inner exception.</param>
        public DeviceTestResponseException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTestResponseException"/> class.
        /// </summary>
        /// <param name="reason">Reason why device returned not OK response.</param>
        public DeviceTestResponseException(DeviceTestErrorReason reason)
            : base(reason.ToString())
        {
            this.reason = reason;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTestResponseException"/> class.
        /// </summary>
        /// <param name="reason">Reason why device returned not OK response.</param>
        /// <param name="message">Exception message.</param>
        public DeviceTestResponseException(DeviceTestErrorReason reason, string message)
            : base(message)
        {
            this.reason = reason;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTestResponseException"/> class.
        /// </summary>
        /// <param name="reason">Reason why device returned not OK response.</param>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Inner exception.</param>
        public DeviceTestResponseException(DeviceTestErrorReason reason, string message, System.Exception innerException)
            : base(message, innerException)
        {
            this.reason = reason;
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected DeviceTestResponseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.reason = (DeviceTestErrorReason)info.GetValue("Reason", typeof(DeviceTestErrorReason));
        }

        /// <summary>
        /// When overridden in a derived class, sets the System.Runtime.Serialization.SerializationInfo
        /// with information about the exception.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized
        /// object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual
        /// information about the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Reason", this.Reason);
            base.GetObjectData(info, context);
        }

        // Properties

        /// <summary>
        /// Failure reason.
        /// </summary>
        public DeviceTestErrorReason Reason
        {
            get
            {
                return this.reason;
            }
        }
    }
}
