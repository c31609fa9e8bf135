/*
 * Fills a status panel for the reports server and holds the IMEI-extraction setting while staff
 * edit it. UpdateInformation must run before Save or Cancel, because it snapshots the current
 * setting that Cancel restores. Save writes the checkbox state into the same Settings.Default
 * value. Rows whose data is missing are collapsed rather than left blank.
 */
using System;
using System.Windows;

namespace Exodus.UMETouch.Controls
{
    public partial class UrsInfoUC
    {
        /// <summary>
        /// Setting value captured by UpdateInformation, so Cancel restores the value as it was when
        /// the panel was last filled.
        /// </summary>
        bool _extractIMEIStatus;
        public UrsInfoUC()
        {
            InitializeComponent();
            btnClearStoreAgentIdHistory.Content = Strings.UrsCommunicationDialog_ClearStoeAgentIdHistory;
        }

        public int UpdateInformation()
        {
            labelUrsServerName.Text = Exodus.Connector.GenesisIni.ReportsServerName;

            // A count of -1 marks it unavailable; that case hides the pending text rather than
            // showing -1.
            var transCount = Exodus.Connector.DataSource.GetPendingTransactionsForUrs();
            if (transCount != -1)
            {
                labelPendingBefore.Text = String.Format(Strings.UrsCommunicationDialog_PendingTransactions, transCount);
                labelPendingBefore.Visibility = Visibility.Visible;
                labelPendingBeforePanel.Visibility = Visibility.Visible;
            }
            else
            {
                labelPendingBefore.Visibility = Visibility.Collapsed;
            }

            // The last successful contact and the last attempt are each shown only when stored,
            // and their rows collapse when the value is null.
            var lastUrsSuccess = Exodus.Connector.GenesisEeprom.LastUrsSuccess;
            if (lastUrsSuccess != null)
            {
                labelLastCommunicatioTime.Text = lastUrsSuccess.ToString();
                labelLastCommunicatioTimeLabel.Visibility = Visibility.Visible;
            }
            else
            {
                labelLastCommunicatioTimeLabel.Visibility = Visibility.Collapsed;
            }

            var lastUrsAttempt = Exodus.Connector.GenesisEeprom.LastUrsAttempt;
            if (lastUrsAttempt != null)
            {
                labelLastCommunicationAttempt.Text = lastUrsAttempt.ToString();
                labelLastCommunicationAttemptPanel.Visibility = Visibility.Visible;
            }
            else
            {
                labelLastCommunicationAttemptPanel.Visibility = Visibility.Collapsed;
            }

            checkBoxExtracIMEI.Content = Strings.UrsCommunicationDialog_ExtracIMEI;
            // The checkbox always reflects the current setting, but it is visible only where
            // AllowEdit_ExtractIMEI permits editing.
            _extractIMEIStatus = Exodus.Core.Properties.Settings.Default.AllowFeature_ExtractIMEI;
            checkBoxExtracIMEI.IsChecked = Exodus.Core.Properties.Settings.Default.AllowFeature_ExtractIMEI;
            if (Exodus.Core.Properties.Settings.Default.AllowEdit_ExtractIMEI)
            {
                checkBoxExtracIMEI.Visibility = Visibility.Visible;
            }
            else
            {
                checkBoxExtracIMEI.Visibility = Visibility.Collapsed;
            }

            // Returns the raw count, including -1, so the caller can tell an unavailable count
            // apart from zero.
            return transCount;
        }

        private void btnClearStoreAgentIdHistoryOnClick(object sender, EventArgs e)
        {
            // Clears the in-memory recent store-agent IDs and replaces the stored list with an
            // empty collection.
            StoreAgentIdDialog.RecentIDs.Clear();
            Exodus.UMETouch.Properties.Settings.Default.StoreAgentIdRecentIDs = new System.Collections.Specialized.StringCollection();
        }

        internal void Save()
        {
            // Applies the checkbox state to the shared setting that UpdateInformation reads the
            // next time it runs.
            Exodus.Core.Properties.Settings.Default.AllowFeature_ExtractIMEI = checkBoxExtracIMEI.IsChecked.Value;
        }
        internal void Cancel()
        {
            Exodus.Core.Properties.Settings.Default.AllowFeature_ExtractIMEI = _extractIMEIStatus;
        }
    }
}
