/*
 * When the page loads, asks the shared web update watcher whether a newer diagnostics package
 * version exists. If none does, the state continues at once and no dialog appears. Otherwise a
 * warning offers Continue anyway or Cancel, and the answer goes to the state as OnContinue or
 * OnCancel.
 */
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core;
using Exodus.Core.States;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;
using Exodus.Types;
using Exodus.UMETouch.Settings2.Model;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch
{
    public class PageCheckIfPackageUpdated : UIPageBase
    {
        private readonly StateCheckIfPackageUpdated State;
        private IContainer components;

        public PageCheckIfPackageUpdated(MainWindow owner, StateCheckIfPackageUpdated state)
          : base(owner, state)
        {
            this.InitializeComponent();
            this.State = state;
        }

        /// <summary>
        /// The check runs after base.OnLoad, once per load, so the state may advance before the
        /// page has been shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The watcher comes from a static field of the settings model, so every page sees the
            // same instance.
            IWebUpdateWatcher webUpdateWatcher = SoftwareUpdateSettings._WEB_UPDATE_WATCHER;
            if (!webUpdateWatcher.NewerPackageVersionAvailable<DiagPackageVersion>())
            {
                this.State.OnContinue();
            }
            else
            {
                this.ShowPackageAvailabilityWarning();
            }
        }

        private void ShowPackageAvailabilityWarning()
        {
            YesNoDialog yesNoDialog = new YesNoDialog();
            yesNoDialog.Caption = Strings.UtilitiesPackageUpdateWarning_Title;
            yesNoDialog.Message = Strings.UtilitiesPackageUpdateWarning_Message;
            yesNoDialog.ButtonYesText = Strings.Continue_anyway;
            yesNoDialog.ButtonCancelText = Strings.Cancel;
            // With the No button hidden, the user can only pick Yes or Cancel; every non-Yes
            // result, however the box closes, calls OnCancel.
            yesNoDialog.HideNoButton = true;
            yesNoDialog.Closed += (lightboxDialog, result) =>
            {
                if (result == DialogResult.Yes)
                    this.State.OnContinue();
                else
                    this.State.OnCancel();
            };
            yesNoDialog.ShowDialog(this._owner.DialogContainer);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "PageDiagnosticsGetRequest";
            this.Size = new Size(718, 332);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
