/*
 * Hosts a WPF store-agent-ID control inside a Windows Forms lightbox dialog and turns the
 * control's events into a dialog result. The constructor shares the recent-ID list with the
 * control, sets its length limits and texts, and then subscribes to its OK, Cancel and text-input
 * events. OK stores the entered ID and closes with DialogResult.OK, while Cancel closes with
 * DialogResult.Cancel. The on-screen keyboard is created when the control asks for text input and
 * is minimized after the dialog closes, both on background tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Zalvetor.Exodus.UI.Controls;
using log4net;

namespace Exodus.UMETouch
{
    public partial class StoreAgentIdDialog : LightboxDialog
    {
        #region members

        private static readonly ILog mLog = LogManager.GetLogger(typeof(StoreAgentIdDialog));

        private LayoutEngine _layoutEngine;

        #endregion members

        /// <summary>
        /// The list lives in static state on the control type, so assigning it here changes it for
        /// every instance of that control.
        /// </summary>
        public static List<string> RecentIDs
        {
            get { return Exodus.Controls.StoreAgentIdControl.RecentIDs; }
            set { Exodus.Controls.StoreAgentIdControl.RecentIDs = value; }
        }

        public string StoreAgentId { get; private set; }

        public StoreAgentIdDialog(List<string> recentIDs)
        {
            RecentIDs = recentIDs;

            InitializeComponent();

            // Copies the WPF control's background into the panel's corner colour so that the
            // rounded corners match it. The cast throws if the background is not a
            // SolidColorBrush.
            var color = ((System.Windows.Media.SolidColorBrush)this.storeAgentIdControl1.Background).Color;
            this.roundedPanel1.RoundedCornerBackColor = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);

            storeAgentIdControl1.MinLength = Exodus.UMETouch.Properties.Settings.Default.StoreAgentIdMinLength;
            storeAgentIdControl1.MaxLength = Exodus.UMETouch.Properties.Settings.Default.StoreAgentIdMaxLength;

            storeAgentIdControl1.MainTitle = Strings.StoreAgentIdDialog_MainTitle;
            storeAgentIdControl1.SubTitle = Strings.StoreAgentIdDialog_SubTitle;
            storeAgentIdControl1.TextBoxPlaceHolder = Strings.StoreAgentIdDialog_TextBoxPlaceHolder;
            storeAgentIdControl1.CancelButtonText = Strings.Cancel;
            storeAgentIdControl1.OkButtonText = Strings.OK;
            storeAgentIdControl1.OkClick += OnOkClick;
            storeAgentIdControl1.CancelClick += OnCancelClick;
            storeAgentIdControl1.TextInputRequired += OnTextInputRequired;
        }

        private void OnTextInputRequired()
        {
            // Keyboard setup runs on a background task so that the UI thread is not held. Any
            // failure is only logged.
            new Task(() => { InitKeyboard(); }).Start();
        }

        private void InitKeyboard()
        {
            try
            {
                VirtualKeyboard.Instance.Create();
                VirtualKeyboard.Instance.SetLanguage();
            }
            catch (Exception ex)
            {
                mLog.Error("InitKeyboard failed", ex);
            }
        }

        private void OnCancelClick()
        {
            CloseDialog(DialogResult.Cancel);
        }

        private void OnOkClick(string storeAgentId)
        {
            StoreAgentId = storeAgentId;

            CloseDialog(DialogResult.OK);
        }

        private void CloseDialog(DialogResult dialogResult)
        {
            // Close below runs at once, and this task minimizes the keyboard about two seconds
            // later.
            new Task(() =>
            {
                Thread.Sleep(2000);

                MinimizeKeyboard();
            }).Start();
            this.DialogResult = dialogResult;
            this.Close();
        }

        private void MinimizeKeyboard()
        {
            try
            {
                VirtualKeyboard.Instance.Minimize();
            }
            catch (Exception ex)
            {
                mLog.Error("MinimizeKeyboard failed", ex);
            }
        }


        #region layout

        public override LayoutEngine LayoutEngine
        {
            get
            {
                // The engine is created on the first read and reused after that.
                return _layoutEngine ?? (_layoutEngine = new RatioLayoutEngine(0.5, 0.2));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion layout
    }
}
