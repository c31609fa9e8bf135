/*
 * WCF service contract that every subscriber implements, so a publisher can call it across a
 * channel. Notify delivers an event type and its arguments, both typed as object, and the other
 * operations return a report and two identifiers.
 */
using System;
using System.Security.Permissions;
using System.ServiceModel;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// The Subscriber base class, MarshalByRefObject indicate that objects can reside in
    /// a remote context and inherited classes shuold implement at least 
    /// a generic notification handler NotificationMethod
    /// 
    /// </summary>
    [ServiceContract]
    public interface ISubscriberBase:IDisposable
    {
        ///<summary>
        ///method that notify this object on event arguements.
        ///</summary>
        ///<Parameters>
        ///filter - filter for notification.
        ///args -  arguemnets for the notification, this arguemnts can be used to
        ///cast the actual argument for the notification. 
        ///<Parameters>
        [OperationContract]
        void Notify(object eventType, object eventArgs);

        /// <summary>
        /// Retrieve a report with all the events it subscribes to - for debugging purpose
        /// </summary>
        [OperationContract]
        string GetInternalSubscriberReport();

        /// <summary>
        /// Returns client identifier - client identifier is an alias for the user.
        /// </summary>
        /// <returns>Client identifier</returns>
        [OperationContract]
        Identifier GetClientIdentifier();

        /// <summary>
        /// A second Identifier operation, exposed over WCF like GetClientIdentifier but kept
        /// separate from it.
        /// </summary>
        [OperationContract]
        Identifier GetInternalSubscriberIdentifer();
    }
}
