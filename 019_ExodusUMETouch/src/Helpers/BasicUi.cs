/*
 * The user interface that a running operation talks to (IUICallback), as the transfer page gives
 * it. Message boxes are shown in the page's dialog container and the operation's thread waits for
 * the key the user presses, which GetLastPressedKey then reports; a timed message closes by itself.
 * The per-side progress dialogs are no windows: as their IDialogOwner this class puts each one into
 * the side panel that SetPanels registered for it, and takes it out again. Subclasses supply the
 * dialogs of each side and forward counters and selections to their state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Types;
using Exodus.UMETouch.Dialogs.UserInteraction;
using Exodus.UMETouch.GenesisUI;
using HelpProvider = Exodus.Connector.HelpProvider;
using MessageBox = Exodus.UMETouch.GenesisUI.MessageBox;

namespace Exodus.UMETouch.Helpers
{
    public abstract class BasicUi : IUICallback, IDialogOwner, IDisposable
    {
        private const VirtualKey NoKey = unchecked((VirtualKey)(-1));

        protected static readonly ILog _log = LogManager.GetLogger(typeof(BasicUi));

        /// <summary>
        /// Raised when an operation asks the user whether to retry, skip or abort.
        /// </summary>
        public static event Action WaitingForRetrySkipAbort;

        /// <summary>
        /// The side panel that each progress dialog is shown in, filled by the subclasses' SetPanels.
        /// </summary>
        protected readonly Dictionary<Control, Control> _dialogToContainer = new Dictionary<Control, Control>();

        private Control _parentForm;
        private VirtualKey _lastPressedKey = NoKey;

        public event Action SourceParentChanged;
        public event Action TargetParentChanged;

        public abstract Control GetSourceDialog();

        public abstract Control GetTargetDialog();

        public abstract IPhoneBookOperationDialog GetPBOperationDialog(Side side);

        public abstract IMultimediaOperationDialog GetMMOperationDialog(Side side);

        public abstract IAsyncIndicationDialog GetAsyncOperationDialog(Side side);

        public abstract void UpdateContentSelection(EMemoryContentMask contentType, bool isSelected);

        /// <summary>
        /// The control that message boxes are shown in, and the side panels of the dialogs.
        /// </summary>
        public virtual void SetPanels(Control parentForm, Control source, Control target)
        {
            _parentForm = parentForm;
        }

        /// <summary>
        /// Shows the message with one button per key and waits until the user presses one.
        /// </summary>
        public virtual VirtualKey ShowMessageBox(Side side, UIString title, UIString message, ButtonInfo[] keys, HelpProvider helpProvider, bool beep = false)
        {
            if (keys != null && keys.Any(k => k.virtualKey == VirtualKey.DiagnosticsRetry))
            {
                var handler = WaitingForRetrySkipAbort;
                if (handler != null)
                {
                    handler();
                }
            }

            var pressed = NoKey;
            using (var keyPressed = new ManualResetEvent(false))
            {
                _parentForm.GUI(() =>
                {
                    var messageBox = new MessageBox(side, title, message, keys ?? new ButtonInfo[0], helpProvider, true);
                    messageBox.VkPressed += (box, vk) =>
                    {
                        pressed = vk;
                        box.Close();
                        keyPressed.Set();
                    };
                    messageBox.ShowDialog(_parentForm);
                });

                // An operation asks from its own thread, which waits here. Asked on the UI thread,
                // the wait keeps the messages flowing so that the box can be answered.
                if (_parentForm.InvokeRequired)
                {
                    keyPressed.WaitOne();
                }
                else
                {
                    while (!keyPressed.WaitOne(50))
                    {
                        Application.DoEvents();
                    }
                }
            }

            _lastPressedKey = pressed;
            return pressed;
        }

        /// <summary>
        /// Shows the message for showDuration milliseconds without waiting for it.
        /// </summary>
        public virtual void ShowMessageBox(Side side, UIString title, UIString message, int showDuration, bool beep)
        {
            _parentForm.GUI(() => new MessageBox(title, message, showDuration).ShowDialog(_parentForm));
        }

        public virtual void ShowHelp(UIString title, HelpProvider helpProvider, bool beep)
        {
            _parentForm.GUI(() => new HelpDialog(title, helpProvider).ShowDialog(_parentForm));
        }

        /// <summary>
        /// The key pressed in the last message box, or -1 when none was.
        /// </summary>
        public virtual VirtualKey GetLastPressedKey()
        {
            var key = _lastPressedKey;
            _lastPressedKey = NoKey;
            return key;
        }

        public virtual void UpdateContentCounters(EMemoryContentMask eContentMask, long count, long totalSize)
        {
        }

        public virtual void SetTargetFreeSpace(ulong freeSpace)
        {
        }

        public virtual void ContinueDontCancel()
        {
        }

        public virtual bool IsCancellationStarted()
        {
            return false;
        }

        /// <summary>
        /// Whether the content types of the records are to be transferred; all are, unless a
        /// subclass asks its state.
        /// </summary>
        public virtual bool GetContentTypeSelection(ContentTypeInfo[] records)
        {
            return true;
        }

        public void Show(Control dialog)
        {
            Control container;
            if (!_dialogToContainer.TryGetValue(dialog, out container))
            {
                _log.Error("No panel registered for dialog " + dialog.Name);
                return;
            }

            container.GUI(() =>
            {
                dialog.Dock = DockStyle.Fill;
                if (dialog.Parent != container)
                {
                    container.Controls.Add(dialog);
                }
                dialog.Show();
                dialog.BringToFront();
            });
        }

        public void Hide(Control dialog)
        {
            dialog.GUI(() =>
            {
                if (dialog.Parent != null)
                {
                    dialog.Parent.Controls.Remove(dialog);
                }
            });
        }

        protected void OnSourceParentChanged()
        {
            var handler = SourceParentChanged;
            if (handler != null)
            {
                handler();
            }
        }

        protected void OnTargetParentChanged()
        {
            var handler = TargetParentChanged;
            if (handler != null)
            {
                handler();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
