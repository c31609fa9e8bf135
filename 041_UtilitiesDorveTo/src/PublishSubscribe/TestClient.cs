/*
 * Test handler whose callbacks update static counters on TestPublisherSubscriber and check that
 * integer events arrive in order.
 */
#region using

using System;

#endregion

namespace Utilities.DorveTo.PublishSubscribe
{
	[Serializable]
	class TestClient
	{
		private readonly int clientIntVal;
		private int lastMsgArrive = -1;
		private bool status = true;

		public TestClient(int intVal)
		{
			this.clientIntVal = intVal;
		}

		public void ClientHandler(int eventArguments)
		{
			TestPublisherSubscriber.IncreaseIntVal(clientIntVal);
		}

		public void EventDone(int num)
		{
			TestPublisherSubscriber.IncreaseNumOfNotifications();
		}

		/// <summary>
		/// Expects 0, 1, 2 and so on; after 0 and 1, receiving 3 sets status to false, and it never
		/// turns true again.
		/// </summary>
		public void ClientHandlerForMsgOrder(int eventArgInt)
		{
			if (lastMsgArrive + 1 == eventArgInt)
			{
				lastMsgArrive = eventArgInt;
				return;
			}

			status = false;
		}

		public bool Status
		{
			get { return status; }
		}
	}
}
