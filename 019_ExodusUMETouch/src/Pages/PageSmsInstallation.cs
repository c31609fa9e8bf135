/*
 * Runs a two-step text-message check on a kiosk page: the user types a phone number, Submit passes
 * it to the state, and the state reports back whether a password was sent. If one was, the
 * password box is unlocked and the next Submit sends the password, and a valid result moves the
 * flow on. The enabled state of the password box is the one flag that decides which field Submit
 * sends. ConnectToState must run before any state events arrive, and DisconnectFromState must undo
 * it. Next is shown as Skip, with a confirmation prompt, while ContentPackHelper.SMSInstallSuccess
 * is false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Exodus.Types;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.Core.States;
using Exodus.Core.Helpers;

namespace Exodus.UMETouch.Pages
{
    /// <summary>
    /// Page shown for StateSMSInstallation, which does the sending and checking; this class only
    /// drives the controls and forwards input.
    /// </summary>
    public class PageSMSInstallation : UIPageBase
    {
        public PageSMSInstallation(MainWindow owner, StateSMSInstallation state)
            : base(owner, state)
        {
            // Must run before any line below, because every control field is null until
            // InitializeComponent creates it.
            InitializeComponent();
            _state = state;
            // OnPhoneKeyPress lets only digits and control keys through, so a typed number holds
            // at most 20 digits.
            textBoxPhoneNumber.MaxLength = 20;

            labelInsertPhoneNumber.Text = Strings.PageSMSInstallation_PhoneNumber;
            labelInsertPassword.Text = Strings.PageSMSInstallation_Password;
            this.autoFontSizeLabelInstructions.Text = Strings.PageSMSInstallation_InstructionsPhoneNumber;
            this.pictureBoxTarget.Image = _state.Context.TransferSetup.GetPhoneImage(Side.Target);

            // Submit stays off until OnPhoneChange sees at least 7 characters. The password box
            // stays off until OnPasswordReceived(true), which also puts Submit into phone mode.
            buttonSubmit.Enabled = false;
            buttonBack.Enabled = true;
            textBoxPassword.Enabled = false;

            ShowStartButton = false;
            ShowSubmitButton = true;
            ShowBackButton = true;
            ShowNextButton = true;

            // Only sets the caption at construction; OnNextClicked reads the flag again when the
            // button is clicked.
            if (!ContentPackHelper.SMSInstallSuccess)
            {
                buttonNext.Text = Strings.Skip + " »";
            }
            else
            {
                buttonNext.Text = Strings.UIPageBase_Next + " »";
            }
        }

        /// <summary>
        /// Scales the fixed design sizes through LowResSupport. Each text box is centred in its
        /// dialog by halving the gap between the adapted dialog width (317) and box width (294), so
        /// the centring holds at any scale.
        /// </summary>
        protected override void AdaptResolutions()
        {
            this.roundedDialogIdentification.Location = new System.Drawing.Point(LowResSupport.AdaptHorizontally(306), 5);
            this.roundedDialogIdentification.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(317), LowResSupport.AdaptVertically(387));
            this.labelInsertPhoneNumber.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(317), 25);
            this.textBoxPassword.Location = new System.Drawing.Point((LowResSupport.AdaptHorizontally(317) - LowResSupport.AdaptHorizontally(294)) / 2, 200);
            this.textBoxPassword.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(294), 29);
            this.textBoxPhoneNumber.Location = new System.Drawing.Point((LowResSupport.AdaptHorizontally(317) - LowResSupport.AdaptHorizontally(294)) / 2, 74);
            this.textBoxPhoneNumber.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(294), 29);
            this.labelIdentification.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(317), 27);
            this.labelInsertPassword.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(317), 25);
            this.intsructionsRoundedDialog.Location = new System.Drawing.Point(LowResSupport.AdaptHorizontally(670), 5);
            this.intsructionsRoundedDialog.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(269), LowResSupport.AdaptVertically(387));
            this.labelHelp.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(269), 27);
            this.autoFontSizeLabelInstructions.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(203), 259);
            this.pictureBoxTarget.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(228), LowResSupport.AdaptVertically(255));
            this.roundedDialogTarget.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(256), LowResSupport.AdaptVertically(387));
            this.labelTarget.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(256), 27);
            this.labelTargetInfo.Location = new System.Drawing.Point(0, LowResSupport.AdaptVertically(310));
            this.labelTargetInfo.Size = new System.Drawing.Size(LowResSupport.AdaptHorizontally(256), 60);
        }

        public override void ConnectToState()
        {
            base.ConnectToState();

            // Each subscription here needs its removal in DisconnectFromState; otherwise a second
            // connect would add the handlers twice and show every message box twice.
            _state.OnPasswordReceived += OnPasswordReceived;
            _state.OnPasswordValidated += OnPasswordValidated;


            _owner.Caption = FormatStandardCaption(Strings.PageSMSInstallation_Caption, Side.Both, false, false);
            labelTargetInfo.Text = GetDeviceCaption(Side.Target, true);
        }

        public override void DisconnectFromState()
        {
            base.DisconnectFromState();

            _state.OnPasswordReceived -= OnPasswordReceived;
            _state.OnPasswordValidated -= OnPasswordValidated;
        }

        /// <summary>
        /// On true, it unlocks the password box, and from then on Submit sends the password. Submit
        /// is switched off until OnPasswordChange sees text. On false, the page stays in phone mode
        /// so the user can correct the number and submit again.
        /// </summary>
        private void OnPasswordReceived(bool received)
        {
            if (received)
            {
                this.textBoxPassword.Enabled = true;
                textBoxPassword.Focus();
                buttonSubmit.Enabled = false;
                this.autoFontSizeLabelInstructions.Text = Strings.PageSMSInstallation_InstructionsPassword;
            }
            else
            {
                MessageBox.Show(this, Strings.PageSMSInstallation_NoPasswordForPhone);
            }
        }

        /// <summary>
        /// An invalid password leaves the password box enabled, so the user can retype it and
        /// submit again without re-entering the phone number.
        /// </summary>
        private void OnPasswordValidated(bool valid)
        {
            if (valid)
            {
                _state.GoNextState();
            }
            else
            {
                MessageBox.Show(this, Strings.PageSMSInstallation_InvalidPassword);
            }
        }

        private bool ValidatePhoneNumber(string phoneNumber)
        {
            try
            {
                return (Regex.IsMatch(phoneNumber, @"^\(\d{3}\)\s\d{3}-\d{4}$"));
            }
            catch
            {
                return false;
            }
        }

        private bool ValidatePassword(string password)
        {
            try
            {
                return (Regex.IsMatch(password, @"^\d{5}$"));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Any edit to the number drops back to phone mode. This clears and locks the password box,
        /// so a password sent for an earlier number is never submitted with the new one.
        /// </summary>
        private void OnPhoneChange(object obj, EventArgs args)
        {
            textBoxPassword.Text = string.Empty;
            textBoxPassword.Enabled = false;
            this.autoFontSizeLabelInstructions.Text = Strings.PageSMSInstallation_InstructionsPhoneNumber;
            // For example, "555123" (6 characters) keeps Submit off and "5551234" (7) turns it on.
            buttonSubmit.Enabled = (textBoxPhoneNumber.Text.Length != 0) && (textBoxPhoneNumber.Text.Length >= 7);
        }

        /// <summary>
        /// The confirmation only appears while SMSInstallSuccess is false. Any answer other than
        /// Yes, including closing the box, keeps the user on this page.
        /// </summary>
        protected override void OnNextClicked()
        {
            if (!ContentPackHelper.SMSInstallSuccess)
            {
                if (MessageBox.Show(this, Strings.PageSMSInstallation_CancelSMSInstall, string.Empty,
                    MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
            }

            _state.GoNextState();
        }

        /// <summary>
        /// The mode is chosen by textBoxPassword.Enabled, which only OnPasswordReceived(true) sets
        /// and OnPhoneChange clears. An empty field is ignored and nothing is sent.
        /// </summary>
        protected override void OnSubmitClicked()
        {
            if (textBoxPassword.Enabled)
            {
                string password = textBoxPassword.Text;
                if (password.Length > 0)
                {
                    _state.PasswordEntered(password);
                }
            }
            else
            {
                string phoneNumber = textBoxPhoneNumber.Text;
                if (phoneNumber.Length > 0)
                {
                    _state.PhoneEntered(phoneNumber);
                }
            }
        }

        /// <summary>
        /// Marking the key as handled stops it from reaching the text box. Control characters such
        /// as Backspace pass through, so editing still works.
        /// </summary>
        protected void OnPhoneKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Turns Submit back on as soon as the password box holds at least one character, after
        /// OnPasswordReceived switched it off.
        /// </summary>
        private void OnPasswordChange(object sender, EventArgs e)
        {
            buttonSubmit.Enabled = (textBoxPassword.Text.Length != 0) && (textBoxPassword.Text.Length > 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three rounded dialogs, takes their layout from the page's resources and wires
        /// the TextChanged and KeyPress handlers above. AdaptResolutions then overrides sizes and
        /// positions.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PageSMSInstallation));
            this.roundedDialogIdentification = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.labelInsertPhoneNumber = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxPhoneNumber = new System.Windows.Forms.TextBox();
            this.labelIdentification = new System.Windows.Forms.Label();
            this.labelInsertPassword = new System.Windows.Forms.Label();
            this.labelTargetInfo = new Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
            this.intsructionsRoundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.labelHelp = new System.Windows.Forms.Label();
            this.autoFontSizeLabelInstructions = new Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
            this.pictureBoxTarget = new System.Windows.Forms.PictureBox();
            this.roundedDialogTarget = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.labelTarget = new System.Windows.Forms.Label();
            this.roundedDialogIdentification.SuspendLayout();
            this.intsructionsRoundedDialog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTarget)).BeginInit();
            this.roundedDialogTarget.SuspendLayout();
            this.SuspendLayout();
            // roundedDialogIdentification
            this.roundedDialogIdentification.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialogIdentification.Controls.Add(this.labelInsertPhoneNumber);
            this.roundedDialogIdentification.Controls.Add(this.textBoxPassword);
            this.roundedDialogIdentification.Controls.Add(this.textBoxPhoneNumber);
            this.roundedDialogIdentification.Controls.Add(this.labelIdentification);
            this.roundedDialogIdentification.Controls.Add(this.labelInsertPassword);
            resources.ApplyResources(this.roundedDialogIdentification, "roundedDialogIdentification");
            this.roundedDialogIdentification.Name = "roundedDialogIdentification";
            this.roundedDialogIdentification.RoundedCornerRadius = 10;
            this.roundedDialogIdentification.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialogIdentification.TitleHeight = 32;
            // labelInsertPhoneNumber
            resources.ApplyResources(this.labelInsertPhoneNumber, "labelInsertPhoneNumber");
            this.labelInsertPhoneNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelInsertPhoneNumber.Name = "labelInsertPhoneNumber";
            // textBoxPassword
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.TextChanged += new System.EventHandler(this.OnPasswordChange);
            // textBoxPhoneNumber
            this.textBoxPhoneNumber.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxPhoneNumber, "textBoxPhoneNumber");
            this.textBoxPhoneNumber.ForeColor = System.Drawing.SystemColors.ControlText;
            this.textBoxPhoneNumber.Name = "textBoxPhoneNumber";
            this.textBoxPhoneNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnPhoneKeyPress);
            this.textBoxPhoneNumber.TextChanged += new System.EventHandler(this.OnPhoneChange);
            // labelIdentification
            resources.ApplyResources(this.labelIdentification, "labelIdentification");
            this.labelIdentification.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelIdentification.Name = "labelIdentification";
            // labelInsertPassword
            resources.ApplyResources(this.labelInsertPassword, "labelInsertPassword");
            this.labelInsertPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelInsertPassword.Name = "labelInsertPassword";
            // labelTargetInfo
            resources.ApplyResources(this.labelTargetInfo, "labelTargetInfo");
            this.labelTargetInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelTargetInfo.Name = "labelTargetInfo";
            // intsructionsRoundedDialog
            this.intsructionsRoundedDialog.ContentBackColor = System.Drawing.Color.White;
            this.intsructionsRoundedDialog.Controls.Add(this.labelHelp);
            this.intsructionsRoundedDialog.Controls.Add(this.autoFontSizeLabelInstructions);
            resources.ApplyResources(this.intsructionsRoundedDialog, "intsructionsRoundedDialog");
            this.intsructionsRoundedDialog.Name = "intsructionsRoundedDialog";
            this.intsructionsRoundedDialog.RoundedCornerRadius = 10;
            this.intsructionsRoundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.intsructionsRoundedDialog.TitleHeight = 32;
            // labelHelp
            resources.ApplyResources(this.labelHelp, "labelHelp");
            this.labelHelp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelHelp.Name = "labelHelp";
            // autoFontSizeLabelInstructions
            this.autoFontSizeLabelInstructions.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.autoFontSizeLabelInstructions, "autoFontSizeLabelInstructions");
            this.autoFontSizeLabelInstructions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.autoFontSizeLabelInstructions.Name = "autoFontSizeLabelInstructions";
            // pictureBoxTarget
            resources.ApplyResources(this.pictureBoxTarget, "pictureBoxTarget");
            this.pictureBoxTarget.Name = "pictureBoxTarget";
            this.pictureBoxTarget.TabStop = false;
            // roundedDialogTarget
            this.roundedDialogTarget.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialogTarget.Controls.Add(this.labelTarget);
            this.roundedDialogTarget.Controls.Add(this.labelTargetInfo);
            this.roundedDialogTarget.Controls.Add(this.pictureBoxTarget);
            resources.ApplyResources(this.roundedDialogTarget, "roundedDialogTarget");
            this.roundedDialogTarget.Name = "roundedDialogTarget";
            this.roundedDialogTarget.RoundedCornerRadius = 10;
            this.roundedDialogTarget.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialogTarget.TitleHeight = 32;
            // labelTarget
            resources.ApplyResources(this.labelTarget, "labelTarget");
            this.labelTarget.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelTarget.Name = "labelTarget";
            // PageSMSInstallation
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialogTarget);
            this.Controls.Add(this.roundedDialogIdentification);
            this.Controls.Add(this.intsructionsRoundedDialog);
            this.Name = "PageSMSInstallation";
            this.roundedDialogIdentification.ResumeLayout(false);
            this.roundedDialogIdentification.PerformLayout();
            this.intsructionsRoundedDialog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTarget)).EndInit();
            this.roundedDialogTarget.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The same state object passed to the base class. It is kept typed here so the page can
        /// reach its password events and calls.
        /// </summary>
        private readonly StateSMSInstallation _state;
        private System.ComponentModel.IContainer components = null;
        private TextBox textBoxPhoneNumber;
        private TextBox textBoxPassword;
        private Label labelInsertPassword;
        private Label labelInsertPhoneNumber;
        private RoundedDialog intsructionsRoundedDialog;
        private Label labelHelp;
        private AutoFontSizeLabel autoFontSizeLabelInstructions;
        private PictureBox pictureBoxTarget;
        private RoundedDialog roundedDialogIdentification;
        private Label labelIdentification;
        private RoundedDialog roundedDialogTarget;
        private Label labelTarget;
        private AutoFontSizeLabel labelTargetInfo;
    }
}
