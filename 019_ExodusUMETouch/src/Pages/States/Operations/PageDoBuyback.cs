/*
 * Runs the trade-in flow as a chain of modal dialogs, where each dialog's Closed handler starts
 * the next step instead of code running after ShowDialog. The order is: the optional opening
 * question, then State.InitBuyback, the product selection question, the condition questions, the
 * price offer and finally submission. Each path through the chain ends in one call to
 * State.FinishBuyback with a status: Skipped, Canceled, NotAvailable, Error or Success. Server
 * failures are logged and shown with a single generic connection message, and the status is
 * recorded only after that message is dismissed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using log4net;
using Exodus.Buyback;
using Exodus.Core.States;
using Exodus.Core.States.Operations;
using Exodus.UMETouch.Dialogs.Buyback;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Pages.States.Operations
{
	/// <summary>
	/// Do buyback
	/// </summary>
	public class PageDoBuyback : UIPageBase
	{
		/// <summary>
		/// The state
		/// </summary>
		readonly StateDoBuyback State;

		/// <summary>
		/// Disposed in Dispose when set; InitializeComponent never assigns it, so it stays null
		/// here.
		/// </summary>
		private System.ComponentModel.IContainer components;

		readonly ILog _log = LogManager.GetLogger(typeof(PageDoBuyback));
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">Main Window</param>
		/// <param name="state">The state for this page</param>
		public PageDoBuyback(MainWindow owner, StateDoBuyback state)
			: base(owner, state)
		{
			InitializeComponent();
			State = state;
		}

		public PageDoBuyback()
			: this(null, null)
		{
		}

		/// <summary>
		/// Connect the UI to the state.
		/// </summary>
		public override void ConnectToState()
		{
			base.ConnectToState();

			// When the feature is off, the page records Skipped and shows nothing.
			if (!State.BuybackEnabled)
			{
				State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.Skipped);
				return;
			}

			var context = State.Context;
			var isBuyGen = (context.TransferSetup.TransferType == Exodus.Types.TransferType.BUYGEN);
			var isDefaultApplication = (context.Settings.ApplicationType == default(Exodus.Types.ApplicationType));

			// The customer is asked only for a non-BUYGEN transfer when the application type is
			// the enum's default value; in every other case the flow starts without asking.
			if (!isBuyGen && isDefaultApplication)
			{
				var dialog = new YesNoDialog
				{
					Caption = "Buyback",
					Message = string.Format("Would you like to offer this customer a Buyback?")
				};
		
				dialog.Closed += (dialog2, result) =>
				{
					// Any result other than Yes, including closing the dialog, counts as the
					// customer declining.
					if (result == System.Windows.Forms.DialogResult.Yes)
						DoBuyback();
					else
						State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.UserCancelled);
				};
		
				dialog.ShowDialog(_owner.DialogContainer);
			}
			else
				DoBuyback();
		}

		private void DoBuyback()
		{
			try
			{
				// InitBuyback must run before the question calls. If it or either question call
				// throws, the flow ends with Error.
				State.InitBuyback();


				var productSelectionQuestion = State.GetProductSelectionQuestion();
				// A null product question means there are no bids for this model, so the page
				// records NotAvailable once the notice closes.
				if (productSelectionQuestion == null)
				{
					var noBidsMessage = "Currently, we have no relevant bids for this phone model";
					DisplayBuybackNotification(noBidsMessage, () => State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.NotAvailable));
				}
				else
				{
					// Copied into a new list because DisplayBuybackQuestions reorders it in place.
					var questions = new List<BuybackQuestion>(State.GetQuestions());
					DisplayProductSelectionQuestion(productSelectionQuestion, questions);
				}
			}
			catch (Exception e)
			{
				DisplayBuybackNotification(e, () => State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.Error));
			}
		}

		/// <summary>
		/// Works by recursion through Closed handlers: after each answer, the front question moves
		/// to the back. The loop stops when the front question already has an answer. Example: with
		/// [A,B,C], it shows A, giving [B,C,A], then B, giving [C,A,B], then C, giving [A,B,C]. Now
		/// A is answered, so the offer follows. The list must be non-empty, because First() throws
		/// on an empty list.
		/// </summary>
		private void DisplayBuybackQuestions(List<BuybackQuestion> questions)
		{
			if (questions.First().Answer != null)
			{
				DisplayBuybackOffer();
			}
			else
			{
				var questionDialog = new BuybackQuestionDialog
				{
					Question = questions.First()
				};

				questionDialog.Closed += (sender, e) =>
				{
					if (questionDialog.DialogResult == System.Windows.Forms.DialogResult.Cancel)
						State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.UserCancelled);
					else
					{
						// The removal and re-add happen together under the collection's SyncRoot,
						// so other code locking it never sees the question missing.
						lock(((System.Collections.ICollection)questions).SyncRoot)
						{
							var first = questions.First();
							questions.RemoveAt(0);
							questions.Add(first);
						}
						DisplayBuybackQuestions(questions);
					}
				};

				questionDialog.ShowDialog(_owner.DialogContainer);
			}
		}

		private void DisplayProductSelectionQuestion(BuybackQuestion question, List<BuybackQuestion> questions)
		{
			var questionDialog = new BuybackQuestionDialog
			{
				Question = question
			};

			questionDialog.Closed += (sender, e) =>
			{
				// Cancel on the product question stops the flow before any condition question is
				// shown.
				if (questionDialog.DialogResult == System.Windows.Forms.DialogResult.Cancel)
					State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.UserCancelled);
				else
					DisplayBuybackQuestions(questions);
			};

			questionDialog.ShowDialog(_owner.DialogContainer);
		}

		private void DisplayBuybackOffer()
		{
			try
			{
				var offer = State.GetOffer();

				// A price of zero or below is treated as no offer and records NotAvailable.
				if (offer.Price > 0)
				{
					var dialog = new YesNoDialog
					{
						Caption = "Buyback Proposal",
						Message = string.Format("Do you agree to sell your device for ${0}?", offer.Price)
					};
			
					dialog.Closed += (dialog2, result) =>
					{
						if (result == System.Windows.Forms.DialogResult.Yes)
							SubmitBuybackOffer();
						else
							State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.UserCancelled);
					};
			
					dialog.ShowDialog(_owner.DialogContainer);
				}
				else
				{
					var dialog = new MessageBoxDialog
					{
						Caption = "Buyback offer",
						Message = string.Format("We are not interested in buying your cell phone device.")
					};

					dialog.Closed += (dialog2, result) =>
					{
						State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.NotAvailable);
					};

					dialog.ShowDialog(_owner.DialogContainer);
				}
			} catch (Exception e)
			{
				DisplayBuybackNotification(e, () => State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.Error));
			}
		}

		private void SubmitBuybackOffer()
		{
			try
			{
				// The receipt takes the tracking number from the first recycling entry. If that
				// list is empty, indexing throws and the catch records Error.
				var submittion = State.SubmitOffer();

				var dialog = new MessageBoxDialog
				{
					Caption = "Buyback Submit",
					Message = string.Format("\n     Price:                        ${0}\n\n     Tracking Number:   {1}",
											submittion.Offer.Price, submittion.Recyclings[0].Tracking)
				};
				
				dialog.Closed += (dialog2, result) =>
				{
					// Success is recorded only after the customer closes the receipt.
					State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.Successful);
				};
				
				dialog.ShowDialog(_owner.DialogContainer);
			}
			catch (Exception e)
			{
				DisplayBuybackNotification(e, () => State.FinishBuyback(Exodus.Core.Reporting.Records.TransactionStatus.Error));
			}
		}

		private void DisplayBuybackNotification(string message, Action callback)
		{
			DisplayBuybackNotification("Buyback", message, callback);
		}

		private void DisplayBuybackNotification(Exception exception, Action callback)
		{
			// The full exception goes to the log, while the customer sees the same connection
			// message whatever the cause.
			_log.ErrorFormat("Buyback Error:\r\n{0}", exception);
			DisplayBuybackNotification("Server connection error",
				"Could not connect to Buyback server.\r\nPlease make sure your device is connected to the internet and try again.",
				callback);
		}

		private void DisplayBuybackNotification(string caption, string notificationMessage, Action callback)
		{
			var dialog = new MessageBoxDialog
			{
				Caption = caption,
				Message = notificationMessage
			};

			dialog.Closed += (dialog2, result) =>
			{
				// With a null callback, closing the dialog only dismisses it and records no
				// status.
				if (callback != null)
					callback();
			};

			dialog.ShowDialog(_owner.DialogContainer);
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // PageDoBuyback
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "PageDoBuyback";
            this.ResumeLayout(false);

		}
        #endregion
    }
}
