/*
 * Page for the core-module start-up state that only registers the state with the host through the
 * base constructor; it adds no controls, handlers or dialogs.
 */
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.States;
using Exodus.Core.States.InitializationStates;
using System.ComponentModel;
using System.Windows.Forms;

namespace Exodus.UMETouch.Pages.InitializationStates
{
    public class PageInitCoreModules : UIPageBase
    {
        private IContainer components;

        /// <summary>
        /// Builds the page without an owner or state, so only the components container and scale
        /// mode are set.
        /// </summary>
        public PageInitCoreModules()
        {
            this.InitializeComponent();
        }

        public PageInitCoreModules(MainWindow owner, StateInitCoreModules state)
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
