/*
 * Test handler that throws on its first event when built with true and counts the events it
 * handles without throwing.
 */
#region using

using System;

#endregion

namespace Utilities.DorveTo.PublishSubscribe
{
	class TestExceptionClient
	{
		private bool throwException;
		int numOfGoodNotifications;

		public TestExceptionClient(bool throwException)
		{
			this.throwException = throwException;
		}

		public void OnEvent(object eventArguments)
		{
			if (throwException)
			{
				throwException = false;
				throw new Exception("Exception has been thrown from TestExceptionClient");
			}
			// With throwException true and three events, the count ends at 2.
			numOfGoodNotifications++;
		}

		public int NumOfGoodNotifications
		{
			get { return numOfGoodNotifications; }
		}
	}
}
