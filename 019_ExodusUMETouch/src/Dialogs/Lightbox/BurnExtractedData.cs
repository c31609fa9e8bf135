/*
 * Burns one folder to a blank disc from a touch dialog. The Burn button checks the volume name,
 * the recorder and the media on the UI thread, then StartBurning runs the write on a new thread.
 * While it runs, MediaBurner raises progress events that BurnProgressUpdate turns into stage text,
 * time labels and a percentage; the same handler passes a confirmed cancel on to the burner. The
 * _cancelled flag links the Cancel confirmation to the burning thread, and _state is barred from
 * leaving for the length of the burn. After a successful, uncancelled run the folder may be
 * deleted and the disc ejected, depending on settings, and every error goes through ErrorHandling
 * to the log and a message box.
 */
namespace Exodus.UMETouch.Dialogs.Lightbox
{
    using System;
    using System.Windows.Forms;

    using IMAPI2;
    using IMAPI2.Interop;

    using Zalvetor.Exodus.UI.Controls;

    public class BurnExtractedData : LightboxDialog
    {
        #region fields
        /// <summary>
        /// Folder that is burned and, if the delete setting is on, removed after a successful burn.
        /// </summary>
        private string _path;
        /// <summary>
        /// May be null; when present it is told it cannot be left while a burn runs, and this is
        /// undone in StartBurning's finally block.
        /// </summary>
        private Exodus.Core.States.StateFinished _state;
        /// <summary>
        /// Last write action reported by the burner, or null before the first progress event of a
        /// run, so the first event always sets the stage text.
        /// </summary>
        private IMAPI_FORMAT2_DATA_WRITE_ACTION? _stage;
        /// <summary>
        /// Set on the UI thread when the user confirms a cancel, and read on the burning thread by
        /// the progress handler and by StartBurning's finally block.
        /// </summary>
        private bool _cancelled;
        #endregion

        #region properties
        protected override bool UseCenterLayoutEngine { get { return false; } }
        #endregion

        #region constats

        /// <summary>
        /// Error messagebox caption
        /// </summary>
        private string ErrorCaption = "Burning error";

        /// <summary>
        /// Cd/dvd drive not found error
        /// </summary>
        private string DriveNotFound = "CD/DVD drive not found.";

        /// <summary>
        ///  Burning stage form message
        /// </summary>
        private string BurningStage = "Burning stage: {0}...";

        /// <summary>
        /// Burning cancelled message
        /// </summary>
        private string BurningCancelled = "Burning cancelled by user.";

        /// <summary>
        /// Unexpected error form message
        /// </summary>
        private string UnexpectedError = "Unexpected error.";

        /// <summary>
        /// Time control format mask
        /// </summary>
        private string TimeMask = "HH:mm:ss";

        /// <summary>
        /// Max length of volume name string
        /// </summary>
        private int MaxVolumeNameLength = 16;

        #endregion

        #region constructor

        /// <summary>
        /// The default volume name from the timestamp pattern is 15 characters, so it passes the
        /// 16-character check in VerifyBurning unless the user lengthens it.
        /// </summary>
        public BurnExtractedData(Exodus.Core.States.StateFinished state, string path)
        {
            InitializeComponent();

            _state = state;
            _path = path;

            SetBeforeBurningState();

            labelUserPrompt.Text = string.Format(
                "Please insert an empty CD/DVD disk into CD/DVD drive and press '{0}' button to start extracted data burning.",
                buttonBurn.Text);

            textBoxVolumeName.InputText = DateTime.Now.ToString("yyyyMMdd_HHmmss");
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Checks run on the UI thread and can show message boxes directly; only the burn itself is
        /// moved to a new thread so the dialog stays responsive.
        /// </summary>
        private void buttonBurn_Click(object sender, EventArgs e)
        {
            try
            {
                if (!VerifyBurning())
                {
                    return;
                }

                // The thread is not joined or kept; StartBurning restores the controls itself when
                // it ends.
                new System.Threading.Thread(StartBurning).Start();
            }
            catch (Exception ex)
            {
                ErrorHandling(ex);
            }
        }

        /// <summary>
        /// Cancelling only raises a flag; the burner is stopped later, on its next progress event,
        /// by BurnProgressUpdate.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            YesNoDialog dlg = new YesNoDialog
            {
                Caption = labelCaption.Text,
                Message = string.Format(
                    "Are You sure to stop burning?{0}WARNING! It will render the disk unusable.",
                    Environment.NewLine)
            };

            // The flag is set only on an explicit Yes, so closing the confirmation any other way
            // leaves the burn running.
            dlg.Closed += (s, ev) =>
            {
                if (dlg.DialogResult == DialogResult.Yes)
                {
                    _cancelled = true;
                }
            };

            dlg.ShowDialog(App.MainWindow.DialogContainer);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region burning

        /// <summary>
        /// Resets the progress area and shows Burn instead of Cancel; it also re-enables Cancel,
        /// which the progress handler disables once a cancel has been sent.
        /// </summary>
        private void SetBeforeBurningState()
        {
            labelBurningProgress.Text = string.Empty;
            progressBarBurning.Value = 0;
            progressBarBurning.Visible = false;

            labelRemainingTime.Visible = false;
            labelRemainingTimeValue.Visible = false;
            labelTotalTime.Visible = false;
            labelTotalTimeValue.Visible = false;

            buttonCancel.Visible = false;
            buttonCancel.Enabled = true;

            buttonBurn.Visible = true;
        }

        /// <summary>
        /// After any run the volume name input is hidden, so a restarted burn reuses the name that
        /// was already entered.
        /// </summary>
        private void SetAfterBurningState()
        {
            SetBeforeBurningState();

            labelVolumeName.Visible = false;
            textBoxVolumeName.Visible = false;
        }

        /// <summary>
        /// Returns true only when the name fits, a recorder path is found and media detection
        /// returns without throwing; any exception is reported and blocks the burn.
        /// </summary>
        private bool VerifyBurning()
        {
            try
            {
                // Repeats the text box's own limit of 16, which is set in InitializeComponent.
                if (textBoxVolumeName.InputText.Length > MaxVolumeNameLength)
                {
                    MessageBoxDialog.ShowMessageBox(
                        App.MainWindow.DialogContainer,
                        ErrorCaption,
                        string.Format("Volume name can't be more than {0} symbols", MaxVolumeNameLength));

                    return false;
                }

                string path = MediaBurner.GetRecorderDrivePath();
                if (string.IsNullOrEmpty(path))
                {
                    MessageBoxDialog.ShowMessageBox(
                        App.MainWindow.DialogContainer,
                        ErrorCaption,
                        DriveNotFound);

                    return false;
                }

                MediaBurner.DetectMedia(true);

                return true;
            }
            catch (Exception ex)
            {
                ErrorHandling(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs on the thread started by buttonBurn_Click, so every control change is routed
        /// through GUI. The finally block always unlocks _state, unsubscribes the progress handler
        /// and restores the controls, whether the burn succeeded, failed or was cancelled.
        /// </summary>
        private void StartBurning()
        {
            // Stays false on success and on a user cancel; only a real failure sets it, which
            // skips the delete and eject steps.
            bool exceptionCatched = false;

            try
            {
                if (_state != null)
                {
                    _state.SetCanLeaveState(false);
                }

                this.GUI(() =>
                {
                    SetControlsStatus(false);

                    labelUserPrompt.Text = "Burning started...";
                    labelBurningProgress.Text = string.Empty;

                    progressBarBurning.Minimum = 0;
                    progressBarBurning.Maximum = 100;
                    // Marquee is used until the burner reports the data-writing action, when
                    // BurnProgressUpdate switches to Blocks.
                    progressBarBurning.Style = ProgressBarStyle.Marquee;
                    progressBarBurning.Visible = true;

                    labelRemainingTime.Visible = true;
                    labelRemainingTimeValue.Text = string.Empty;
                    labelRemainingTimeValue.Visible = true;
                    labelTotalTime.Visible = true;
                    labelTotalTimeValue.Text = string.Empty;
                    labelTotalTimeValue.Visible = true;
                });

                // Subscribed before Burn starts so no progress event is missed; it is removed in
                // the finally block so a later run does not add a second handler.
                MediaBurner.OnBurnProgressUpdate += BurnProgressUpdate;

                _stage = null;
                // Clears any flag left from a confirmation that arrived after the previous burn
                // had finished.
                _cancelled = false;
                // Burn blocks this thread; the success update below runs only if it returns
                // without throwing.
                MediaBurner.Burn(_path, "UFED", textBoxVolumeName.InputText);

                this.GUI(() =>
                {
                    progressBarBurning.Value = progressBarBurning.Maximum;
                    labelBurningProgress.Text = string.Empty;
                    labelUserPrompt.Text = "Burning completed successfully.";
                    // Burn stays disabled after a success, so SetAfterBurningState shows the
                    // button but it cannot start a second burn onto the finished disc.
                    buttonBurn.Enabled = false;
                });
            }
            catch (Exception ex)
            {
                // A MediaBurnerException carrying ECanceledByUser is not a failure: it shows no
                // error, and the cancel message comes from the finally block instead.
                if (!(ex is MediaBurnerException) || (ex as MediaBurnerException).Error != Error.ECanceledByUser)
                {
                    exceptionCatched = true;
                    this.GUI(() =>
                    {
                        labelUserPrompt.Text = string.Format(
                            "Burning process failed. See log for more information.{2}Press '{1}' button to restart the burning.",
                            BurningCancelled,
                            buttonBurn.Text,
                            Environment.NewLine);
                        labelBurningProgress.Text = string.Empty;
                    });

                    ErrorHandling(ex);
                }
            }
            finally
            {
                if (!exceptionCatched)
                {
                    // Delete and eject happen only when the burn neither failed nor was cancelled;
                    // a cancel reported through an exception still leaves _cancelled true and so
                    // skips them.
                    if (!_cancelled)
                    {
                        DeleteBurnedFolder();
                        EjectBurnedDisk();
                    }
                }

                if (_cancelled)
                {
                    labelUserPrompt.GUI(() =>
                    {
                        labelUserPrompt.Text = string.Format(
                            "{0} Press '{1}' button to restart the burning.",
                            BurningCancelled,
                            buttonBurn.Text);
                    });
                }

                if (_state != null)
                {
                    _state.SetCanLeaveState(true);
                }

                MediaBurner.OnBurnProgressUpdate -= BurnProgressUpdate;
                // Cleared after the cancel message is shown so the next run starts without a
                // pending cancel.
                _cancelled = false;

                this.GUI(() =>
                {
                    SetControlsStatus(true);
                    SetAfterBurningState();
                });
            }
        }

        /// <summary>
        /// Passing false disables Close and the volume name while a burn runs and swaps Burn for
        /// Cancel; passing true reverses both.
        /// </summary>
        private void SetControlsStatus(bool status)
        {
            labelVolumeName.Enabled = status;
            textBoxVolumeName.Enabled = status;
            buttonClose.Enabled = status;

            if (status)
            {
                buttonCancel.Visible = false;
                buttonBurn.Visible = true;
            }
            else
            {
                buttonBurn.Visible = false;
                buttonCancel.Visible = true;
            }
        }

        /// <summary>
        /// Called by MediaBurner for each progress report while Burn runs; errors are reported but
        /// not rethrown, so one bad report does not end the burn from here.
        /// </summary>
        private void BurnProgressUpdate(BurnData burnData)
        {
            try
            {
                // A confirmed cancel is acted on here: Cancel is disabled so it cannot be pressed
                // again, the write is cancelled and the rest of the report is ignored.
                if (_cancelled)
                {
                    this.GUI(() =>
                    {
                        labelBurningProgress.Text = BurningCancelled;
                        buttonCancel.Enabled = false;
                    });

                    MediaBurner.CancelWrite();

                    return;
                }

                // The stage label is rewritten only when the action changes, for example from
                // Validating Media to Writing data, and not on every report within one stage.
                if (!_stage.HasValue || _stage.HasValue && _stage.Value != burnData.currentAction)
                {
                    var stageName = string.Empty;
                    // Actions not listed here leave the name empty, so the label shows the stage
                    // format with no name.
                    switch (burnData.currentAction)
                    {
                        case IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_VALIDATING_MEDIA:
                            stageName = "Validating Media";
                            break;
                        case IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_FORMATTING_MEDIA:
                            stageName = "Formatting Media";
                            break;
                        case IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_INITIALIZING_HARDWARE:
                            stageName = "Initializing hardware";
                            break;
                        case IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_CALIBRATING_POWER:
                            stageName = "Calibrating power";
                            break;
                        case IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA:
                            stageName = "Writing data";
                            break;
                        case IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_FINALIZATION:
                            stageName = "Finalization";
                            break;
                        case IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_COMPLETED:
                            stageName = "Completed";
                            break;
                        case IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_VERIFYING:
                            stageName = "Verifying";
                            break;
                    }

                    labelBurningProgress.GUI(() =>
                    {
                        labelBurningProgress.Text = string.Format(BurningStage, stageName);
                    });
                }

                _stage = burnData.currentAction;

                var style = ProgressBarStyle.Marquee;
                if (burnData.currentAction == IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA)
                {
                    style = ProgressBarStyle.Blocks;
                }

                var span = TimeSpan.FromSeconds(burnData.remainingTime);
                // Only hours, minutes and seconds are kept, so the day part is dropped: 3725
                // seconds shows as 01:02:05, while 90000 seconds (25 hours) shows as 01:00:00.
                var remainingTime = new DateTime(1, 1, 1, span.Hours, span.Minutes, span.Seconds);

                span = TimeSpan.FromSeconds(burnData.totalTime);
                var totalTime = new DateTime(1, 1, 1, span.Hours, span.Minutes, span.Seconds);

                this.GUI(() =>
                {
                    progressBarBurning.Style = style;

                    labelRemainingTimeValue.Text = remainingTime.ToString(TimeMask);
                    labelTotalTimeValue.Text = totalTime.ToString(TimeMask);
                });

                // The percentage is set only while the task is writing and the action is writing
                // data; in the other stages the bar stays in marquee style and its value is not
                // used.
                if (burnData.task == BURN_MEDIA_TASK.BURN_MEDIA_TASK_WRITING &&
                    burnData.currentAction == IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA)
                {
                    // Fraction of sectors written so far; for example startLba 0, lastWrittenLba
                    // 4555 and sectorCount 10000 give 0.4555.
                    var perCent = (double)(burnData.lastWrittenLba - burnData.startLba) / (double)burnData.sectorCount;
                    // Rounds half up to a whole percent: 0.4555 * 100 + 0.5 = 46.05, truncated to
                    // 46.
                    var perCententInt = (int)Math.Truncate(perCent * 100 + .5);

                    progressBarBurning.GUI(() =>
                    {
                        progressBarBurning.Value = perCententInt;
                    });
                }
            }
            catch (Exception ex)
            {
                ErrorHandling(ex);
            }
        }

        #endregion

        #region finalized actions

        /// <summary>
        /// Runs only after a successful, uncancelled burn and only when the delete setting is on; a
        /// missing folder is skipped without error.
        /// </summary>
        private void DeleteBurnedFolder()
        {
            if (!Exodus.UMETouch.Properties.Settings.Default.DeleteExtractedDataAfterBurning)
            {
                return;
            }

            try
            {
                if (System.IO.Directory.Exists(_path))
                {
                    // Recursive, so all files and subfolders of the extracted data are removed.
                    System.IO.Directory.Delete(_path, true);

                    labelUserPrompt.GUI(() =>
                    {
                        // Appends to the success text rather than replacing it, so both lines stay
                        // visible.
                        labelUserPrompt.Text = string.Format(
                            "{0}{1}{2}",
                            labelUserPrompt.Text,
                            Environment.NewLine,
                            "Extracted data deleted successfully.");

                    });
                }
            }
            catch (Exception ex)
            {
                ErrorHandling(ex);
            }
        }

        /// <summary>
        /// Runs only after a successful, uncancelled burn and only when the eject setting is on; a
        /// failed eject is reported but does not change the burn result.
        /// </summary>
        private void EjectBurnedDisk()
        {
            if (!Exodus.UMETouch.Properties.Settings.Default.EjectDiskAfterBurning)
            {
                return;
            }

            try
            {
                MediaBurner.EjectMedia();
            }
            catch (Exception ex)
            {
                ErrorHandling(ex);
            }
        }

        #endregion

        #region helpers

        /// <summary>
        /// Called from both the UI thread and the burning thread, so the message box is shown
        /// through GUI. Burner errors are mapped to user text by error code; any other exception
        /// shows the generic unexpected error.
        /// </summary>
        private void ErrorHandling(Exception e)
        {
            var errorMessage = string.Empty;

            if (e is IMAPI2.MediaBurnerException)
            {
                var error = e as MediaBurnerException;

                switch (error.Error)
                {
                    case Error.EGeneralError:
                        errorMessage = UnexpectedError;
                        break;
                    case Error.EBurnDirectoryNameIsEmpty:
                        errorMessage = "Directory name to burn is empty.";
                        break;
                    case Error.EBurnDirectoryNotExist:
                        errorMessage = "Directory name to burn not found.";
                        break;
                    case Error.EBurnFileNameIsEmpty:
                        errorMessage = "File name to burn is empty.";
                        break;
                    case Error.EBurnFileNotExist:
                        errorMessage = "File name to burn not found.";
                        break;
                    case Error.EDiscRecorderNotFound:
                        errorMessage = DriveNotFound;
                        break;
                    case Error.EDiscRecorderInitError:
                        errorMessage = "CD/DVD drive initialization error.";
                        break;
                    case Error.EMediumSatusEmpty:
                        errorMessage = "CD/DVD drive is empty. Please insert an empty CD/DVD disk.";
                        break;
                    case Error.EMediumSatusBusy:
                        errorMessage = "CD/DVD drive is busy. Please wait a moment.";
                        break;
                    case Error.EMediumSatusUnsupported:
                        errorMessage = "CD/DVD drive contains unsupported media disk.";
                        break;
                    case Error.EMediumSatusNotEmpty:
                        errorMessage = "CD/DVD drive contains not empty media disk.";
                        break;
                    case Error.EMediumSatusNoRoom:
                        errorMessage = "There is not enought room on CD/DVD disk.";
                        break;
                    case Error.EBurningError:
                        errorMessage = "Burning process failed. See log for more information.";
                        break;
                    // Error codes without a case here are shown by their enum name, so new burner
                    // errors still produce a message.
                    default:
                        errorMessage = string.Format("Unsupported error '{0}'.", error.Error);
                        break;
                }
            }
            else
            {
                errorMessage = UnexpectedError;
            }

            // The full exception, including its stack trace, goes to the log, while the user sees
            // only the short mapped message.
            _log.ErrorFormat("Burning error: {0}\r\n{1}", errorMessage, e.ToString());

            this.GUI(() =>
            {
                MessageBoxDialog.ShowMessageBox(App.MainWindow.DialogContainer, ErrorCaption, errorMessage);
            });
        }


        #endregion

        #region designer

        private System.ComponentModel.IContainer components;
        private RoundedDialog roundedDialog;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label labelCaption;
        private SmoothLabel labelUserPrompt;
        private SmoothLabel labelBurningProgress;
        private SmoothProgressBar progressBarBurning;
        private DoubleBufferedFlowLayoutPanel flowLayoutPanelButtons;
        private ExodusButton buttonClose;
        private ExodusButton buttonBurn;
        private SmoothLabel labelVolumeName;
        private SmoothLabel labelTotalTime;
        private SmoothLabel labelRemainingTime;
        private InputTextBox textBoxVolumeName;
        private SmoothLabel labelTotalTimeValue;
        private SmoothLabel labelRemainingTimeValue;
        private ExodusButton buttonCancel;

        /// <summary>
        /// Disposes the component container that owns the two double-buffered layout panels, then
        /// lets the base class dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the dialog layout: caption, prompt, volume name, stage label and progress bar
        /// each span both columns, the total and remaining time rows pair a label with its value,
        /// and the button row holds Cancel, Burn and Close, with Burn and Cancel shown alternately.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BurnExtractedData));
            roundedDialog = new RoundedDialog();
            tableLayoutPanel = new DoubleBufferedTableLayoutPanel(components);
            labelCaption = new System.Windows.Forms.Label();
            labelUserPrompt = new SmoothLabel();
            labelVolumeName = new SmoothLabel();
            textBoxVolumeName = new InputTextBox();
            labelTotalTimeValue = new SmoothLabel();
            labelTotalTime = new SmoothLabel();
            labelRemainingTime = new SmoothLabel();
            labelRemainingTimeValue = new SmoothLabel();
            labelBurningProgress = new SmoothLabel();
            progressBarBurning = new SmoothProgressBar();
            flowLayoutPanelButtons = new DoubleBufferedFlowLayoutPanel(components);
            buttonCancel = new ExodusButton();
            buttonBurn = new ExodusButton();
            buttonClose = new ExodusButton();
            roundedDialog.SuspendLayout();
            tableLayoutPanel.SuspendLayout();
            flowLayoutPanelButtons.SuspendLayout();
            SuspendLayout();

            // roundedDialog
            resources.ApplyResources(roundedDialog, "roundedDialog");
            roundedDialog.ContentBackColor = System.Drawing.Color.White;
            roundedDialog.Controls.Add(tableLayoutPanel);
            roundedDialog.Name = "roundedDialog";
            roundedDialog.RoundedCornerRadius = 20;
            roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            roundedDialog.TitleHeight = 40;

            // tableLayoutPanel
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(labelCaption, 0, 0);
            tableLayoutPanel.Controls.Add(labelUserPrompt, 0, 1);
            tableLayoutPanel.Controls.Add(labelVolumeName, 0, 2);
            tableLayoutPanel.Controls.Add(textBoxVolumeName, 0, 3);
            tableLayoutPanel.Controls.Add(labelBurningProgress, 0, 4);
            tableLayoutPanel.Controls.Add(progressBarBurning, 0, 5);
            tableLayoutPanel.Controls.Add(labelTotalTime, 0, 6);
            tableLayoutPanel.Controls.Add(labelTotalTimeValue, 1, 6);
            tableLayoutPanel.Controls.Add(labelRemainingTime, 0, 7);
            tableLayoutPanel.Controls.Add(labelRemainingTimeValue, 1, 7);
            tableLayoutPanel.Controls.Add(flowLayoutPanelButtons, 0, 8);
            tableLayoutPanel.Name = "tableLayoutPanel";

            // labelCaption
            resources.ApplyResources(labelCaption, "labelCaption");
            tableLayoutPanel.SetColumnSpan(labelCaption, 2);
            labelCaption.Font = TouchUI.Default.Titles;
            labelCaption.Name = "labelCaption";
            labelCaption.UseMnemonic = false;

            // labelUserPrompt
            resources.ApplyResources(labelUserPrompt, "labelUserPrompt");
            tableLayoutPanel.SetColumnSpan(labelUserPrompt, 2);
            labelUserPrompt.Font = TouchUI.Default.MessageText;
            labelUserPrompt.Name = "labelUserPrompt";

            // labelVolumeName
            resources.ApplyResources(labelVolumeName, "labelVolumeName");
            tableLayoutPanel.SetColumnSpan(labelVolumeName, 2);
            labelVolumeName.Font = TouchUI.Default.MessageText;
            labelVolumeName.Name = "labelVolumeName";

            // textBoxVolumeName
            textBoxVolumeName.AllowedChars = null;
            textBoxVolumeName.BackColor = System.Drawing.SystemColors.Window;
            tableLayoutPanel.SetColumnSpan(textBoxVolumeName, 2);
            resources.ApplyResources(textBoxVolumeName, "textBoxVolumeName");
            textBoxVolumeName.ForeColor = System.Drawing.SystemColors.Window;
            textBoxVolumeName.InputText = "";
            textBoxVolumeName.InvalidCharErrorFormat = null;
            textBoxVolumeName.IsAsteriskMode = false;
            textBoxVolumeName.MaxLength = 16;
            textBoxVolumeName.MaxLengthError = null;
            textBoxVolumeName.MinLength = 0;
            textBoxVolumeName.MinLengthError = null;
            textBoxVolumeName.Name = "textBoxVolumeName";
            textBoxVolumeName.ReadOnly = false;
            textBoxVolumeName.TextFont = new System.Drawing.Font("Tahoma", 12F);

            // labelTotalTimeValue
            resources.ApplyResources(labelTotalTimeValue, "labelTotalTimeValue");
            labelTotalTimeValue.Font = TouchUI.Default.MessageText;
            labelTotalTimeValue.Name = "labelTotalTimeValue";

            // labelTotalTime
            resources.ApplyResources(labelTotalTime, "labelTotalTime");
            labelTotalTime.Font = TouchUI.Default.MessageText;
            labelTotalTime.Name = "labelTotalTime";

            // labelRemainingTime
            resources.ApplyResources(labelRemainingTime, "labelRemainingTime");
            labelRemainingTime.Font = TouchUI.Default.MessageText;
            labelRemainingTime.Name = "labelRemainingTime";

            // labelRemainingTimeValue
            resources.ApplyResources(labelRemainingTimeValue, "labelRemainingTimeValue");
            labelRemainingTimeValue.Font = TouchUI.Default.MessageText;
            labelRemainingTimeValue.Name = "labelRemainingTimeValue";

            // labelBurningProgress
            resources.ApplyResources(labelBurningProgress, "labelBurningProgress");
            tableLayoutPanel.SetColumnSpan(labelBurningProgress, 2);
            labelBurningProgress.Font = TouchUI.Default.MessageText;
            labelBurningProgress.Name = "labelBurningProgress";

            // progressBarBurning
            tableLayoutPanel.SetColumnSpan(progressBarBurning, 2);
            resources.ApplyResources(progressBarBurning, "progressBarBurning");
            progressBarBurning.Name = "progressBarBurning";

            // flowLayoutPanelButtons
            resources.ApplyResources(flowLayoutPanelButtons, "flowLayoutPanelButtons");
            tableLayoutPanel.SetColumnSpan(flowLayoutPanelButtons, 2);
            flowLayoutPanelButtons.Controls.Add(buttonCancel);
            flowLayoutPanelButtons.Controls.Add(buttonBurn);
            flowLayoutPanelButtons.Controls.Add(buttonClose);
            flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";

            // buttonCancel
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.MinimumSize = new System.Drawing.Size(100, 0);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Click += buttonCancel_Click;

            // buttonBurn
            resources.ApplyResources(buttonBurn, "buttonBurn");
            buttonBurn.MinimumSize = new System.Drawing.Size(100, 0);
            buttonBurn.Name = "buttonBurn";
            buttonBurn.Click += buttonBurn_Click;

            // buttonClose
            resources.ApplyResources(buttonClose, "buttonClose");
            buttonClose.MinimumSize = new System.Drawing.Size(100, 0);
            buttonClose.Name = "buttonClose";
            buttonClose.Click += buttonClose_Click;

            // BurnExtractedData
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(roundedDialog);
            Name = "BurnExtractedData";
            resources.ApplyResources(this, "$this");
            roundedDialog.ResumeLayout(false);
            roundedDialog.PerformLayout();
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            flowLayoutPanelButtons.ResumeLayout(false);
            flowLayoutPanelButtons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
