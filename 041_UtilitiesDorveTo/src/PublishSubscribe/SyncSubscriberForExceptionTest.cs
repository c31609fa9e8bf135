/*
 * A private synchronous subscriber with the default queue settings whose Notify can be made to
 * throw once before forwarding normally.
 */
using System;

namespace Utilities.DorveTo.PublishSubscribe
{
	class SyncSubscriberForExceptionTest : Subscriber<TestEnum, object>
	{
		private bool throwException;

		internal SyncSubscriberForExceptionTest(bool throwException, Identifier id, ISubscriberOwner subscriberOwner)
			: base(NotificationType.Synchronous, SubscriberType.Private, id, subscriberOwner, PublishSubscribeQueueDefs.QUEUE_SIZE, PublishSubscribeQueueDefs.QUEUE_TIME_OUT)
		{
			this.throwException = throwException;
		}

		public override void Notify(object eventType, object eventArgs)
		{
			//throw exception only once
			if (throwException)
			{
				// The flag is cleared before throwing, so only the first notification fails and
				// every later one reaches base.Notify.
				throwException = false;
				throw new Exception("Exception has been thrown from SyncSubscriberForExceptionTest");
			}

			base.Notify(eventType, eventArgs);
		}
	}
}
