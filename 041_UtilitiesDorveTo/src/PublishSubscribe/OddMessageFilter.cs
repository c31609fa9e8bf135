/*
 * Passes a boxed int only when it is even: 4 passes, 3 does not.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
	[System.Runtime.Serialization.DataContract]
	class OddMessageFilter : IPublishSubscribFilter
	{
		public bool PassFilter(object args)
		{
			int argAsInt = (int)args;

			if (argAsInt % 2 == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
