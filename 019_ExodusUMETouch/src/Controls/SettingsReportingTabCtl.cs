/*
 * Shows the reporting server name and status, lets staff send pending records (or only check the
 * connection when there are none), and edits a reporting time limit and an extend option. Init
 * runs once from the constructor, only outside the designer and only when UrsUpdater.Enabled, and
 * it subscribes to the updater control and the checkbox. OnExit must be called before the tab is
 * left: it refuses while a send or check is running, and otherwise undoes those subscriptions. The
 * limit value lives in _ursTimeLimit, and the plus and minus buttons change it.
 */
using System;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core;

namespace Exodus.UMETouch.Controls
{
    public partial class SettingsReportingTabCtl : UserControl
    {
        /// <summary>
        /// Limit shown on screen, kept between 1 and 365 by the plus and minus handlers; Init seeds
        /// it from UrsUpdater.TimeLimit.
        /// </summary>
        private uint _ursTimeLimit;

        public SettingsReportingTabCtl()
        {
            InitializeComponent();

            // Init reads UrsUpdater, GenesisIni and ursInfo, so it is skipped when
            // Utils.IsDesignMode reports designer hosting.
            if (!Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
            {
                Init();
            }

            panelUrsOptions.Visible = Properties.Settings.Default.AllowUserSetting_UrsSettings;
        }

        /// <summary>
        /// Returning false vetoes leaving the tab while a send or check is running; otherwise the
        /// control detaches from the updater so its handlers stop firing here.
        /// </summary>
        public bool OnExit()
        {
            if (ursUpdaterControl.InProgress)
            {
                System.Windows.MessageBox.Show(App.MainWindow, Strings.SettingsDialog_CantExitWhileUrsUpdating, Strings.MessageBox_Caption_Notice, System.Windows.MessageBoxButton.OK);
                return false;
            }

            if (UrsUpdater.Enabled)
            {
                ursUpdaterControl.DisconnectFromUpdater();
                checkboxUrsTimeDontBugMe.CheckedChanged -= checkboxUrsTimeDontBugMe_CheckedChanged;
                UrsUpdater.TimeLimit = checkboxUrsTimeLimit.Checked ? _ursTimeLimit : 0;
            }

            return true;
        }

        private void Init()
        {
            if (UrsUpdater.Enabled)
            {
                // A stored limit of 0 leaves the box unchecked but shows 1, so the minus button's
                // lower bound still holds: TimeLimit 0 gives unchecked and "1", and TimeLimit 30
                // gives checked and "30".
                checkboxUrsTimeLimit.Checked = UrsUpdater.TimeLimit != 0;
                _ursTimeLimit = UrsUpdater.TimeLimit == 0 ? 1 : UrsUpdater.TimeLimit;
                labelUrsTimeLimit.Text = _ursTimeLimit.ToString();

                labelUrsServerName.Text = string.Format(Strings.SettingsDialog_Urs_ServerName, GenesisIni.ReportsServerName);

                // A result above zero labels the button for sending and anything else for
                // checking, the same test buttonUpdateUrs_Click makes at click time.
                if (ursInfo.UpdateInformation() > 0)
                {
                    buttonUpdateUrs.Text = Strings.SettingsDialog_Urs_Update;
                }
                else
                {
                    buttonUpdateUrs.Text = Strings.SettingsDialog_Urs_Ping;
                }

                ursUpdaterControl.ConnectToUpdater();
                ursUpdaterControl.UpdateOrPingSucceeded += () => UrsUpdateFinished(true);
                ursUpdaterControl.UpdateOrPingFailed += () => UrsUpdateFinished(false);

                // The checkbox is set before its handler is attached, so this initial assignment
                // does not write back to UrsUpdater.ExtendTimeLimit.
                checkboxUrsTimeDontBugMe.Checked = UrsUpdater.ExtendTimeLimit;
                checkboxUrsTimeDontBugMe.CheckedChanged += checkboxUrsTimeDontBugMe_CheckedChanged;
            }
        }

        private void checkboxUrsTimeDontBugMe_CheckedChanged(object sender, EventArgs e)
        {
            UrsUpdater.ExtendTimeLimit = checkboxUrsTimeDontBugMe.Checked;
        }

        private void buttonUpdateUrs_Click(object sender, EventArgs e)
        {
            // The button stays disabled until UrsUpdateFinished runs from the updater control's
            // success or failure event.
            buttonUpdateUrs.Enabled = false;

            // The pending count is read again at click time, so the action can differ from the
            // button text if records changed meanwhile.
            if (DataSource.GetPendingTransactionsForUrs() > 0)
            {
                UrsUpdater.Instance.UpdateUrs(true);
            }
            else
            {
                UrsUpdater.Instance.PingUrs(true);
            }
        }

        private void UrsUpdateFinished(bool success)
        {
            ursInfo.UpdateInformation();
            // The button is enabled again after either outcome so staff can send, check or retry.
            buttonUpdateUrs.Enabled = true;
        }

        private void buttonUrsTimeLess_Click(object sender, EventArgs e)
        {
            // Lower bound is 1 and upper bound is 365; any accepted press also ticks the limit
            // checkbox.
            if (_ursTimeLimit == 1)
                return;

            _ursTimeLimit--;
            checkboxUrsTimeLimit.Checked = true;
            labelUrsTimeLimit.Text = _ursTimeLimit.ToString();

        }

        private void buttonUrsTimeMore_Click(object sender, EventArgs e)
        {
            if (_ursTimeLimit == 365)
                return;

            _ursTimeLimit++;
            checkboxUrsTimeLimit.Checked = true;
            labelUrsTimeLimit.Text = _ursTimeLimit.ToString();

        }
    }
}
