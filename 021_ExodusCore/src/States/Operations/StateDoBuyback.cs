/*
 * Runs a phone buyback from the UI. InitBuyback records the source device's family and model keys
 * and creates a client. GetProductSelectionQuestion, GetQuestions, GetOffer and SubmitOffer must
 * then be called in that order, because each stores a result that a later call reads.
 * FinishBuyback reports a statistics record and fires PhoneSold or BuybackCancelled. Buyback data
 * is cleared on both entry and exit.
 */
using System;
using System.Globalization;
using Exodus.Buyback;
using Exodus.Core.Reporting;
using Exodus.Core.Reporting.Records.BuyBack;
using Exodus.Core.Reporting.Records;
using Exodus.Core.Reporting.Reporters;
using Exodus.Types;

namespace Exodus.Core.States.Operations
{
	public class StateDoBuyback : StateWithUi
	{
		public StateDoBuyback(StateBase.StateConstructionData stateConstructionData, Func<IBuybackClient> getBuybackClient)
			: base(stateConstructionData)
		{
            _getBuybackClient = getBuybackClient;
		}

		#region Member Variables

		#region Events and triggers

		public static readonly Trigger BuybackCancelled = new Trigger("StateDoBuyback.BuybackCancelled");
		public static readonly Trigger PhoneSold = new Trigger("StateDoBuyback.PhoneSold");


		#endregion


		#endregion

		#region Event Handlers

		public override void OnStateEntry()
		{
			base.OnStateEntry();
			ClearBuybackData();
		}

		public override void OnStateExit()
		{
			ClearBuybackData();
			base.OnStateExit();
		}

		#endregion

		#region Buyback related stuff

		/// <summary>
		/// True only when the settings list Buyback among the supported transfer types.
		/// </summary>
		public bool BuybackEnabled
		{
			get
			{
				return Context.Settings.SupportedTransferTypes.Contains(TransferType.Buyback);
			}
		}

		#region Public Buyback Api

		public IBuybackClient Broker
		{
			get
			{
				return _buybackBroker;
			}
		}


		/// <summary>
		/// Must run before any other buyback call, because Broker stays null until this assigns it.
		/// </summary>
		public void InitBuyback()
		{
			var sideSetup = Context.TransferSetup.Source;
			_deviceFamilyID = sideSetup.Family.FamilyID;
			_deviceAutoPk = sideSetup.Model.AutoPk;

			_buybackBroker = _getBuybackClient();
		}

		public BuybackQuestion GetProductSelectionQuestion()
		{
			_productSelecionQuestion = Broker.GetProductDescriptorQuestion(_deviceAutoPk, _deviceFamilyID);
			return _productSelecionQuestion;
		}

		public BuybackQuestion[] GetQuestions()
		{
			_questions = Broker.GetQuestions(BuybackClient.CellPhoneCategory);
			return _questions;
		}

		public BuybackOffer GetOffer()
		{
			// Takes the product the user picked from the question stored by
			// GetProductSelectionQuestion and pairs it with the questions stored by GetQuestions.
			_brokerPhoneDecriptor = BuybackProductDescriptor.GetSelectedProductDescriptor(_productSelecionQuestion);
			_offer = Broker.GetOffer(_brokerPhoneDecriptor, _questions);
			return _offer;
		}

		public BuybackSubmissionResult SubmitOffer()
		{
			_submitionResult = Broker.SubmitOffer(_offer);
			return _submitionResult;
		}

		#endregion

		#region Transaction and Statistics Records manipulation

		private void ReportStatistics(BuyBackRecord buybackRecord)
		{
			var reporter = new AccFileReporter();
			reporter.Report(buybackRecord.ToXElement());
		}



		private BuyBackRecord CreateBuybackRecord(TransactionStatus reason)
		{
			// Only a successful sale carries the offer and order id, which requires SubmitOffer to
			// have run. Other outcomes record just the device, status and store agent.
			if (reason == TransactionStatus.Successful)
			{
				return new BuyBackSuccededRecord(
					Context.TransferSetup.Source.Family,
					Context.TransferSetup.Source.Model,
					_offer,
					_submitionResult.OrderId.ToString(CultureInfo.InvariantCulture),
					reason,
					Context.TransferSetup.StoreAgentId);
			}

			return new BuyBackRecord(
				Context.TransferSetup.Source.Family,
				Context.TransferSetup.Source.Model,
                reason,
				Context.TransferSetup.StoreAgentId);

		}

		public void FinishBuyback(TransactionStatus reason)
		{
			BuyBackRecord record = CreateBuybackRecord(reason);
			ReportStatistics(record);
			// The record is reported before the trigger fires, so it is written whichever state
			// follows.
			Fire(reason == TransactionStatus.Successful ? PhoneSold : BuybackCancelled);
		}

		#endregion

		#region Clean up

		private void ClearBuybackData()
		{
			// Resets the client, the device keys (to -1) and the stored questions, so a new
			// buyback has to start again from InitBuyback.
			_buybackBroker = null;
			_deviceAutoPk = -1;
			_deviceFamilyID = -1;
			_productSelecionQuestion = null;
			_questions = null;
		}

		#endregion

		private IBuybackClient _buybackBroker;
		private int _deviceAutoPk;
		private int _deviceFamilyID;

		private BuybackQuestion _productSelecionQuestion;

		private BuybackQuestion[] _questions;
		private BuybackOffer _offer;
		private BuybackProductDescriptor _brokerPhoneDecriptor;

		private BuybackSubmissionResult _submitionResult;
		private readonly Func<IBuybackClient> _getBuybackClient;
		#endregion
	}
}
