namespace Exodus.Core.States
{
	using Exodus.Types;
	using Exodus.Core.Helpers;
	using Exodus.Core.Properties;
	using Exodus.Core.Reporting.Records;
	using Exodus.Core.Reporting.Records.Wipe;
	using Exodus.Core.Reporting.Reporters;

	/// <summary>
	/// This state handles the views showing wipe decisions to the user
	/// </summary>
	public class StateWipeDecisions : StateWithUi
	{
		#region Fields

		private readonly TransferType m_prevtransferType;

		#endregion

		#region Properties

			/// <summary>
			/// The value of the transfer type prior to the wipe process
			/// Also used to determine if this is wipe-After-transfer state when !=TransferType.Undefined 
			/// </summary>
			public TransferType TransfertypeBeforeWipe { get { return m_prevtransferType; } }

		#endregion

		#region Ctor

			public StateWipeDecisions(StateConstructionData stateConstructionData, TransferType transferTypeBeforeWipe)
				: base(stateConstructionData)
			{
				m_prevtransferType = transferTypeBeforeWipe;
			}

		#endregion

		#region State Overrides

		public override void OnStateEntry()
		{
			base.OnStateEntry();

			if (Backfired) //User pressed back
			{
				GoHome();
			}

		}

		#endregion

		#region Public Methods
		public bool Backfired { get { return Context.BackPressed; }}

			public bool IsWipeSupported()
			{
				return Settings.Features.Wipe.IsEnabled() && PhoneModelHelper.WipeSupported(Context.TransferSetup.Source.Model);
			}

			/// <summary>
			/// Gets a value indicating if a simcard is used as source.
			/// </summary>
			/// <returns><see langword="true"/> if it is simcard; otherwise, <see langword="false"/>.</returns>
			public bool IsSimCardSelected()
			{
				return Context.TransferSetup.Source.Model.Family.IsSimReaderFamily();
			}

			/// <summary>
			/// The function will fire a report about the aborted transaction   
			/// and go back to the Home page
			/// </summary>
			public void CancelTransactionAndGoHome(Reporting.Records.TransactionStatus reason)
			{
				var record = new WipeAbortedRecord(Context.TransferSetup.Source.Family,
				                              Context.TransferSetup.Source.Model,
				                              reason,
				                              Context.TransferSetup.StoreAgentId);

				var reporter = new AccFileReporter();
				reporter.Report(record.ToXElement());

				GoHome();
			}

		/// <summary>
		/// Handles the restoration of transaction by transfering the event to the next state (link usb)
		/// </summary>
		public void ContinueWipeTransaction()
		{
			Fire(UserAgreed);
		}
		#endregion

		#region Events

		/// <summary>
		/// Indicating the user clicked on the Ok button
		/// </summary>
		public static readonly Trigger UserAgreed = new Trigger("StateWipeDecisions.UserAgreed");

		#endregion
	}
}
