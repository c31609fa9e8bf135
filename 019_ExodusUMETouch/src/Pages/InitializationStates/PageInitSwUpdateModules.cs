/*
 * Page for the software-update start-up state that only hands the owner and state to the base
 * page; it has no controls, handlers or dialogs of its own.
 */
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.States;
using Exodus.Core.States.InitializationStates;
using System.ComponentModel;
using System.Windows.Forms;

namespace Exodus.UMETouch.Pages.InitializationStates
{
    public class PageInitSwUpdateModules : UIPageBase
    {
        private IContainer components;

        /// <summary>
        /// Builds the page with no owner or state attached, only running InitializeComponent.
        /// </summary>
        public PageInitSwUpdateModules()
        {
            this.InitializeComponent();
        }

        public PageInitSwUpdateModules(MainWindow owner, StateInitSwUpdateModules state)
          : base(owner, state)
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.None;
        }
    }
}
