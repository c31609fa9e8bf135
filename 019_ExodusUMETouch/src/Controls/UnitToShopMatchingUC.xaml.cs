/*
 * Lets staff assign the unit to a shop through a chain of lightbox dialogs, all driven by events
 * from one UnitToShopMatchingHelper. A typed shop code is sent to the server behind a wait dialog,
 * and the found record is shown for confirmation. Confirming sends an update, whose reply is saved
 * locally and shown in shopDataControl1. Errors, exceptions and refusals either loop back to the
 * code prompt or raise UnitToShopMatchingProcessCancelled, while a completed save raises
 * UnitToShopMatchingUpdated. The host learns the outcome only through these two events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Environment = System.Environment;

namespace Exodus.UMETouch.Controls
{
    public partial class UnitToShopMatchingUC
    {
        /// <summary>
        /// Raised after the server's updated record has been saved locally and the shown data
        /// refreshed.
        /// </summary>
        public event Action UnitToShopMatchingUpdated;
        /// <summary>
        /// Raised when staff cancel the code prompt, decline a retry after a server error, or close
        /// the unexpected-error dialog.
        /// </summary>
        public event Action UnitToShopMatchingProcessCancelled;

        /// <summary>
        /// Owns the server round trips, and every result comes back through the four events wired
        /// in the constructor.
        /// </summary>
        private readonly UnitToShopMatchingHelper _unitToShopMatcher;
        /// <summary>
        /// The wait dialog shown most recently; each server reply handler closes it before opening
        /// its own dialog.
        /// </summary>
        private WaitUiDialog _dialogWait;

        public UnitToShopMatchingUC()
        {
            InitializeComponent();

            // Shows the locally saved assignment when the control loads, before any server lookup.
            Loaded += UnitToShopMatchingCtrl_Load;

            _unitToShopMatcher = new UnitToShopMatchingHelper();
            _unitToShopMatcher.ServerShopDataReceived += ServerShopDataReceived;
            _unitToShopMatcher.ServerShopDataUpdated += ServerShopDataUpdated;
            _unitToShopMatcher.ServerResponseError += MatchingHelperOnServerResponseError;
            _unitToShopMatcher.ExceptionOccured += MatchingHelperOnException;
        }

        private void UnitToShopMatchingCtrl_Load(object sender, EventArgs e)
        {
            // Any failure while reading the local data is swallowed, which leaves the labels as
            // they were, so loading the control never throws from here.
            try
            {
                UpdateShopInfo();
            }
            catch (Exception)
            {
            }
        }

        private void UpdateShopInfo()
        {
            // ShopData is assigned before the labels are refreshed, because the labels are built
            // from it.
            shopDataControl1.ShopData = UnitToShopMatchingHelper.LocalShopData;
            shopDataControl1.UpdateLabelsTexts();
        }

        private void ExodusButtonAssignToShopClick(object sender, EventArgs e)
        {
            ShowEnterShopCodeDialog();
        }

        private void MatchingHelperOnException(Exception ex, string errorMessage)
        {
            HideWaitDialog();

            // The helper's own error message is not shown; staff see only the generic text.
            var caption = Strings.UnitToShopMatchingCtrl_UnexpectedErrorOccuredCaption;
            var msg = Strings.UnitToShopMatchingCtrl_UnexpectedErrorOccuredMessage;
            ShowExceptionDialog(caption, msg);
        }

        private void MatchingHelperOnServerResponseError(string errorMsg)
        {
            HideWaitDialog();
            ShowAssignToShopFailedDialog(errorMsg);
        }

        private void ShowExceptionDialog()
        {
            var caption = Strings.UnitToShopMatchingCtrl_UnexpectedErrorOccuredCaption;
            var msg = Strings.UnitToShopMatchingCtrl_UnexpectedErrorOccuredMessage;
            ShowExceptionDialog(caption, msg);
        }

        private void ShowExceptionDialog(string caption, string message)
        {
            var dlg = new MessageBoxDialog
            {
                Caption = caption,
                Message = message,
            };
            dlg.ShowDialog(App.MainWindow.DialogContainer);
            dlg.Closed += (d, r) => { if (UnitToShopMatchingProcessCancelled != null) UnitToShopMatchingProcessCancelled(); };
        }

        private void ServerShopDataReceived(UnitToShopMatchingHelper.UnitShopData serverShopData)
        {
            HideWaitDialog();

            ShowVerifyServerShopDataDialog(serverShopData);
        }

        public void ShowEnterShopCodeDialog()
        {
            // The code's length limits, mask and extra allowed characters come from GenesisIni's
            // local shop settings and constrain what staff can type.
            var dialog = new UserTextDialog
            {
                Caption = Strings.EnterShopCodeDialog_Title,
                Message = Strings.EnterShopCodeDialog_Message,
                MaxLength = GenesisIni.LocalShopData.ShopIDLenMax,
                MinLength = GenesisIni.LocalShopData.ShopIDLenMin,
                Mask = GenesisIni.LocalShopData.ShopIDMask,
                AdditionalChars = GenesisIni.LocalShopData.ShopIDCharset
            };
            dialog.Closed += DialogEnterShopCodeClosed;
            dialog.ShowContained(App.MainWindow.DialogContainer);
            dialog.BringToFront();
        }

        private void DialogEnterShopCodeClosed(System.Windows.Forms.Control dialog, string input, DialogResult result)
        {
            // Any result but OK ends the process. The dialog is disposed in both branches because
            // this handler is its last use.
            if (result != DialogResult.OK)
            {
                OnUnitToShopMatchingProcessCancelled();
                dialog.Dispose();
                return;
            }

            string shopId = input;

            // An empty code is still sent to the server. Only the wait text changes: it asks for
            // the unit's record instead of a shop's.
            if (string.IsNullOrEmpty(shopId))
            {
                ShowWaitDialog(Strings.UnitToShopMatchingDialog_PromptGetServerDataForUnit);
            }
            else
            {
                ShowWaitDialog(Strings.UnitToShopMatchingDialog_PromptGetServerDataForShop);
            }
            // The reply comes back through one of the helper events wired in the constructor, and
            // each of those handlers closes this wait dialog.
            _unitToShopMatcher.GetServerRecordForShopId(shopId);

            dialog.Dispose();
        }

        private void OnUnitToShopMatchingProcessCancelled()
        {
            if (UnitToShopMatchingProcessCancelled != null)
            {
                UnitToShopMatchingProcessCancelled();
            }
        }

        private void ShowWaitDialog(string waitMsg)
        {
            _dialogWait = new WaitUiDialog(waitMsg);
            _dialogWait.ShowDialog(App.MainWindow.DialogContainer); 
        }

        private void ShowAssignToShopFailedDialog(string errorMsg)
        {
            // The server's error text comes first, then a line break, then the question about
            // re-assigning.
            var dlg = new YesNoDialog
                          {
                              Caption = Strings.AssignToShopFailedDialog_Title,
                              Message = string.Format("{0}{1}{2}", 
                              errorMsg, 
                              Environment.NewLine,
                              Strings.AssignToShopFailedDialog_ReasignMessage)
                              };
            dlg.Closed += DialogAssignToShopFailedClosed;
            dlg.ShowDialog(App.MainWindow.DialogContainer);
        }

        private void DialogAssignToShopFailedClosed(LightboxDialog dialog, DialogResult result)
        {
            // Yes restarts from the code prompt, and any other answer cancels the whole process.
            if (result == DialogResult.Yes)
            {
                ShowEnterShopCodeDialog();
            }
            else
            {
                OnUnitToShopMatchingProcessCancelled();
            }
            dialog.Dispose();
        }

        private void ShowVerifyServerShopDataDialog(UnitToShopMatchingHelper.UnitShopData serverShopData)
        {
            var dlg = new VerifyShopDataDialog(serverShopData)
            {
                Caption = Strings.VerifyShopDataMessage_Title,
                Message = Strings.VerifyShopDataMessage_ShopFound
            };
            dlg.Closed += DialogVerifyServerShopDataClosed;
            dlg.ShowDialog(App.MainWindow.DialogContainer);
        }

        private void DialogVerifyServerShopDataClosed(LightboxDialog dialog, DialogResult result)
        {
            if (result == DialogResult.Yes)
            {
                // Only the confirmed record's database id is sent back. The server's updated
                // record then arrives through ServerShopDataUpdated.
                _unitToShopMatcher.UpdateServerRecordForShop(((VerifyShopDataDialog)dialog).SeverRecordShopDbId);
                ShowWaitDialog(Strings.UnitToShopMatchingDialog_PromptUpdateServerDataForShop);
            }
            else
            {
                // Declining the found shop loops back to the code prompt rather than cancelling.
                ShowEnterShopCodeDialog();
            }
            dialog.Dispose();
        }

        private void HideWaitDialog()
        {
            // Null-checked because no wait dialog exists before the first lookup.
            if (_dialogWait != null)
            {
                _dialogWait.Close();
            }
        }

        private void ServerShopDataUpdated(UnitToShopMatchingHelper.UnitShopData serverShopData)
        {
            HideWaitDialog();
            // The server's record is saved and the labels refreshed before the host is told, so
            // listeners see the new assignment already stored and shown.
            _unitToShopMatcher.SaveLocalUnitShopData(serverShopData);

            UpdateShopInfo();

            if (UnitToShopMatchingUpdated != null)
            {
                UnitToShopMatchingUpdated();
            }
        }
    }
}
