/*
 * Shows per-file copy progress and feeds the read or write stage of the shared time estimator,
 * chosen by the side given to the constructor. Callers set Title and TotalFileCount, then call
 * NewFile for each file and SetFileProgressPosition as bytes move. Both calls move themselves onto
 * the UI thread, and a NewFile made before the handle exists is stored and replayed in
 * OnHandleCreated. Sizes of finished files pile up in _totalBytes, so the stage's DataDone is
 * completed bytes plus the current file's position. HideDialog hides the panel, finishes a running
 * stage and clears the counters for the next run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.UMETouch.GenesisUI
{
    [DesignTimeVisibleAttribute(false)]
    [ToolboxItemAttribute(false)]
    public class MultimediaOperationDialog : UserControl, IMultimediaOperationDialog
    {
        /// <summary>
        /// Must be set before ShowDialog or HideDialog, since both call into it without a null
        /// check.
        /// </summary>
        public Dialogs.UserInteraction.IDialogOwner Owner { get; set; }

        /// <summary>
        /// Running file counter, used only while showMmCounters is true; NewFile advances it by one
        /// unless the caller passes a nonzero number, and HideDialog resets it to zero.
        /// </summary>
        private ulong fileNumber = 0;
        /// <summary>
        /// Set through TotalFileCount; zero makes the label show only the number, without " /
        /// total".
        /// </summary>
        private ulong fileCount = 0;

        private readonly Side _side;
        /// <summary>
        /// Sum of the sizes of files already finished; it is the base that the current file's
        /// position is added to for DataDone.
        /// </summary>
        private ulong _totalBytes;
        /// <summary>
        /// Size of the current file, used as the divisor for bar progress and as the end-of-file
        /// test.
        /// </summary>
        private ulong _lastFileSize;
        /// <summary>
        /// Compared with the next file number so a repeated NewFile for the same file does not add
        /// its size twice.
        /// </summary>
        private ulong _lastFileNumber;

        /// <summary>
        /// Side.In selects the read stage and any other side the write stage; the result may be
        /// null, so every use checks it.
        /// </summary>
        DynamicLearnedTimedStage TimeStage
        {
            get { return _side == Side.In ? TimeEstimator.Instance.MultimediaReadStage : TimeEstimator.Instance.MultimediaWriteStage; }
        }

        public MultimediaOperationDialog(Side side)
            : base()
        {
            DoubleBuffered = true;

            InitializeComponent();

            _side = side;

            labelFileNumberCaption.Text = string.Format("{0}:", DataSource.GetString(StringId.StringIDMd_File));
            labelProgressCaption.Text = string.Format("{0}:", DataSource.GetString(StringId.StringIDMd_Progress));

            labelTitle.Text = string.Empty;
            labelFileName.Text = string.Empty;
            labelFileNumber.Text = string.Empty;
            ProgressEnabled = true;

            AdaptResolution();
        }

        private void AdaptResolution()
        {
        }

        /// <summary>
        /// The getter reads only the caption, so caption and bar stay in step only if they are
        /// changed through this setter.
        /// </summary>
        private bool ProgressEnabled
        {
            get { return labelProgressCaption.Visible; }
            set
            {
                labelProgressCaption.Visible = value;
                progressBar.Visible = value;
            }
        }

        #region IMultimediaOperationDialog Implementation

        public void ShowDialog()
        {
            Owner.Show(this);
        }

        public void HideDialog()
        {
            Owner.Hide(this);
            fileNumber = 0;
            fileCount = 0;

            if (TimeStage != null && TimeStage.IsRunning)
            {
                // Finish is queued with BeginInvoke, so it runs on the UI thread after HideDialog
                // has already reset the counters below.
                BeginInvoke((MethodInvoker)TimeStage.Finish);
            }

            _totalBytes = 0;
            _lastFileSize = 0;
            _lastFileNumber = 0;
        }

        /// <summary>
        /// Skips the assignment when the text is unchanged, so the label is not redrawn for
        /// nothing.
        /// </summary>
        private static void SetText(Control ctrl, string text)
        {
            if (ctrl.Text != text)
            {
                ctrl.Text = text;
            }
        }

        public string Title
        {
            set
            {
                if (InvokeRequired)
                {
                    // Invoke blocks the calling thread until the label is updated.
                    Invoke(new SetControlTextHandler(SetText), new object[] { labelTitle, value });
                }
                else
                {
                    labelTitle.Text = value;
                }
                // Counting in NewFile is on only while the title equals the localized Writing or
                // Reading text; any other title switches it off.
                showMmCounters = (value == DataSource.GetString(StringId.StringIDMd_Writing) || value == DataSource.GetString(StringId.StringIDMd_Reading));
            }
        }

        /// <summary>
        /// Only the latest early NewFile is kept, so earlier calls made before the handle exists
        /// are overwritten.
        /// </summary>
        private MultimediaOperationDialog.NewFileInfo pendingNewFile = null;

        protected override void OnHandleCreated(System.EventArgs e)
        {
            if (pendingNewFile != null)
            {
                // Replayed before base.OnHandleCreated, once the handle exists so NewFile no
                // longer defers.
                NewFile(pendingNewFile.fileName, pendingNewFile.fileSize, pendingNewFile.optionalFileNumber, pendingNewFile.initialFileProgressPosition);
                pendingNewFile = null;
            }

            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Clamps to int's range, e.g. 3,000,000,000 gives int.MaxValue.
        /// </summary>
        private static int CapLongToMaxInt(ulong value)
        {
            return (value < int.MaxValue) ? (int)value : int.MaxValue;
        }

        private class NewFileInfo
        {
            public string fileName;
            public ulong fileSize;
            public ulong optionalFileNumber;
            public ulong initialFileProgressPosition;
        }

        private delegate void NewFileHandler(string fileName, ulong fileSize, ulong optionalFileNumber, ulong initialFileProgressPosition);

        #endregion

        public void NewFile(string fileName, ulong fileSize, ulong optionalFileNumber, ulong initialFileProgressPosition)
        {
            // The handle test comes first because Invoke cannot be used before the handle exists.
            if (!IsHandleCreated)
            {
                pendingNewFile = new NewFileInfo() { fileName = fileName, fileSize = fileSize, optionalFileNumber = optionalFileNumber, initialFileProgressPosition = initialFileProgressPosition };
                return;
            }
            else if (InvokeRequired)
            {
                Invoke(new NewFileHandler(NewFile), new object[] { fileName, fileSize, optionalFileNumber, initialFileProgressPosition });
                return;
            }

            if (showMmCounters)
            {
                // E.g. fileNumber 4, optionalFileNumber 0 and fileCount 10 give fileNumber 5 and
                // the text "5 / 10".
                fileNumber = optionalFileNumber != 0 ? optionalFileNumber : fileNumber + 1;
                labelFileNumber.Text = fileCount != 0 ? string.Format("{0} / {1}", fileNumber, fileCount) : fileNumber.ToString();
            }
            else
            {
                labelFileNumber.Text = optionalFileNumber != 0 ? optionalFileNumber.ToString() : string.Empty;
            }
            labelFileName.Text = fileName;

            if (TimeStage != null)
            {
                // A stage paused at the end of the last file is resumed; otherwise this is the
                // first file and the stage starts.
                if (TimeStage.IsRunning)
                {
                    TimeStage.Resume();
                }
                else
                {
                    TimeStage.Start();
                }

                // On a new file the previous file's size counts as done: file 1 of 100 bytes, then
                // NewFile for file 2 gives DataDone 100; a repeat call with number 2 adds nothing,
                // while number 0 always adds.
                if (optionalFileNumber == 0 || optionalFileNumber != _lastFileNumber)
                {
                    _totalBytes += _lastFileSize;
                }
                TimeStage.DataDone = _totalBytes;
            }
            _lastFileNumber = optionalFileNumber;
            _lastFileSize = fileSize;

            // With no size there is no fraction to show, so the bar switches to marquee.
            if (fileSize != 0)
            {
                if (progressBar.Style != ProgressBarStyle.Blocks)
                {
                    progressBar.Style = ProgressBarStyle.Blocks;
                }

                progressBar.Value = 0;
                // One bar unit per pixel; with a width of 175 the update step is 175 / 60 = 2.
                progressBar.Maximum = progressBar.Width;
                _minProgressBarUpdateValue = progressBar.Maximum / 60;
                _prevPosition = 0;

                SetFileProgressPosition(initialFileProgressPosition, true);
            }
            else
            {
                if (progressBar.Style != ProgressBarStyle.Marquee)
                {
                    progressBar.Style = ProgressBarStyle.Marquee;
                }
            }
        }

        /// <summary>
        /// Updating the progress bar on every write is too slow, so it is only updated when the position
        /// has moved by at least this value. It is 1/60 of the maximum, about 1.6%
        /// </summary>
        private int _minProgressBarUpdateValue;

        /// <summary>
        /// Last position shown by the progress bar
        /// </summary>
        private int _prevPosition;

        public void SetFileProgressPosition(ulong fileProgressPosition, bool forceUpdate)
        {
            if (_lastFileSize > 0 && !forceUpdate) // otherwise divison by zero
            {
                // Throttle on the caller's thread: size 1000, Maximum 175, position 10 gives 1, a
                // move of 1 below step 2, so it is skipped; reaching the file's size always passes
                // the second test.
                int currentPosition = (int)(((double)fileProgressPosition / _lastFileSize) * progressBar.Maximum);
                if (_prevPosition == currentPosition)
                {
                    return;
                }
                if (currentPosition - _prevPosition < _minProgressBarUpdateValue && fileProgressPosition < _lastFileSize)
                {
                    return;
                }
            }

            // Before the handle exists the position only updates the stored file, so the replay
            // starts from it.
            if (!IsHandleCreated)
            {
                if (pendingNewFile != null)
                {
                    pendingNewFile.initialFileProgressPosition = fileProgressPosition;
                }

                return;
            }

            if (InvokeRequired)
            {
                // BeginInvoke does not wait, so frequent progress calls do not block the copying
                // thread.
                BeginInvoke(new SetFileProgressPositionHandler(SetFileProgressPosition), new object[] { fileProgressPosition, forceUpdate });
                return;
            }

            if (TimeStage != null)
            {
                TimeStage.DataDone = _totalBytes + fileProgressPosition;
                // Pausing at the file's end keeps the gap until the next NewFile out of the
                // estimate; NewFile resumes the stage.
                if (fileProgressPosition >= _lastFileSize )
                {
                    TimeStage.Pause();
                }
            }
            if (_lastFileSize > 0) // otherwise divison by zero
            {
                int value = (int)(((double)fileProgressPosition / _lastFileSize) * progressBar.Maximum);
                    // Clamped because a position past the file's size would give a value above
                    // Maximum.
                    if (value < progressBar.Minimum) value = progressBar.Minimum;
                    if (value > progressBar.Maximum) value = progressBar.Maximum;

                    progressBar.Value = value;
                    _prevPosition = value;
            }
        }

        private delegate void SetFileProgressPositionHandler(ulong fileProgressPosition, bool forceUpdate);

        public UInt32 ReadRate
        {
            set
            {
            }
        }

        public UInt32 WriteRate
        {
            set
            {
            }
        }

        /// <summary>
        /// Always sets the read stage total, whichever side this panel serves.
        /// </summary>
        public UInt64 ReadTotalSize
        {
            set
            {
                if (TimeEstimator.Instance.MultimediaReadStage != null)
                {
                    TimeEstimator.Instance.MultimediaReadStage.TotalData = value;
                }
            }
        }

        public UInt64 WriteTotalSize
        {
            set
            {
                if (TimeEstimator.Instance.MultimediaWriteStage != null)
                {
                    TimeEstimator.Instance.MultimediaWriteStage.TotalData = value;
                }
            }
        }

        #region IDisposable Support

        /// <summary>
        /// HideDialog clears this, so it must be set again for each run.
        /// </summary>
        public UInt64 TotalFileCount { set { fileCount = value; } }

        private bool showMmCounters = false;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        ///<summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelProgressCaption = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.tableLayoutPanel = new DoubleBufferedTableLayoutPanel();
            this.labelTitle = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.labelFileNumber = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.labelFileNumberCaption = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.labelFileName = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.doubleBufferedTableLayoutPanel1 = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel(this.components);
            this.progressBar = new Zalvetor.Exodus.UI.Controls.SmoothProgressBar();
            this.tableLayoutPanel.SuspendLayout();
            this.doubleBufferedTableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelProgressCaption
            // 
            this.labelProgressCaption.AutoSize = true;
            this.labelProgressCaption.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelProgressCaption.Font = TouchUI.Default.MessageText;
            this.labelProgressCaption.Location = new System.Drawing.Point(3, 0);
            this.labelProgressCaption.Name = "labelProgressCaption";
            this.labelProgressCaption.Size = new System.Drawing.Size(163, 19);
            this.labelProgressCaption.TabIndex = 8;
            this.labelProgressCaption.Text = "[Localized: Progress]:";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.labelFileNumber, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.labelFileNumberCaption, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.labelFileName, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.doubleBufferedTableLayoutPanel1, 0, 4);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 6;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(350, 140);
            this.tableLayoutPanel.TabIndex = 10;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.tableLayoutPanel.SetColumnSpan(this.labelTitle, 2);
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTitle.Font = TouchUI.Default.MessageText;
            this.labelTitle.Location = new System.Drawing.Point(3, 0);
            this.labelTitle.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(344, 19);
            this.labelTitle.TabIndex = 8;
            this.labelTitle.Text = "[Title will be here]";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelFileNumber
            // 
            this.labelFileNumber.AutoSize = true;
            this.labelFileNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelFileNumber.Font = TouchUI.Default.MessageText;
            this.labelFileNumber.Location = new System.Drawing.Point(135, 21);
            this.labelFileNumber.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.labelFileNumber.Name = "labelFileNumber";
            this.labelFileNumber.Size = new System.Drawing.Size(212, 19);
            this.labelFileNumber.TabIndex = 6;
            this.labelFileNumber.Text = "file number will be here";
            // 
            // labelFileNumberCaption
            // 
            this.labelFileNumberCaption.AutoSize = true;
            this.labelFileNumberCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelFileNumberCaption.Font = TouchUI.Default.MessageText;
            this.labelFileNumberCaption.Location = new System.Drawing.Point(3, 21);
            this.labelFileNumberCaption.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.labelFileNumberCaption.Name = "labelFileNumberCaption";
            this.labelFileNumberCaption.Size = new System.Drawing.Size(126, 19);
            this.labelFileNumberCaption.TabIndex = 5;
            this.labelFileNumberCaption.Text = "[Localized: File]:";
            // 
            // labelFileName
            // 
            this.labelFileName.AutoEllipsis = true;
            this.tableLayoutPanel.SetColumnSpan(this.labelFileName, 2);
            this.labelFileName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelFileName.Font = TouchUI.Default.MessageText;
            this.labelFileName.Location = new System.Drawing.Point(3, 42);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(344, 38);
            this.labelFileName.TabIndex = 7;
            this.labelFileName.Text = "file name will be here";
            // 
            // doubleBufferedTableLayoutPanel1
            // 
            this.doubleBufferedTableLayoutPanel1.AutoSize = true;
            this.doubleBufferedTableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.doubleBufferedTableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel.SetColumnSpan(this.doubleBufferedTableLayoutPanel1, 2);
            this.doubleBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.doubleBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.doubleBufferedTableLayoutPanel1.Controls.Add(this.progressBar, 1, 0);
            this.doubleBufferedTableLayoutPanel1.Controls.Add(this.labelProgressCaption, 0, 0);
            this.doubleBufferedTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.doubleBufferedTableLayoutPanel1.Location = new System.Drawing.Point(0, 80);
            this.doubleBufferedTableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.doubleBufferedTableLayoutPanel1.Name = "doubleBufferedTableLayoutPanel1";
            this.doubleBufferedTableLayoutPanel1.RowCount = 1;
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.doubleBufferedTableLayoutPanel1.Size = new System.Drawing.Size(350, 19);
            this.doubleBufferedTableLayoutPanel1.TabIndex = 10;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar.Location = new System.Drawing.Point(172, 0);
            this.progressBar.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(175, 19);
            this.progressBar.TabIndex = 9;
            // 
            // MultimediaOperationDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "MultimediaOperationDialog";
            this.Size = new System.Drawing.Size(350, 140);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.doubleBufferedTableLayoutPanel1.ResumeLayout(false);
            this.doubleBufferedTableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Holds designer components; Dispose releases it when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelProgressCaption;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelFileNumber;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelFileNumberCaption;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelFileName;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelTitle;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel doubleBufferedTableLayoutPanel1;
        private Zalvetor.Exodus.UI.Controls.SmoothProgressBar progressBar;
    }
}
