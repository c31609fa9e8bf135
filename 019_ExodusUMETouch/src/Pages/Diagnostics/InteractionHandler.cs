/*
 * Base for diagnostics interaction handlers that show a dialog with an optional timeout. Handle
 * casts the request to T, runs the Clear hook, builds the dialog through CreateDialog, starts a
 * one-shot timer and shows the dialog. Whether the dialog is closed by the user or by the timer,
 * the Closed handler stops the timer and passes the subclass's status to onFinished. The timer and
 * the latest dialog are held in fields shared by every call.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using Exodus.Connector;
using Exodus.Core;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Timer = System.Timers.Timer;
using System.Timers;
using Exodus.Types;

using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    public abstract class InteractionHandler<T> : IInteractionHandler, IDisposable
        where T : InteractionBase
    {
        private Timer _timer;
        private LightboxDialog _dialog;

        protected abstract LightboxDialog CreateDialog(T interaction);
        protected abstract InteractionStatus Handle(T interaction, Action<InteractionResultBase> setResult, LightboxDialog dialog);

        protected InteractionHandler()
        {
            // timer to detect interaction timeout
            _timer = new Timer();
            _timer.Elapsed += OnTimeElapsed;
            // AutoReset false makes the timer fire once per interaction instead of every interval.
            _timer.AutoReset = false;
        }

        public bool CanHandle(InteractionBase interaction)
        {
            return interaction is T;
        }

        public void Handle(InteractionBase interaction, Action<InteractionResultBase> setResult, Control parent, Action<InteractionStatus> onFinished)
        {
            // Throws InvalidCastException if called for an interaction that CanHandle rejects.
            var typedInteraction = (T)interaction;

            Clear();

            if (_dialog != null)
            {
                // cleanup previous dialog
                _dialog.Dispose();
            }

            _dialog = CreateDialog(typedInteraction);
            // Runs for user closes and timeout closes alike; the subclass reads the dialog's
            // DialogResult to tell them apart.
            _dialog.Closed += (dlg, result) =>
                {
                    // stop timer immediately
                    StopTimer();

                    // handle interaction result
                    onFinished(Handle(typedInteraction, setResult, dlg));
                };

            // start timer
            StartTimer(interaction.TimeoutMilliseconds);

            _dialog.ShowDialog(parent);
        }

        public void Dispose()
        {
            if (_dialog != null)
            {
                // cleanup dialog
                _dialog.Dispose();
            }

            // cleanup timer
            _timer.Elapsed -= OnTimeElapsed;
            _timer.Dispose();
        }

        protected virtual void Clear()
        {
        }

        private void StartTimer(long intercationTimeout)
        {
            // A timeout of zero or less starts no timer, so the dialog stays open until the user
            // closes it. A value of 30000 gives a single Elapsed after 30 seconds.
            if (intercationTimeout > 0)
            {
                _timer.Interval = intercationTimeout;
                _timer.Start();
            }
        }

        private void StopTimer()
        {
            _timer.Stop();
        }

        private void OnTimeElapsed(object sender, ElapsedEventArgs e)
        {
            if (_dialog != null)
            {
                // Elapsed is raised on a thread-pool thread, so the close is marshalled to the
                // dialog's UI thread and skipped if the dialog was disposed in the meantime.
                _dialog.Invoke((MethodInvoker)(() =>
                {
                    if (!_dialog.IsDisposed)
                    {
                        // close dialog (callback must stop timer)
                        _dialog.Close();
                    }
                }));
            }
        }
    }
}
