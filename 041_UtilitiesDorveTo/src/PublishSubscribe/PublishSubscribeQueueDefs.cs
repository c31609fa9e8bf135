/*
 * Holds the default queue size, 1000, and time-out, 300000 ms, for publishers and subscribers.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
	class PublishSubscribeQueueDefs
	{
		public enum PublishSubscribeQueuePrioirties
		{
			High,
			Normal
		}
		public static int QUEUE_SIZE = 1000;
		public static int QUEUE_TIME_OUT = 5 * 60 * 1000; //5 minutes
	}
}
