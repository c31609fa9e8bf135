/*
 * Fills a settings panel with the count of transactions awaiting upload and the last successful
 * and attempted server contact times, hiding each label whose value is unavailable. The two check
 * boxes write straight into application settings as staff toggle them, and the clear button
 * empties the remembered agent IDs. The constructor only builds the layout, so the host must call
 * UpdateInformation to fill the panel.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using Exodus.Connector;
using Exodus.Types;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.UMETouch.Properties;
namespace Exodus.UMETouch
{
    public partial class UrsInfo : UserControl
    {
        #region - Constructors -

        public UrsInfo()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it adjusts roundedPanelInfo, which exists
            // only once the designer code has created it.
            AdaptResolutions();
        }

        private void AdaptResolutions()
        {
            LowResSupport.AdaptRoundedCorners(roundedPanelInfo);
        }

        #endregion

        #region - Public methods -

        /// <summary>
        /// Reads the pending count, then each stored timestamp, and shows a label only when its
        /// value exists. Returns the raw count, including -1, so the caller can act on it; for
        /// example, a count of 3 shows the pending label formatted with 3 and returns 3.
        /// </summary>
        public int UpdateInformation()
        {
            int recordsInSnoopyFile = DataSource.GetPendingTransactionsForUrs();

            // -1 marks a count that could not be read, so the label is hidden instead of showing a
            // negative number.
            if (recordsInSnoopyFile != -1)
            {
                labelPendingBefore.Text = String.Format(Strings.UrsCommunicationDialog_PendingTransactions, recordsInSnoopyFile);
                labelPendingBefore.Visible = true;
            }
            else
            {
                labelPendingBefore.Visible = false;
            }

            // An absent timestamp hides its label instead of printing an empty date; the attempt
            // time below follows the same rule.
            DateTime? lastUpdateTime = GenesisEeprom.LastUrsSuccess;

            if (lastUpdateTime.HasValue)
            {
                labelLastCommunicatioTime.Text = string.Format(Strings.UrsCommunicationDialog_LastUpdate, lastUpdateTime);
                labelLastCommunicatioTime.Visible = true;
            }
            else
            {
                labelLastCommunicatioTime.Visible = false;
            }

            DateTime? lastCommunicationTry = GenesisEeprom.LastUrsAttempt;

            if (lastCommunicationTry.HasValue)
            {
                labelLastCommunicationAttempt.Text = string.Format(Strings.UrsCommunicationDialog_LastAttempt, lastCommunicationTry);
                labelLastCommunicationAttempt.Visible = true;
            }
            else
            {
                labelLastCommunicationAttempt.Visible = false;
            }

            checkBoxEnableStoreAgentID.Text = Strings.UrsCommunicationDialog_EnableStoreAgentId;
            checkBoxEnableStoreAgentID.Checked = Settings.Default.AllowFeature_StoreAgentId;
            checkBoxEnableStoreAgentID.CheckedChanged += checkBoxEnableStoreAgentID_CheckedChanged;

            btnClearStoreAgentIdHistory.Text = Strings.UrsCommunicationDialog_ClearStoeAgentIdHistory;

            checkBoxExtracIMEI.Text = Strings.UrsCommunicationDialog_ExtracIMEI;
            checkBoxExtracIMEI.Checked = Exodus.Core.Properties.Settings.Default.AllowFeature_ExtractIMEI;
            checkBoxExtracIMEI.CheckedChanged += CheckBoxExtracImeiOnCheckedChanged;

            return recordsInSnoopyFile;
        }

        private void CheckBoxExtracImeiOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            Exodus.Core.Properties.Settings.Default.AllowFeature_ExtractIMEI = checkBoxExtracIMEI.Checked;
        }

        /// <summary>
        /// The clear button is enabled only while agent-ID entry is on, and the choice goes to
        /// settings at once.
        /// </summary>
        private void checkBoxEnableStoreAgentID_CheckedChanged(object sender, EventArgs e)
        {
            btnClearStoreAgentIdHistory.Enabled = checkBoxEnableStoreAgentID.Checked;
            Settings.Default.AllowFeature_StoreAgentId = checkBoxEnableStoreAgentID.Checked;
        }

        /// <summary>
        /// A set from a worker thread queues the assignment onto the UI thread and returns at once,
        /// so a read right after may still see the old value. The getter follows WinForms
        /// visibility and is false while any parent is hidden.
        /// </summary>
        [DefaultValue(false)]
        public bool EnableStoreAgentIdVisible
        {
            get { return tableStoreAgentId.Visible; }

            set
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(() =>
                    {
                        EnableStoreAgentIdVisible = value;
                    }));
                
                    return;
                }

                tableStoreAgentId.Visible = value;
            }
        }

        /// <summary>
        /// Uses the same thread hand-off as EnableStoreAgentIdVisible but applies only to the IMEI
        /// check box.
        /// </summary>
        public bool ExtractIMEIVisible
        {
            get { return checkBoxExtracIMEI.Visible; }

            set
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(() =>
                    {
                        ExtractIMEIVisible = value;
                    }));

                    return;
                }

                checkBoxExtracIMEI.Visible = value;
            }
        }

        /// <summary>
        /// Empties both the in-memory recent IDs and the stored setting so they stay in step; this
        /// method does not call Save.
        /// </summary>
        private void btnClearStoreAgentIdHistoryOnClick(object sender, EventArgs e)
        {
            StoreAgentIdDialog.RecentIDs.Clear();
            Settings.Default.StoreAgentIdRecentIDs = new System.Collections.Specialized.StringCollection();
        }
        

        #endregion
    }
}
