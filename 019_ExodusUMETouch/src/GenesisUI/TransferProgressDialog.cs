/*
 * Shows transfer progress inside a host owned by an IDialogOwner, and feeds byte counts to the
 * time estimator's multimedia read or write stage, chosen by the side. SetContentTypes first
 * builds the plan: a total item count that becomes the progress bar maximum, a total estimated
 * time, and up to three content groups. TotalFileCount then picks the group whose item count
 * matches, which sets the time per item. Each NewFile or CurrentEntry call advances the bar one
 * step and subtracts that time from the remaining estimate. SetFileProgressPosition reports bytes
 * within the current file, and HideDialog resets the counters and clears the plan once every group
 * has been announced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Types;
using Exodus.UMETouch.Dialogs.UserInteraction;
using Exodus.Core.Helpers;

namespace Exodus.UMETouch.GenesisUI
{
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]

    public partial class TransferProgressDialog : UserControl, ITransferProgressDialog, IPhoneBookOperationDialog, IMultimediaOperationDialog, IAsyncIndicationDialog, IBaseDialog
    {
        protected static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds the arguments of a NewFile call made before the window handle exists, so that
        /// OnHandleCreated can replay it; only the latest such call is kept.
        /// </summary>
        class NewFileInfo
        {
            public string fileName;
            public UInt64 fileSize;
            public UInt64 optionalFileNumber;
            public UInt64 initialFileProgressPosition;
        }

        IDialogOwner _owner;
        readonly Side _side;
        /// <summary>
        /// Number of the current file, either taken from the caller or counted up by NewFile;
        /// fileCount is zero while no total is known.
        /// </summary>
        UInt64 fileNumber;
        UInt64 fileCount;
        /// <summary>
        /// Sum of the sizes of files already finished, used as the byte base for the time stage's
        /// DataDone.
        /// </summary>
        UInt64 _totalBytes;
        UInt64 _lastFileSize;
        UInt64 _lastFileNumber;
        /// <summary>
        /// Last bar-scale position computed for the current file; calls that would give the same
        /// position return early.
        /// </summary>
        int _prevPosition;
        int _minProgressBarUpdateValue;
        NewFileInfo pendingNewFile = null;
        IEnumerable<ContentTypeCheckBoxIdentifier> contentTypes;
        private ContentTypeCheckBoxIdentifier currentContent;
        private TimeSpan totalEstTime;
        private TimeSpan curEstTime;
        private TimeSpan curItemEstTime;
        /// <summary>
        /// Content groups not yet matched by TotalFileCount; HideDialog keeps the plan while this
        /// is above zero.
        /// </summary>
        private int contentsCount;
        private Dictionary<EMemoryContentMask, ContentTypeCheckBoxIdentifier> content;

        private DynamicLearnedTimedStage TimeStage
        {
            get
            {
                // The source side reads from its handset and any other side writes, so each
                // instance drives only one stage of the estimator.
                return _side == Side.Source ? TimeEstimator.Instance.MultimediaReadStage : TimeEstimator.Instance.MultimediaWriteStage;
            }
        }

        public TransferProgressDialog(IDialogOwner owner, Side side)
            : base()
        {
            // Set before InitializeComponent so the child controls are created on a
            // double-buffered surface.
            DoubleBuffered = true;
            InitializeComponent();

            _side = side;
            _owner = owner;
            // Clears the designer placeholder texts until real values arrive.
            labelTitle.Text = string.Empty;
            labelFileName.Text = string.Empty;
            labelFileNumber.Text = string.Empty;
            labelFileNumberCaption.Text = string.Empty;
            labelProgressCaption.Text = string.Empty;

            AdaptResolution();
        }

        public void ShowDialog()
        {
            // TransferProgressDialog is no an actual window.
            // So ShowDialog and HideDialog also don't actually change visibility of this control.
            // Visibility is handled by IDialogOwner.Show and IDialogOwner.Hide methods

            _owner.Show(this);
        }

        public void HideDialog()
        {
            _owner.Hide(this);
            fileNumber = 0;
            fileCount = 0;

            // Queued with BeginInvoke rather than called directly, so Finish runs later on the
            // control's message loop.
            if (TimeStage != null && TimeStage.IsRunning)
                BeginInvoke((MethodInvoker)TimeStage.Finish);

            _totalBytes = 0;
            _lastFileSize = 0;
            _lastFileNumber = 0;

            // Between content groups the plan and the remaining estimate survive the hide, so the
            // countdown goes on across groups; only after the last group is everything dropped.
            if (contentsCount == 0)
            {
                contentTypes = null;
                currentContent = new ContentTypeCheckBoxIdentifier();
                totalEstTime = TimeSpan.Zero;
                curEstTime = TimeSpan.Zero;
                curItemEstTime = TimeSpan.Zero;
                content = null;
            }
        }

        public string Title
        {
            set
            {
                this.GUI(() => labelTitle.Text = value);
            }
        }

        public string Message
        {
            set
            {
                this.GUI(() =>
                    {
                        // A plain message takes the file name's place and blanks the item number
                        // and its caption, which CurrentContent sets again.
                        labelFileName.Text = value;
                        labelFileNumberCaption.Text = string.Empty;
                        labelFileNumber.Text = string.Empty;
                    });
            }
        }


        protected override void OnHandleCreated(EventArgs e)
        {
            if (pendingNewFile != null)
            {
                // Replays a NewFile call that arrived before the handle existed, so its number,
                // name and byte accounting are not lost.
                NewFile(pendingNewFile.fileName, pendingNewFile.fileSize, pendingNewFile.optionalFileNumber, pendingNewFile.initialFileProgressPosition);
                pendingNewFile = null;
            }
            base.OnHandleCreated(e);
        }

        private static int CapLongToMaxInt(UInt64 value)
        {
            if (value >= Int32.MaxValue)
                return Int32.MaxValue;
            else
                return (int)value;
        }

        private delegate void NewFileHandler(string fileName, UInt64 fileSize, UInt64 optionalFileNumber, UInt64 initialFileProgressPosition);

        public void NewFile(string fileName, UInt64 fileSize, UInt64 optionalFileNumber, UInt64 initialFileProgressPosition)
        {
            if (!IsHandleCreated)
            {
                pendingNewFile = new NewFileInfo { fileName = fileName, fileSize = fileSize, optionalFileNumber = optionalFileNumber, initialFileProgressPosition = initialFileProgressPosition };
                return;
            }
            this.GUI(() =>
            {
                // A non-zero number from the caller wins; zero means count up, e.g. three calls
                // with zero show 1, 2 and 3.
                fileNumber = optionalFileNumber != 0 ? optionalFileNumber : ++fileNumber;
                labelFileNumber.Text = fileCount != 0 ? string.Format("{0} / {1}", fileNumber, fileCount) : fileNumber.ToString();
                labelFileName.Text = fileName;
                if (TimeStage != null)
                {
                    // The stage is paused when a file completes, so for the next file it is
                    // resumed rather than started again.
                    if (TimeStage.IsRunning)
                        TimeStage.Resume();
                    else
                        TimeStage.Start();
                    // The previous file's size is added only when the file number changes or is
                    // unnumbered, so a repeated call for the same file does not count its bytes
                    // twice. Example: file 1 of 100 bytes, then NewFile for file 2 gives DataDone
                    // 100, and a second call for file 2 leaves it at 100.
                    if (optionalFileNumber == 0 || optionalFileNumber != _lastFileNumber)
                    {
                        _totalBytes += _lastFileSize;
                    }
                    TimeStage.DataDone = _totalBytes;
                }
                _lastFileNumber = optionalFileNumber;
                _lastFileSize = fileSize;
                _prevPosition = 0;
                // Each new file is one item, so the bar moves one step.
                UpdateProgressBar();
            });
        }

        private delegate void SetFileProgressPositionHandler(UInt64 fileProgressPosition, bool forceUpdate);

        public void SetFileProgressPosition(UInt64 fileProgressPosition, bool forceUpdate)
        {
            // Throttle applied before any marshaling, so positions that would not move the bar
            // cost nothing. Example: a 200-byte file with a Maximum of 50 and position 100 gives
            // 25.
            if (_lastFileSize > 0 && !forceUpdate)
            {
                int value = (int)((((double)fileProgressPosition) / _lastFileSize) * progressBar.Maximum);
                if (_prevPosition == value)
                    return;

                if (value - _prevPosition < _minProgressBarUpdateValue)
                    return;
            }


            if (!IsHandleCreated)
            {
                // Before the handle exists the position is folded into the pending file, and the
                // rest is skipped.
                if (pendingNewFile != null)
                    pendingNewFile.initialFileProgressPosition = fileProgressPosition;

                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new SetFileProgressPositionHandler(SetFileProgressPosition), fileProgressPosition, forceUpdate);
                return;
            }
            
            if (TimeStage != null)
            {
                // Progress inside a file is added to the bytes of finished files; reaching the
                // file size pauses the stage until NewFile resumes it.
                TimeStage.DataDone = _totalBytes + fileProgressPosition;
                if (fileProgressPosition >= _lastFileSize)
                    TimeStage.Pause();
            }

            if (_lastFileSize > 0)
            {
                int value = (int)((((double)fileProgressPosition) / _lastFileSize) * progressBar.Maximum);
                // Clamped to the bar's range, since a position past the file size would give a
                // value above Maximum.
                if (value < progressBar.Minimum) value = progressBar.Minimum;
                if (value > progressBar.Maximum) value = progressBar.Maximum;
                _prevPosition = value;
            }
        }

        public uint ReadRate 
        {
            set { }
        }

        public uint WriteRate
        {
            set { }
            
        }

        public UInt64 ReadTotalSize
        {
            set
            {
                // Both stages are fed whatever the side, because the estimator instance is shared.
                if (TimeEstimator.Instance.MultimediaReadStage != null)
                    TimeEstimator.Instance.MultimediaReadStage.TotalData = value;
            }
        }

        public UInt64 WriteTotalSize
        {
            set 
            {
                if (TimeEstimator.Instance.MultimediaWriteStage != null)
                    TimeEstimator.Instance.MultimediaWriteStage.TotalData = value;
            }
        }

        public UInt64 TotalFileCount
        {
            set
            {
                fileCount = value;
                if (this.contentTypes != null)
                {
                    // A group is recognized by its item count equalling the new total, e.g. a
                    // total of 15 picks a merged multimedia group of 10 plus 5 items. If no count
                    // matches, the current group stays and contentsCount is unchanged.
                    ContentTypeCheckBoxIdentifier specificContent = content.Values.FirstOrDefault(c => c.ItemCount == (int)value);
                    if (!specificContent.Equals(default(ContentTypeCheckBoxIdentifier)))
                    {
                        this.CurrentContent = specificContent;
                        contentsCount--;
                    }
                }
            }
        }

        public int TotalEntries
        {
            set
            {
                // Entries are counted like files, so the same group matching applies; the count is
                // then shown in the file name label.
                TotalFileCount = (UInt64)value;
                this.GUI(() => labelFileName.Text = value.ToString());
            }
        }

        public int CurrentEntry
        {
            set
            {
                // Shows the entry as "value / total"; with no total known it falls back to the
                // file number.
                this.GUI(() => labelFileNumber.Text = fileCount != 0 ? string.Format("{0} / {1}", value, fileCount) : fileNumber.ToString());
                UpdateProgressBar();
            }
        }

        public Range CurrentRange
        {
            set { }
        }

        public string ItemStr
        {
            set
            {
            }
        }

        public string TotalItemsStr
        {
            set
            {
            }
        }

        public ContentTypeCheckBoxIdentifier CurrentContent
        {
            get { return currentContent; }
            set
            {
                currentContent = value;
                curEstTime = currentContent.EstimatedTime;
                if (currentContent.ItemCount == 0)
                {
                    curItemEstTime = curEstTime;
                }
                else
                {
                    // The group estimate is spread evenly over its items. Example: 10 minutes for
                    // 120 items gives 600 / 120 = 5 seconds per item.
                    double curTotalSec = curEstTime.Days * 86400.0 + curEstTime.Hours * 3600 + curEstTime.Minutes * 60 + curEstTime.Seconds;
                    double curItemTotalSec = curTotalSec / currentContent.ItemCount;
                    curItemEstTime = TimeSpan.FromSeconds(curItemTotalSec);
                }
                Title = currentContent.LocalizedText;
                this.GUI(() =>
                {
                    // Both phone book kinds are counted as contacts, all other kinds as files.
                    if (currentContent.ContentType == EMemoryContentMask.PhoneBook || currentContent.ContentType == EMemoryContentMask.PhoneBookOnSim)
                    {
                        labelFileNumberCaption.Text = string.Format("{0}:", DataSource.GetString(StringId.FrmPBCheckProgressCaptionContact));
                    }
                    else
                    {
                        labelFileNumberCaption.Text = string.Format("{0}:", DataSource.GetString(StringId.FrmPBMcTransferProgressCaptionFile));
                    }
                });
            }
        }

        public void SetContentTypes(IEnumerable<ContentTypeCheckBoxIdentifier> contentTypes)
        {
            this.contentTypes = contentTypes;

            int counter = 0;
            totalEstTime = TimeSpan.Zero;

            // All is used only to visit every element; the lambda always returns true, so the
            // whole sequence is summed.
            this.contentTypes.All((c) =>
                {
                    counter += (int)c.ItemCount;
                    totalEstTime = totalEstTime.Add(c.EstimatedTime);
                    return true;
                });

            content = new Dictionary<EMemoryContentMask, ContentTypeCheckBoxIdentifier>();
            {
                ContentTypeCheckBoxIdentifier phoneBook = this.contentTypes.FirstOrDefault(c => c.ContentType == EMemoryContentMask.PhoneBook);
                if (!phoneBook.Equals(default(ContentTypeCheckBoxIdentifier)))
                {
                    content.Add(phoneBook.ContentType, phoneBook);
                }
                ContentTypeCheckBoxIdentifier phoneBookOnSIM = this.contentTypes.FirstOrDefault(c => c.ContentType == EMemoryContentMask.PhoneBookOnSim);
                if (!phoneBookOnSIM.Equals(default(ContentTypeCheckBoxIdentifier)))
                {
                    content.Add(phoneBookOnSIM.ContentType, phoneBookOnSIM);
                }
                // Every type with a bit in common with the Memory mask counts as multimedia; they
                // are merged into one group keyed by the first one's type, with its own text only
                // when there is a single such type.
                List<ContentTypeCheckBoxIdentifier> multimedias = this.contentTypes.Where(c => ((int)c.ContentType & (int)EMemoryContentMask.Memory) > (int)EMemoryContentMask.None).ToList();
                if (multimedias.Count > 0)
                {
                    ContentTypeCheckBoxIdentifier multimedia = new ContentTypeCheckBoxIdentifier()
                    {
                        ContentType = multimedias[0].ContentType
                    };
                    if (multimedias.Count == 1)
                    {
                        multimedia.LocalizedText = multimedias[0].LocalizedText;
                    }
                    else
                    {
                        multimedia.LocalizedText = Strings.TransferProgressDialog_Multimedia;
                    }
                    multimedias.ForEach(m =>
                    {
                        multimedia.ItemCount += m.ItemCount;
                        multimedia.EstimatedTime = multimedia.EstimatedTime.Add(m.EstimatedTime);
                    });
                    content.Add(multimedia.ContentType, multimedia);
                }
            }
            // One per group, so TotalFileCount can match each group once before HideDialog clears
            // the plan.
            contentsCount = content.Count;

            // If the total arrived before the content types, it is applied again now so that the
            // current group is chosen.
            if (fileCount > 0)
                TotalFileCount = fileCount;

            this.GUI(() =>
                {
                    progressBar.Minimum = 0;
                    // The bar counts items across all groups, not bytes.
                    progressBar.Maximum = counter;
                    progressBar.Value = progressBar.Minimum;
                    labelProgressCaption.Text = GetEstimatedTimeAsString(totalEstTime);
                });
        }

        private void AdaptResolution()
        {
        }

        private void UpdateProgressBar()
        {
            // Without a plan there is neither a bar range nor an estimate to advance.
            if (contentTypes == null)
                return;
            this.GUI(() =>
                {
                    try
                    {
                        // The step stops at Maximum, while the remaining time keeps decreasing
                        // with each item.
                        if (progressBar.Value < progressBar.Maximum)
                            progressBar.Value += 1;
                        totalEstTime = totalEstTime.Subtract(curItemEstTime);
                        labelProgressCaption.Text = GetEstimatedTimeAsString(totalEstTime);
                    }
                    catch (Exception ex)
                    {
                        // Any exception raised while updating is logged here and not passed on
                        // from the callback.
                        _log.Error("Error on UpdateProgressBar", ex);
                    }
                });
        }

        private string GetEstimatedTimeAsString(TimeSpan timespan)
        {
            return FormatHelpers.GetEstimatedTimeAsString(timespan, true, true);
        }

    }
}
