/*
 * A user control with no behaviour of its own. Its setup only creates the component container that
 * Dispose later releases.
 */
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class ExodusTextbox : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public ExodusTextbox()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Creating the container here gives Dispose a non-null container to release.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
