/*
 * The final state of a transfer. Entry restarts autodetect, starts automatic shutdown, lifts sleep
 * suppression and commits statistics. When the UI connects, it publishes the stored transfer
 * result and checks the URS transaction limit. That check either starts an automatic update or
 * flags a manual prompt for when the summary closes. Closing the summary then fires Done, exiting
 * the process first in predefined-parameter mode. Exit saves reports, clears temporary data when
 * this is the last state in the session, and disarms one-shot hardware.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Utilities;
using Exodus.Connector;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.Reporting;
using Exodus.Core.Reporting.Records;
using Exodus.Core.Reporting.Reporters;
using Exodus.Types;

namespace Exodus.Core.States
{
	public class StateFinished : StateWithUi
	{
		public static readonly Trigger Done = new Trigger("StateFinished.Done");

		#region Data Members

		public struct TransferResultDescriptor
		{
			public bool   Succeeded;

			public string Message;

			public Exception Exception;
		}

		private struct ManualUrsUpdateIndormation
		{
			public bool PerformUpdate;
			public uint PendingTransactions;
		}

		public event Action<TransferResultDescriptor, TransferSetup> OnTransferCompleted;

		/// <summary>
		/// Null until SetTransferResults is called, and reset to null on exit. AfterUIConnected
		/// reads .Value whenever a completion handler is attached, so the result must be set before
		/// the UI connects.
		/// </summary>
		private TransferResultDescriptor? _transferResult;

		/// <summary>
		/// Filled by AfterUIConnected and read by TransferSummaryClosed to choose between the
		/// manual URS prompt and leaving the state.
		/// </summary>
		private ManualUrsUpdateIndormation _manualUrsUpdateIndormation;

		#endregion

		#region Constructors

		#region Desgined Constructors

		private readonly StateSelectTransferType stateSelectTransferType;

		/// <summary>
		/// lastInSession defaults to true, and only then does exit clear the temporary phone data
		/// location.
		/// </summary>
		public StateFinished(StateConstructionData stateConstructionData, StateSelectTransferType stateSelectTransferType, bool lastInSession = true)
			: base(stateConstructionData)
		{
			LastInSession = lastInSession;
			this.stateSelectTransferType = stateSelectTransferType;
		}

		#endregion

		#region Member fields

		#region Properties

		private bool LastInSession { get; set; }

		#endregion

		#endregion //Member fields

		#endregion	// Constructor(s)


		#region Events handlers

		public override void OnStateEntry()
		{
			AutoDetect.Restart();// Ensure, that autodetect non-stopping again
			base.OnStateEntry();
			AutomaticShutdownManager.Start();
			ScreenSaverSuppressor.ForceSleepSuppression = false;
			Exodus.Core.Helpers.Statistics.CommitTransaction();
		}

		public override void OnStateExit()
		{
			SaveTransactionReports();

			if (LastInSession)
			{
				mLog.Info("StateFinished.OnStateExit - Trying to delete files from TemporaryPhoneDataLocation");
				TemporaryPhoneDataLocation.Instance.ClearDataLocation();
			}

			_transferResult = null;
			AutomaticShutdownManager.Stop();
			// If this is one shot device, we need to disarm it.
			if (HardwareDescriptor.IsOneshot)
			{
				PnpManager.Instance.DisarmOneshot();
			}

			base.OnStateExit();
		}

		public override void AfterUIConnected()
		{
			base.AfterUIConnected();

			if (OnTransferCompleted != null)
			{
				OnTransferCompleted(_transferResult.Value, Context.TransferSetup);
			}

			
			// Reset first so a flag from an earlier visit cannot carry over. The limit check
			// writes the pending count straight into the struct field.
			_manualUrsUpdateIndormation = new ManualUrsUpdateIndormation { PerformUpdate = false };
			if (UrsUpdater.TransactionsLimitHit(out _manualUrsUpdateIndormation.PendingTransactions))
			{
				// When the updater is enabled, the update starts at once and no manual prompt is
				// flagged. Otherwise PerformUpdate makes TransferSummaryClosed ask the user.
				if (UrsUpdater.Enabled)
				{
					if (OnAutomaticallyUpdatingUrs != null)
						OnAutomaticallyUpdatingUrs();
					UrsUpdater.Instance.UpdateUrs(true);
					return;
				}

				_manualUrsUpdateIndormation.PerformUpdate = true;
			}
		}

		#endregion

		internal void TryUnmountingRemovableDrive()
		{
			// Only a removable data location leads to ejecting the source and target devices.
			if (!(Context.TransferSetup.PhoneDataLocation is RemovablePhoneDataLocation))
				return;

			try
			{
				PnpManager.Instance.EjectDevices(Side.Source);
				PnpManager.Instance.EjectDevices(Side.Target);
			}
			catch(IOException)
			{
				// User might denied the eject operation, which is fine.
			}
		}

		private void SaveTransactionReportToBackupDir()
		{
			var transferSetup = Context.TransferSetup;

			var transactionRecord = TransferManager.GetSingleTransactionRecord(transferSetup);
			var location = transferSetup.PhoneDataLocation.Path;
			// Parsing comes before the directory and file work, so a malformed record throws
			// before anything is written.
			var transactionElement = XElement.Parse(transactionRecord);

			if (!Directory.Exists(location))
			{
				Directory.CreateDirectory(location);
			}

			var fullPath = Path.Combine(location, "transaction.xml");
			transactionElement.Save(fullPath);
		}

		public void SetTransferResults(bool success, string summaryMessage, Exception exception)
		{
			_transferResult = new TransferResultDescriptor() { Succeeded = success, Message = summaryMessage, Exception = exception };
		}

		#region Reporting

		private void SaveTransactionReports()
		{
			if (Core.Configuration.PredefinedParams.Instance.AreUsed)
			{
				// In predefined mode we save the transaction.xml to backup dir.
				SaveTransactionReportToBackupDir();
			}
		}

		#endregion

		public void TransferSummaryClosed()
		{
			if (_manualUrsUpdateIndormation.PerformUpdate)
			{
				// Passes the pending transaction count and whether the limit cannot be extended.
				// The state then stays put until UserWantsToUpdateUrs or UserDismissedUrsDialog is
				// called.
				if (OnUrsTransactionsLimitHit != null)
					OnUrsTransactionsLimitHit(_manualUrsUpdateIndormation.PendingTransactions, !UrsUpdater.ExtendTransactionsLimit);
				return;
			}

			ExitOrGoHome();
		}

		private void ExitOrGoHome()
		{
			if (Core.Configuration.PredefinedParams.Instance.AreUsed)
			{
				// ExitApplication ends the process through Environment.Exit, so Fire(Done) below
				// is reached only outside predefined mode.
				ExitApplication();
			}

			Fire(Done);
		}

		/// <summary>
		/// Close application for predefined only
		/// </summary>
		private void ExitApplication()
		{
			// The exit code is Success unless the stored result says the transfer failed. A
			// missing result throws instead of exiting.
			var exitCode = TransactionSummary.TransactionResult.Success;
			if (!_transferResult.HasValue)
				throw new InvalidPredefinedParamException("StateFinished transfer result is null");

			if (!_transferResult.Value.Succeeded)
			{
				exitCode = TransactionSummary.TransactionResult.Fail;
			}

			GoHome();
			stateSelectTransferType.ExitApplication();
			Environment.Exit((int)exitCode);
		}

		#region UrsUpdater asks us to update

		public event UrsUpdater.UrsTransactionsLimitHitDelegate OnUrsTransactionsLimitHit;

		#endregion

		#region Automatic Urs Updating

		public event MethodInvoker OnAutomaticallyUpdatingUrs;

		#endregion

		public void UserWantsToUpdateUrs()
		{
			UrsUpdater.Instance.UpdateUrs(true);
		}

		public void UserDismissedUrsDialog()
		{
			ExitOrGoHome();
		}


		public void SetCanLeaveState(bool state)
		{
			CanLeave = state;
		}
	}
}
