/*
 * Wraps three buttons so a host form can react to Yes and No through ButtonYesClicked and
 * ButtonNoClicked without reaching the buttons. The properties forward text, enabled and visible
 * state straight to the buttons. Click handlers are attached in Load, not in the constructor, and
 * Load also sets the keyboard button's enabled state from the virtual-keyboard feature setting.
 * The keyboard button opens the on-screen keyboard on a thread-pool thread.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Exodus.UMETouch.Properties;

using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Controls
{
    /// <summary>
    /// This class represents the Yes No Keyboard buttons panel with the corresponding
    /// images resources and behavior. Created in order to maintain MainForm clean
    /// view of messy code.
    /// </summary>
    public partial class YesNoKeyboardButtonsPanel : UserControl
    {
        #region Events Declarations
        /// <summary>
        /// Event to be notified when ButtonYes is clicked.
        /// </summary>
        public event EventHandler ButtonYesClicked;

        /// <summary>
        /// Event to be notified when ButtonNo is clicked.
        /// </summary>
        public event EventHandler ButtonNoClicked;

        #endregion

        #region Properties

        /// <summary>
        /// Localizable lets the designer store this text per culture in the resource file; the
        /// value is kept only in btnYes.Text.
        /// </summary>
        [Localizable(true)]
        public String ButtonYesText
        {
            get
            {
                return btnYes.Text;
            }

            set
            {
                btnYes.Text = value;
            }
        }

        public Boolean ButtonYesEnabled
        {
            get
            {
                return btnYes.Enabled;
            }

            set
            {
                btnYes.Enabled = value;
            }
        }
        
        public Boolean ButtonNoEnabled
        {
            get
            {
                return btnNo.Enabled;
            }

            set
            {
                btnNo.Enabled = value;
            }
        }

        [Localizable(true)]
        public String ButtonNoText
        {
            get
            {
                return btnNo.Text;
            }

            set
            {
                btnNo.Text = value;
            }
        }

        [Localizable(true)]
        public String ButtonKeyboardText
        {
            get
            {
                return btnKeyboard.Text;
            }

            set
            {
                btnKeyboard.Text = value;
            }
        }

        /// <summary>
        /// No and the keyboard button can be hidden; Yes has no such property.
        /// </summary>
        public Boolean ButtonNoVisible
        {                
            get
            {
                return btnNo.Visible;
            }

            set
            {
                btnNo.Visible = value;
            }
        }

        public Boolean ButtonKeyboardVisible
        {
            get
            {
                return btnKeyboard.Visible;
            }

            set
            {
                btnKeyboard.Visible = value;
            }
        }

        #endregion

        #region Constructors

        public YesNoKeyboardButtonsPanel()
        {
            InitializeComponent();
            Load += YesNoKeyboardButtonsPanel_Load;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Because the clicks are wired here, a click before Load raises nothing. The keyboard
        /// button's Enabled value is taken from the setting at each Load, overwriting any earlier
        /// value. Layout is suspended while sizes are adapted, so the table lays out once at
        /// ResumeLayout.
        /// </summary>
        private void YesNoKeyboardButtonsPanel_Load(object sender, EventArgs e)
        {
            btnKeyboard.Enabled = Properties.Settings.Default.AllowFeature_VirtualKeyboard;
            btnKeyboard.Click += btnKeyboard_Click;
            btnYes.Click += btnYes_Click;
            btnNo.Click += btnNo_Click;

            SuspendLayout();

            AdaptResolutions();

            ResumeLayout();
        }

        private void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { btnNo, btnYes, btnKeyboard }, tableButtonsContainer);
        }

        /// <summary>
        /// Raises ButtonNoClicked with the clicked button as sender, not this panel; with no
        /// handler attached the click is ignored.
        /// </summary>
        private void btnNo_Click(object sender, EventArgs e)
        {
            if (null != ButtonNoClicked)
            {
                ButtonNoClicked(sender, e);
            }
        }

        /// <summary>
        /// Same pattern as btnNo_Click: the sender passed on is btnYes.
        /// </summary>
        private void btnYes_Click(object sender, EventArgs e)
        {
            // fire ButtonYesClicked event
            if (null != ButtonYesClicked)
            {
                ButtonYesClicked(sender, e);
            }
        }

        private void btnKeyboard_Click(object sender, EventArgs e)
        {
            OpenKeyboard();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Public so a host can open the keyboard without a click. The work is queued to the thread
        /// pool so the UI thread isn't held. Every exception is caught and logged, because an
        /// unhandled exception on a pool thread ends the process. Create, Toggle and SetLanguage
        /// run in that order.
        /// </summary>
        public void OpenKeyboard()
        {
            ThreadPool.QueueUserWorkItem(delegate
                                             {
                                                 try
                                                 {
                                                     VirtualKeyboard.Instance.Create();
                                                     VirtualKeyboard.Instance.Toggle();
                                                     VirtualKeyboard.Instance.SetLanguage();
                                                 }
                                                 catch (Exception ex)
                                                 {
                                                     _log.Error("Error on YesNoKeyboardButtonsPanel OpenKeyboard", ex);
                                                 }
                                             });
        }

        #endregion
        /// <summary>
        /// Named after the declaring type found by reflection, so all instances of this class share
        /// one logger.
        /// </summary>
        protected static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
