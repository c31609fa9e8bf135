/*
 * Extends the list selector with buttons that let the user choose from recently used items or a
 * custom list, and on PC installs run automatic detection. Each button's click is forwarded to the
 * select-device substate. ConnectToState opens a progress wait dialog and hides the back button.
 * The dialog stays open until SetItems or CloseWaitDialog closes it and shows the back button
 * again. Meanwhile, SetPrepareItemsProgress updates the dialog's percentage.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Exodus.Core;
using Exodus.Core.States;
using Exodus.Types;
using System;
using Strings = Exodus.UMETouch.Properties.Strings;

namespace Exodus.UMETouch
{
    public abstract class ListSelectorEx<T> : ListSelector<T>
    {
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonRecentlyUsed;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonCustomList;

        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonAutoDetetct;

        private WaitDialog waitDialog;

        protected abstract string RecentlyUsedText { get; }
        protected abstract string CustomListText { get; }
        protected abstract string AutoDetectText { get; }

        /// <summary>
        /// Passes nulls to the base and never calls CommonConstructor, so an instance built this
        /// way has no extra buttons.
        /// </summary>
        private ListSelectorEx()
            : base((MainWindow)null, (StateBase)null)
        {

        }

        protected ListSelectorEx(MainWindow owner, SelectDeviceSubstateBase state)
            : base(owner, state)
        {
            CommonConstructor();
        }

        protected ListSelectorEx(MainWindow owner, SelectDeviceSubstateBase state, bool multipleSelect)
            : base(owner, state, multipleSelect)
        {
            CommonConstructor();
        }

        /// <summary>
        /// Both public-facing constructors take a SelectDeviceSubstateBase, so this cast holds for
        /// instances they build.
        /// </summary>
        private SelectDeviceSubstateBase State { get { return (SelectDeviceSubstateBase)_state; } }

        /// <summary>
        /// Runs during construction, before any derived constructor body, so overrides of the
        /// abstract text properties must not rely on state that body sets.
        /// </summary>
        private void CommonConstructor()
        {
            buttonRecentlyUsed = new Zalvetor.Exodus.UI.Controls.ExodusButton()
            {
                AutoSize = true,
                Text = RecentlyUsedText,
                Name = "buttonRecentlyUsed"
            };
            buttonRecentlyUsed.Click += buttonRecentlyUsed_Click;
            panelButtons.Controls.Add(buttonRecentlyUsed);

            buttonCustomList = new Zalvetor.Exodus.UI.Controls.ExodusButton()
            {
                AutoSize = true,
                Text = CustomListText,
                Name = "buttonCustomList"
            };
            buttonCustomList.Click += buttonCustomList_Click;
            panelButtons.Controls.Add(buttonCustomList);

            var showRecentlyUsedOption = false;
            // If ShowRecentlyUsedOption throws, the error is logged and the button stays hidden.
            // ShowCustomListOption below is not guarded, so an exception there escapes the
            // constructor.
            try
            {
                showRecentlyUsedOption = State.ShowRecentlyUsedOption;
            }
            catch (Exception ex)
            {
                _log.Error("Error on State.ShowRecentlyUsedOption", ex);
            }
            
            buttonRecentlyUsed.Visible = showRecentlyUsedOption;
            buttonCustomList.Visible = State.ShowCustomListOption;

            // Only on a TouchPc install running on PC hardware is this button created; otherwise
            // the field stays null.
            if (Exodus.Core.Properties.Settings.Default.ApplicationType == ApplicationType.TouchPc 
                && HardwareDescriptor.IsPc)
            {
                buttonAutoDetetct = new Zalvetor.Exodus.UI.Controls.ExodusButton()
                {
                    AutoSize = true,
                    Text = AutoDetectText,
                    Name = "buttonAutoDetect"
                };
                buttonAutoDetetct.Click += buttonAutoDetetct_Click;
                panelButtons.Controls.Add(buttonAutoDetetct);
                buttonAutoDetetct.Visible = true;
            }
        }

        public override void ConnectToState()
        {
            base.ConnectToState();

            // The null check keeps repeated calls from opening a second dialog while one is
            // showing. After the dialog closes, the next call opens a new one.
            if (waitDialog == null)
            {
                waitDialog = new WaitDialog()
                {
                    ShowProgress = true,
                    Message = Strings.PageSelectFamily_ItemsProgressBar,
                    Cancelable = false
                };
                waitDialog.ShowDialog(_owner.DialogContainer, 500);
                buttonBack.Visible = false;
            }
        }

        private void buttonRecentlyUsed_Click(object sender, EventArgs e)
        {
            State.ChooseFromRecentlyUsed();
        }

        private void buttonCustomList_Click(object sender, EventArgs e)
        {
            State.ChooseFromCustomList();
        }

        private void buttonAutoDetetct_Click(object sender, EventArgs e)
        {
            State.AutoDetectButtonClicked();
        }

        protected void SetItems(IList<T> items)
        {
            // Items are assigned before the dialog closes and the back button returns.
            DataItems = items;

            CloseWaitDialog();
        }

        protected void CloseWaitDialog()
        {
            if (waitDialog != null)
            {
                waitDialog.Close();
                // Clearing the field makes later calls do nothing, which lets Dispose call this
                // safely after SetItems already has.
                waitDialog = null;
                buttonBack.Visible = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseWaitDialog();
            }
            
            base.Dispose(disposing);
        }

        protected void SetPrepareItemsProgress(ProgressInfo progressInfo)
        {
            // Progress updates are ignored once the dialog has closed.
            if (waitDialog != null)
            {
                // Multiplying before dividing keeps integer precision: Current 3 of Total 8 gives
                // 300 / 8 = 37, whereas 3 / 8 * 100 would give 0.
                waitDialog.Progress = progressInfo.Current * 100 / progressInfo.Total;
            }
        }

        public override string ToString()
        {
            // Appends the substate's Side to the base text.
            return string.Format("{0}(_side={1})", base.ToString(), State.Side);
        }
    }
}
