/*
 * Extends the finished state for kiosk use. On entry it counts how many devices should be
 * connected and subscribes to the source and target disconnect events. Once every counted device
 * has been unplugged, it goes back home. Exit unsubscribes both handlers.
 */
using System.Reflection;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Types;
using log4net;

namespace Exodus.Core.States
{

	public class  KioskStateFinished: StateFinished
	{
		protected static readonly ILog _log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		int _connectedDevices;

		#region Constructor(s)
		public KioskStateFinished(StateConstructionData stateConstructionData, StateSelectTransferType stateSelectTransferType)
			: base(stateConstructionData, stateSelectTransferType)
		{

		}
        #endregion	// Constructor(s)

		#region Events handlers

		public override void OnStateEntry()
		{
			_connectedDevices = 0;
			var transferSetup = Context.TransferSetup;

			// A data transfer in its capture stage counts two devices, source and target. Any
			// other setup counts one, so a single disconnect sends the state home.
			if (transferSetup.TransferType == TransferType.DataTransfer && transferSetup.TransferStage == TransferStage.Capture)
			{
				_connectedDevices = 2;
			}
			else
			{
				_connectedDevices = 1;
			}

			AutoDetect.SourceDisconnected += DeviceDisconnected;
			AutoDetect.TargetDisconnected += DeviceDisconnected;

			base.OnStateEntry();
		}

		private void DeviceDisconnected()
		{
            if (  (--_connectedDevices) == 0 )
			{
				GoHome();
			}
		}

		public override void OnStateExit()
		{
			AutoDetect.SourceDisconnected -= DeviceDisconnected;
			AutoDetect.TargetDisconnected -= DeviceDisconnected;
		}

		#endregion
	}
}
