/*
 * Guides the operator through four stages, one for each source and target USB 1.1 and 2.0 port, by
 * arming a one-shot detection on ConfigureUsbPorts and polling it from a Windows Forms timer. Each
 * tick polls for the USB version the current stage expects. On success the detected port is stored
 * in a field, shown in that stage's port label, and the stage advances. A failure, or a target
 * already used as a source, shows a warning and repeats the same stage. When the stage reaches
 * FINISH the four ids are written through UsbPortsConfiguration.Set and the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core;
using Exodus.Core.Configuration.Ports;
using Exodus.Types;
using Exodus.UMETouch.Controls;

namespace Exodus.UMETouch
{
    /// <summary>
    /// An "Lightbox" dialog with the specific goal of configuring the source+target USB-1 and
    /// USB-2 ports.
    /// </summary>
    public class ConfigureUsbPortsDialog : LightboxDialog
    {
        /// <summary>
        /// Port ids captured at each stage; each stays null until its stage succeeds, which is why
        /// Finish null-checks the target ids.
        /// </summary>
        UsbPortId sourceUsb1Port;
        UsbPortId sourceUsb2Port;
        UsbPortId targetUsb1Port;
        UsbPortId targetUsb2Port;

        /// <summary>
        /// Detection helper created once per dialog instance and re-armed before every poll;
        /// OnShow, OnClose and the timer handler all share it.
        /// </summary>
        ConfigureUsbPorts configureUsbPorts;
        /// <summary>
        /// Current step of the walk; it selects the instruction, the bold caption, the expected USB
        /// version and the field a detected port is stored in.
        /// </summary>
        protected Stage stage;

        #region Designer

        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Timer timerOneShotPoll;
        protected Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog1;
        protected Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanel1;
        protected System.Windows.Forms.Label labelTargetUsb2Port;
        protected System.Windows.Forms.Label labelTargetUsb2;
        protected System.Windows.Forms.Label labelTargetUsb1Port;
        protected System.Windows.Forms.Label labelTargetUsb1;
        protected System.Windows.Forms.Label labelSourceUsb2Port;
        protected System.Windows.Forms.Label labelSourceUsb2;
        protected System.Windows.Forms.Label labelSourceUsb1Port;
        protected System.Windows.Forms.Label labelSourceUsb1;
        protected System.Windows.Forms.Label labelInstruction;
        protected System.Windows.Forms.Label labelTitle;
        protected Zalvetor.Exodus.UI.Controls.ExodusButton buttonCancel;

        public ConfigureUsbPortsDialog()
        {
            InitializeComponent();

            configureUsbPorts = new ConfigureUsbPorts();
        }

        /// <summary>
        /// Builds the prompt from two independent switches, one picking the source or target phrase
        /// and one the version text; for USB2_TARGET it formats the target phrase with "2.0". Any
        /// other value, including FINISH, throws, so callers must pass one of the four port stages.
        /// </summary>
        static string GetInstructionForStage(Stage stage)
        {
            string connectPort;

            switch (stage)
            {
                case Stage.USB1_SOURCE:
                case Stage.USB2_SOURCE:
                    connectPort = Strings.ConfigureUsbPortsDialog_pleaseConnectDevice_Source;
                    break;
                case Stage.USB1_TARGET:
                case Stage.USB2_TARGET:
                    connectPort = Strings.ConfigureUsbPortsDialog_pleaseConnectDevice_Target;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("stage");
            }

            string usbVersion;
            switch (stage)
            {
                case Stage.USB1_SOURCE:
                case Stage.USB1_TARGET:
                    usbVersion = "1.1";
                    break;
                case Stage.USB2_SOURCE:
                case Stage.USB2_TARGET:
                    usbVersion = "2.0";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("stage");
            }

            return String.Format(Strings.ConfigureUsbPortsDialog_pleaseConnectDevice, usbVersion, connectPort);
        }

        
        /// <summary>
        /// Returns the label that displays the detected port for a stage, as opposed to
        /// GetLabelForStage, which returns the caption that gets bolded.
        /// </summary>
        private Label GetControlForStage(Stage stage)
        {
            switch (stage)
            {
                case Stage.USB1_SOURCE:
                    return this.labelSourceUsb1Port;
                case Stage.USB2_SOURCE:
                    return this.labelSourceUsb2Port;
                case Stage.USB1_TARGET:
                    return this.labelTargetUsb1Port;
                case Stage.USB2_TARGET:
                    return this.labelTargetUsb2Port;
                default:
                    throw new ArgumentOutOfRangeException("stage");
            }
        }

        private Label GetLabelForStage(Stage stage)
        {
            switch (stage)
            {
                case Stage.USB1_SOURCE:
                    return this.labelSourceUsb1;
                case Stage.USB2_SOURCE:
                    return this.labelSourceUsb2;
                case Stage.USB1_TARGET:
                    return this.labelTargetUsb1;
                case Stage.USB2_TARGET:
                    return this.labelTargetUsb2;
                default:
                    throw new ArgumentOutOfRangeException("stage");
            }
        }

        /// <summary>
        /// Replaces the font rather than editing it, because Font.Style is read-only; only the Bold
        /// bit changes, so clearing bold on an Italic|Bold font leaves plain Italic.
        /// </summary>
        private void SetBold(Control control, bool bold)
        {
            FontStyle fontStyle = control.Font.Style;

            if (bold)
                fontStyle = fontStyle | FontStyle.Bold;
            else
                fontStyle = fontStyle & ~FontStyle.Bold;

            control.Font = new Font(control.Font, fontStyle);
        }

        /// <summary>
        /// Un-bolds all four captions so that only the current stage's caption is bold after
        /// PrepareForStage.
        /// </summary>
        private void ClearBold()
        {
            this.SetBold(this.labelSourceUsb1, false);
            this.SetBold(this.labelSourceUsb2, false);
            this.SetBold(this.labelTargetUsb1, false);
            this.SetBold(this.labelTargetUsb2, false);
        }

        /// <summary>
        /// Detection is armed before the timer starts, so the first tick polls an armed one-shot.
        /// </summary>
        void PrepareForStage()
        {
            this.configureUsbPorts.ArmOneshot();
            this.labelInstruction.Text = GetInstructionForStage(this.stage);

            ClearBold();
            this.SetBold(this.GetLabelForStage(this.stage), true);

            this.timerOneShotPoll.Start();
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Every showing restarts from the first stage.
            this.stage = Stage.USB1_SOURCE;
            this.PrepareForStage();
        }

        protected override void OnClose()
        {
            base.OnClose();

            // Stopping the timer and disarming detection keep any further tick from polling the
            // device after the dialog closes.
            this.timerOneShotPoll.Stop();
            this.configureUsbPorts.DisarmOneshot();
        }

        public void ShowWrongUsbVersionMessage()
        {
            // The message depends only on the version the current stage expects; at FINISH nothing
            // is shown.
            switch (this.stage)
            {
                case Stage.USB1_SOURCE:
                case Stage.USB1_TARGET:
                    MessageBox.Show(this, Strings.ConfigureUsbPortsDialog_errorNotUsb1, DataSource.GetString(StringId.ErrorMsg), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case Stage.USB2_SOURCE:
                case Stage.USB2_TARGET:
                    MessageBox.Show(this, Strings.ConfigureUsbPortsDialog_errorNotUsb2, DataSource.GetString(StringId.ErrorMsg), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                default:
                    break;
            }
        }

        public void ShowDeviceErrorMessage()
        {
            MessageBox.Show(this, Strings.ConfigureUsbPortsDialog_DeviceError, DataSource.GetString(StringId.ErrorMsg), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        bool PortsAreSame(UsbPortId usbPortId)
        {
            string formattedPort = SettingsPortsTabCtrl.PrettyFormatUsbPortId(usbPortId);
            string formerModeFirstUsbPort = this.GetControlForStage(Stage.USB1_SOURCE).Text;
            string formerModeSecondUsbPort = this.GetControlForStage(Stage.USB2_SOURCE).Text;

            return (this.stage == Stage.USB1_TARGET || this.stage == Stage.USB2_TARGET) && (formerModeFirstUsbPort == formattedPort || formerModeSecondUsbPort == formattedPort);
        }

        void AssignUsbPortId(UsbPortId usbPortId)
        {
            switch (this.stage)
            {
                case Stage.USB1_SOURCE:
                    this.sourceUsb1Port = usbPortId;
                    break;
                case Stage.USB2_SOURCE:
                    this.sourceUsb2Port = usbPortId;
                    break;
                case Stage.USB1_TARGET:
                    this.targetUsb1Port = usbPortId;
                    break;
                case Stage.USB2_TARGET:
                    this.targetUsb2Port = usbPortId;
                    break;
            }
            this.GetControlForStage(this.stage).Text = SettingsPortsTabCtrl.PrettyFormatUsbPortId(usbPortId);
        }

        private void timerOneShotPoll_Tick(object sender, EventArgs e)
        {
            this.timerOneShotPoll.Stop();     // Avoid re-entrancy of this handler.

            UsbPortId usbPortId;
            // The current stage supplies the expected USB version; the out id is used only when
            // the result is SUCCESS.
            PollResult result = configureUsbPorts.OneShotPoll(stage.ToUsbVersion(), out usbPortId);

            // Results other than the three handled cases show nothing and just lead to another
            // poll below.
            switch (result)
            {
                case PollResult.DeviceError:
                    this.ShowDeviceErrorMessage();
                    break;

                case PollResult.WrongUsbVersion:
                    this.ShowWrongUsbVersionMessage();
                    break;

                case PollResult.DeviceFound:
                    // A detected port already captured as either source port is refused; the stage
                    // does not advance, so the operator retries the same stage.
                    if (this.stage.SideIsTaken(usbPortId, this.sourceUsb1Port, this.sourceUsb2Port))
                    {
                        MessageBox.Show(this, Strings.ConfigureUsbPortsDialog_errorTargetSameAsSource, DataSource.GetString(StringId.ErrorMsg), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        this.AssignUsbPortId(usbPortId);
                        // Assignment must come before GoNextStage, because AssignUsbPortId uses
                        // the current stage to pick the field and the label.
                        this.GoNextStage();

                        if (this.stage != Stage.FINISH)
                            this.PrepareForStage();
                        else
                            this.Finish();
                    }
                    break;
            }

            // Re-arms and restarts after every outcome except completion. Because MessageBox.Show
            // is modal and the timer was stopped on entry, polling resumes only after the operator
            // dismisses any warning.
            if (this.stage != Stage.FINISH)
            {
                this.configureUsbPorts.ArmOneshot();
                this.timerOneShotPoll.Start();
            }
        }

        /// <summary>
        /// Advances by incrementing the enum, so the walk follows the numeric order of Stage values
        /// until FINISH; subclasses may override this to change the sequence.
        /// </summary>
        protected virtual void GoNextStage()
        {
            this.stage++;
        }

        private void Finish()
        {
            // Clears the prompt and highlighting before saving, since there is no current stage
            // left to show.
            this.labelInstruction.Text = string.Empty;
            this.ClearBold();

            // Target ids that were never assigned are saved as empty strings; source ids are
            // converted directly with ToString.
            UsbPortsConfiguration.Set(
                this.sourceUsb1Port.ToString(),
                this.sourceUsb2Port.ToString(),
                this.targetUsb1Port != null ? this.targetUsb1Port.ToString() : string.Empty,
                this.targetUsb2Port != null ? this.targetUsb2Port.ToString() : string.Empty);

            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns timerOneShotPoll, so disposing it also releases the poll timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureUsbPortsDialog));
            this.timerOneShotPoll = new System.Windows.Forms.Timer(this.components);
            this.roundedDialog1 = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.buttonCancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.roundedPanel1 = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.labelTargetUsb2Port = new System.Windows.Forms.Label();
            this.labelTargetUsb2 = new System.Windows.Forms.Label();
            this.labelTargetUsb1Port = new System.Windows.Forms.Label();
            this.labelTargetUsb1 = new System.Windows.Forms.Label();
            this.labelSourceUsb2Port = new System.Windows.Forms.Label();
            this.labelSourceUsb2 = new System.Windows.Forms.Label();
            this.labelSourceUsb1Port = new System.Windows.Forms.Label();
            this.labelSourceUsb1 = new System.Windows.Forms.Label();
            this.labelInstruction = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.roundedDialog1.SuspendLayout();
            this.roundedPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerOneShotPoll
            // 
            this.timerOneShotPoll.Tick += new System.EventHandler(this.timerOneShotPoll_Tick);
            // 
            // roundedDialog1
            // 
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.buttonCancel);
            this.roundedDialog1.Controls.Add(this.roundedPanel1);
            this.roundedDialog1.Controls.Add(this.labelInstruction);
            this.roundedDialog1.Controls.Add(this.labelTitle);
            resources.ApplyResources(this.roundedDialog1, "roundedDialog1");
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.RoundedCornerRadius = 20;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.LightGray;
            this.roundedDialog1.TitleHeight = 40;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // roundedPanel1
            // 
            resources.ApplyResources(this.roundedPanel1, "roundedPanel1");
            this.roundedPanel1.Controls.Add(this.labelTargetUsb2Port);
            this.roundedPanel1.Controls.Add(this.labelTargetUsb2);
            this.roundedPanel1.Controls.Add(this.labelTargetUsb1Port);
            this.roundedPanel1.Controls.Add(this.labelTargetUsb1);
            this.roundedPanel1.Controls.Add(this.labelSourceUsb2Port);
            this.roundedPanel1.Controls.Add(this.labelSourceUsb2);
            this.roundedPanel1.Controls.Add(this.labelSourceUsb1Port);
            this.roundedPanel1.Controls.Add(this.labelSourceUsb1);
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.RoundedCornerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.roundedPanel1.RoundedCornerRadius = 20;
            // 
            // labelTargetUsb2Port
            // 
            resources.ApplyResources(this.labelTargetUsb2Port, "labelTargetUsb2Port");
            this.labelTargetUsb2Port.AutoEllipsis = true;
            this.labelTargetUsb2Port.Font = TouchUI.Default.MessageText;
            this.labelTargetUsb2Port.Name = "labelTargetUsb2Port";
            this.labelTargetUsb2Port.UseMnemonic = false;
            // 
            // labelTargetUsb2
            // 
            resources.ApplyResources(this.labelTargetUsb2, "labelTargetUsb2");
            this.labelTargetUsb2.Font = TouchUI.Default.MessageText;
            this.labelTargetUsb2.Name = "labelTargetUsb2";
            // 
            // labelTargetUsb1Port
            // 
            resources.ApplyResources(this.labelTargetUsb1Port, "labelTargetUsb1Port");
            this.labelTargetUsb1Port.AutoEllipsis = true;
            this.labelTargetUsb1Port.Font = TouchUI.Default.MessageText;
            this.labelTargetUsb1Port.Name = "labelTargetUsb1Port";
            this.labelTargetUsb1Port.UseMnemonic = false;
            // 
            // labelTargetUsb1
            // 
            resources.ApplyResources(this.labelTargetUsb1, "labelTargetUsb1");
            this.labelTargetUsb1.Font = TouchUI.Default.MessageText;
            this.labelTargetUsb1.Name = "labelTargetUsb1";
            // 
            // labelSourceUsb2Port
            // 
            resources.ApplyResources(this.labelSourceUsb2Port, "labelSourceUsb2Port");
            this.labelSourceUsb2Port.AutoEllipsis = true;
            this.labelSourceUsb2Port.Font = TouchUI.Default.MessageText;
            this.labelSourceUsb2Port.Name = "labelSourceUsb2Port";
            this.labelSourceUsb2Port.UseMnemonic = false;
            // 
            // labelSourceUsb2
            // 
            resources.ApplyResources(this.labelSourceUsb2, "labelSourceUsb2");
            this.labelSourceUsb2.Font = TouchUI.Default.MessageText;
            this.labelSourceUsb2.Name = "labelSourceUsb2";
            // 
            // labelSourceUsb1Port
            // 
            resources.ApplyResources(this.labelSourceUsb1Port, "labelSourceUsb1Port");
            this.labelSourceUsb1Port.AutoEllipsis = true;
            this.labelSourceUsb1Port.Font = TouchUI.Default.MessageText;
            this.labelSourceUsb1Port.Name = "labelSourceUsb1Port";
            this.labelSourceUsb1Port.UseMnemonic = false;
            // 
            // labelSourceUsb1
            // 
            resources.ApplyResources(this.labelSourceUsb1, "labelSourceUsb1");
            this.labelSourceUsb1.Font = TouchUI.Default.MessageText;
            this.labelSourceUsb1.Name = "labelSourceUsb1";
            // 
            // labelInstruction
            // 
            resources.ApplyResources(this.labelInstruction, "labelInstruction");
            this.labelInstruction.Font = TouchUI.Default.MessageText;
            this.labelInstruction.Name = "labelInstruction";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Font = TouchUI.Default.Titles;
            this.labelTitle.Name = "labelTitle";
            // 
            // ConfigureUsbPortsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog1);
            this.Name = "ConfigureUsbPortsDialog";
            this.roundedDialog1.ResumeLayout(false);
            this.roundedDialog1.PerformLayout();
            this.roundedPanel1.ResumeLayout(false);
            this.roundedPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
