/*
 * Runs ping and update transfers through TransferManager on thread-pool threads, and decides from
 * persisted settings, the pending-transaction count and the last successful exchange date whether
 * a time or transaction limit has been reached. PingUrs and UpdateUrs raise OnProcessing on the
 * caller's thread, set InProgress and then queue the transfer. The worker reports its outcome to
 * OnFinished subscribers, and FinishProcessing then clears InProgress and records the attempt
 * time. A single instance is created lazily, and only while the statistics feature is enabled.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Zalvetor.Exodus.Utilities;
using Exodus.Connector;
using Exodus.Core.Properties;
using log4net;

namespace Exodus.Core
{
	public class UrsUpdater
	{
		// This is the minimum processing delay that should happen for the process to be recognized as processing
		private const long MinimumProcessingTime = 450L;
		public static bool? _FEATURE_STATISTICS_ENABLED;
		/// <summary>
		/// The logger is keyed by the declaring type, which is found by reflection when the static
		/// fields are initialized.
		/// </summary>
		protected static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		protected static UrsUpdater _instance;

		private UrsFinishedDelegate _onFinished;
		private MethodInvoker _onProcessing;

		private UrsUpdater()
		{
		}

		public static UrsUpdater Instance
		{
			// The instance is created on first read only while the statistics feature is enabled;
			// if the feature is disabled and nothing was assigned, this returns null.
			get
			{
				if (_instance == null && Enabled)
					Instance = new UrsUpdater();
				return _instance;
			}
			// Assignment works once: a second set throws ApplicationException, and so does a set
			// after a lazy read has already created the instance.
			internal set
			{
				if (_instance != null)
					throw new ApplicationException("Instance set already.");
				_instance = value;
			}
		}

		/// <summary>
		/// Shorthand for the persisted default settings; each limit setter below saves immediately
		/// after changing its value.
		/// </summary>
		private static Settings Settings
		{
			get { return Settings.Default; }
		}

		public static bool Enabled
		{
			get { return Settings.Features.Statistics.IsEnabled(); }
		}

		public static bool ExtendTimeLimit
		{
			get { return Settings.UrsTimeDontBugMe; }
			set
			{
				Settings.UrsTimeDontBugMe = value;
				Settings.Save();
			}
		}

		public static uint TimeLimit
		{
			get { return Settings.UrsTimeLimit; }
			set
			{
				Settings.UrsTimeLimit = value;
				Settings.Save();
			}
		}

		public static bool ExtendTransactionsLimit
		{
			get { return Settings.UrsTransactionsDontBugMe; }
			set
			{
				Settings.UrsTransactionsDontBugMe = value;
				Settings.Save();
			}
		}

		public static uint TransactionsLimit
		{
			get { return Settings.UrsTransactionsLimit; }
			set
			{
				Trace.Fail("This functionality currently disabled!!!");
			}
		}

		public bool InProgress { get; private set; }

		internal static bool TransactionsLimitHit(out uint pendingTransactions)
		{
			pendingTransactions = 0;
			if (!Enabled)
				return false;
			uint limit = Settings.UrsTransactionsLimit;
			// The don't-bug-me flag doubles the allowance: with a limit of 100 and the flag set,
			// 150 pending returns false, while 250 returns true and clears the flag, so the next
			// check uses 100 again.
			if (Settings.UrsTransactionsDontBugMe)
				limit *= 2;
			// A zero limit turns the check off before any transaction count is read.
			if (limit == 0)
				return false;

			int pendingTransactionsForUrs = DataSource.GetPendingTransactionsForUrs();
			// The data source reports a negative count when it cannot count, and that case becomes
			// an exception rather than "limit not hit".
			if (pendingTransactionsForUrs < 0)
				throw new InvalidOperationException("Unable to determine the number of pending transactions.");

			pendingTransactions = (uint) pendingTransactionsForUrs;
			if (pendingTransactions < limit)
				return false;

			if (Settings.UrsTransactionsDontBugMe)
			{
				Settings.UrsTransactionsDontBugMe = false;
				Settings.Save();
			}
			return true;
		}

		internal static bool TimeLimitHit(out uint pendingTransactions, out uint daysPast, out bool showDontBugMeOption)
		{
			// The option starts visible only if the flag is not yet set; it is hidden below once
			// the limit is exceeded, and forced visible when no success was ever recorded.
			showDontBugMeOption = !Settings.UrsTimeDontBugMe;
			daysPast = 0;
			pendingTransactions = 0;

			if (Settings.UrsTimeLimit == 0 || !Enabled)
				return false;

			// With no recorded success, the limit counts as hit at once, and the code falls
			// through to the pending count.
			if (GenesisEeprom.LastUrsSuccess != null)
			{
				// Days truncates partial days, so 7 days and 23 hours counts as 7.
				daysPast = (uint) (DateTime.Now - GenesisEeprom.LastUrsSuccess.Value).Days;
				if (daysPast > Settings.UrsTimeLimit)
					showDontBugMeOption = false;
				// The flag grants one extra day: with a limit of 7 and a success 7 days ago, the
				// flag makes daysPast 6 and the method returns false; without the flag, 7 is not
				// below 7, so the limit is hit.
				if (Settings.UrsTimeDontBugMe && daysPast > 0)
					--daysPast;
				if (daysPast < Settings.UrsTimeLimit)
					return false;
			}
			else
				showDontBugMeOption = true;

			int pendingTransactionsForUrs = DataSource.GetPendingTransactionsForUrs();
			if (pendingTransactionsForUrs < 0)
				throw new InvalidOperationException("Unable to determine the number of pending transactions.");

			pendingTransactions = (uint) pendingTransactionsForUrs;
			return true;
		}

		public void PingUrs(bool userInvolved)
		{
			// OnProcessing runs synchronously on the caller's thread, and InProgress is set before
			// the work is queued, so the caller sees it as true as soon as this returns.
			if (_onProcessing != null)
				_onProcessing();

			InProgress = true;
			ThreadPool.QueueUserWorkItem(delegate
			{
				Stopwatch startedStopwatch = null;
				try
				{
					// The stopwatch exists only for user-triggered calls, so only those calls are
					// padded to the minimum processing time.
					if (userInvolved)
					{
						startedStopwatch = new Stopwatch();
						startedStopwatch.Start();
					}
					TransferManager.InvokePingUrs();
					if (userInvolved)
						SleepIfNeeded(startedStopwatch);
					// Subscribers run on the pool thread while InProgress is still true;
					// FinishProcessing clears it afterwards.
					if (_onFinished != null)
						_onFinished(true, true, null);
				}
				catch (TransferManager.UrsException ex)
				{
					// Transfer failures are padded like successes; other exceptions are logged and
					// reported without padding.
					if (userInvolved)
						SleepIfNeeded(startedStopwatch);
					NotifyFailure(true, ex.Message);
				}
				catch (Exception e)
				{
					_log.Error("Error on PingUrs thread", e);
					NotifyFailure(true, e.Message);
				}
				finally
				{
					// This runs on every path, so InProgress is cleared and the attempt time is
					// recorded even after an unexpected exception.
					FinishProcessing();
				}
			});
		}

		public void UpdateUrs(bool userInvolved)
		{
			if (_onProcessing != null)
				_onProcessing.Invoke();

			InProgress = true;
			System.Threading.ThreadPool.QueueUserWorkItem(delegate
			{
				Stopwatch startedStopwatch = null;
				try
				{
					if (userInvolved)
					{
						startedStopwatch = new Stopwatch();
						startedStopwatch.Start();
					}
					// An update pings, sends the report, then checks that nothing is left pending;
					// any nonzero count, negative included, becomes a UrsException and is reported
					// as a failure with pingOnly false.
					TransferManager.InvokePingUrs();
					TransferManager.InvokeSendReport(null);
					if (DataSource.GetPendingTransactionsForUrs() == 0)
					{
						if (userInvolved)
							SleepIfNeeded(startedStopwatch);
						if (_onFinished != null)
							_onFinished(false, true, null);
					}
					else
						throw new TransferManager.UrsException("Transactions remain on disk.");
				}
				catch (TransferManager.UrsException ex)
				{
					if (userInvolved)
						SleepIfNeeded(startedStopwatch);
					NotifyFailure(false, ex.Message);
				}
				catch (Exception ex)
				{
					_log.Error("Error on UpdateUrs", ex);
					NotifyFailure(false, ex.Message);
				}
				finally
				{
					FinishProcessing();
				}
			});
		}

		/// <summary>
		/// Reports a failed ping or update; a subscriber that throws is ignored, so the failure
		/// cannot escape the worker thread.
		/// </summary>
		private void NotifyFailure(bool pingOnly, string message)
		{
			try
			{
				if (_onFinished != null)
					_onFinished(pingOnly, false, message);
			}
			catch
			{
			}
		}

		private static void SleepIfNeeded(Stopwatch startedStopwatch)
		{
			// A stopwatch already stopped by an earlier call returns here, so a second call does
			// not sleep again.
			if (!startedStopwatch.IsRunning)
				return;

			startedStopwatch.Stop();
			// Example: with 120 ms elapsed this sleeps 330 ms; with 450 ms or more it does not
			// sleep.
			if (startedStopwatch.ElapsedMilliseconds < MinimumProcessingTime)
				Thread.Sleep((int) (MinimumProcessingTime - startedStopwatch.ElapsedMilliseconds));
		}

		private void FinishProcessing()
		{
			InProgress = false;
			// The attempt time is recorded whatever the outcome.
			GenesisEeprom.LastUrsAttempt = DateTime.Now;
		}

		public event UrsFinishedDelegate OnFinished
		{
			add
			{
				UrsFinishedDelegate expected;
				UrsFinishedDelegate current = this._onFinished;
				// Lock-free subscription: the new handler is combined with the current list, and
				// the result is swapped in only if no other thread changed the field meanwhile;
				// otherwise the loop retries with the newer value.
				do
				{
					expected = current;
					UrsFinishedDelegate combined = (UrsFinishedDelegate) Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<UrsFinishedDelegate>(ref this._onFinished, combined, expected);
				} while (current != expected);
			}
			remove
			{
				UrsFinishedDelegate expected;
				UrsFinishedDelegate current = this._onFinished;
				do
				{
					// Removal uses the same compare-and-swap retry, so a concurrent add or remove
					// is not lost.
					expected = current;
					UrsFinishedDelegate remaining = (UrsFinishedDelegate) Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<UrsFinishedDelegate>(ref this._onFinished, remaining, expected);
				} while (current != expected);
			}
		}

		public event MethodInvoker OnProcessing
		{
			add
			{
				MethodInvoker expected;
				MethodInvoker current = this._onProcessing;
				// This uses the same compare-and-swap retry as OnFinished.
				do
				{
					expected = current;
					MethodInvoker combined = (MethodInvoker) Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<MethodInvoker>(ref this._onProcessing, combined, expected);
				} while (current != expected);
			}
			remove
			{
				MethodInvoker expected;
				MethodInvoker current = this._onProcessing;
				do
				{
					expected = current;
					MethodInvoker remaining = (MethodInvoker) Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<MethodInvoker>(ref this._onProcessing, remaining, expected);
				} while (current != expected);
			}
		}

		// Nested Types
		public delegate void UrsFinishedDelegate(bool pingOnly, bool success, string errorReason);

		/// <summary>
		/// The parameters match the out values of TimeLimitHit.
		/// </summary>
		public delegate void UrsTimeLimitHitDelegate(uint pendingTransactions, uint daysPassed,
			bool showDontBugMeOption);

		public delegate void UrsTransactionsLimitHitDelegate(uint pendingTransactions, bool allowDontBugMe);
	}
}
