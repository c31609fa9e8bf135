/*
 * Binds settings models to Windows Forms controls and supplies the helpers that the settings
 * screens share. Each Init helper copies the model's Visible and Enabled flags onto a control and
 * fills the control from the model. It then subscribes in both directions: edits in the control
 * write back to the model, and the model's Changed event refreshes the control. The formatter
 * classes turn list items into button text for ExodusDropdown pickers. AsyncJobDialog pairs an
 * IAsyncJob with a WaitDialog, moves the job's callbacks onto the dialog's UI thread, closes the
 * dialog and re-raises Done or Error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Interop;
using Exodus.Connector;
using Exodus.Types;
using ConfigurationEnums = Exodus.Types.ConfigurationEnums;
using Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.View
{
    public static class WiringUtils
    {
        /// <summary>
        /// Each read builds a new formatter; these formatters have no fields, so a fresh instance
        /// behaves the same as a shared one.
        /// </summary>
        public static LanguageBoardFormatter LanguagesBoardFormatter { get { return new LanguageBoardFormatter(); } }
        public static CableAndTipFormatter CablesAndTipsFormatter { get { return new CableAndTipFormatter(); } }        

        public class LanguageBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                if (item is CultureInfo)
                {
                    var culture = item as CultureInfo;
                    // The native name is title-cased and the English name added in brackets, e.g.
                    // fr-FR gives "Français (France) (French (France))".
                    text = string.Format("{0} ({1})", culture.TextInfo.ToTitleCase(culture.NativeName), culture.EnglishName);
                }
                else
                {
                    // Items that are not cultures fall back to their own ToString text.
                    text = item.ToString();
                }
                image = null;
            }
        }
        public class CableAndTipFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                // The item is unboxed as a CableTipMappingOption, and the button shows the Name of
                // the DisplayNameAttribute that GetAttribute returns for it.
                text = ((CableTipMappingOption)item).GetAttribute<DisplayNameAttribute>().Name;
                image = null;
            }
        }
        public class ReportingClientAppFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                // The assertion reports an item of the wrong type before the unboxing cast below
                // runs.
                Trace.Assert(item is ConfigurationEnums.ReportingClientApp, "item is not ReportingClientApp");
                var app = (ConfigurationEnums.ReportingClientApp)item;

                switch (app)
                {
                    case ConfigurationEnums.ReportingClientApp.ReportManager:
                        text = "Report Manager/Physical Analyzer";
                        break;
                    case ConfigurationEnums.ReportingClientApp.LA:
                        text = "Logical Analyzer/Physical Analyzer";
                        break;
                    // Values without a case still get a visible label, "Unexpected value "
                    // followed by the item.
                    default:
                        text = "Unexpected value " + item;
                        break;
                }
                image = null;
            }
        }
        public class ChannelTraceStateFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                Trace.Assert(item is ConfigurationEnums.TraceState, "item is not TraceState");
                var tracestate = (ConfigurationEnums.TraceState)item;

                switch (tracestate)
                {
                    case ConfigurationEnums.TraceState.Disabled:
                        text = Strings.ChannelTraceState_Disabled;
                        break;
                    // The Enabled state is shown with the ChannelTraceState_Blocking text.
                    case ConfigurationEnums.TraceState.Enabled:
                        text = Strings.ChannelTraceState_Blocking;
                        break;
                    default:
                        text = "Unexpected value " + item;
                        break;
                }
                image = null;
            }
        }
        
        /// <summary>
        /// Runs an IAsyncJob behind a non-cancelable WaitDialog. Init, directly or through
        /// InitLongOperation, must come before Start. Done and Error are raised on the dialog's
        /// thread, after the dialog has closed.
        /// </summary>
        public class AsyncJobDialog<TRet>
        {
            public event Action<object> Done;

            public event Action<object, Exception> Error;

            private IAsyncJob<TRet> _asyncJob;

            private WaitDialog _longOpDialog;

            /// <summary>
            /// The getter asserts that Init has created the dialog, so any use before Init trips
            /// Trace.Assert.
            /// </summary>
            private WaitDialog LongOpDialog
            {
                get
                {
                    Trace.Assert(_longOpDialog != null, "Wait Dialog for wait operation is not initialized");
                    return _longOpDialog;
                }
                set
                {
                    _longOpDialog = value;
                }
            }

            public void Init(string waitMessage, IAsyncJob<TRet> asyncJob)
            {
                _asyncJob = asyncJob;

                // The dialog is built before the job events are wired, because the wiring reads
                // LongOpDialog to choose the progress bar style.
                LongOpDialog = ConstructLongOpDialog(waitMessage);

                WireAsyncJobEvents(_asyncJob);
            }

            private void WireAsyncJobEvents(IAsyncJob<TRet> asyncJob)
            {
                if (LongOpDialog == null)
                    return;

                asyncJob.Done += (state) => { OnDone(state); };
                asyncJob.Error += (state, error) => { OnError(state, error); };
                // Jobs that report progress drive the bar with their values; the others get a
                // marquee, since no percentage ever arrives.
                if (asyncJob.ReportsProgress)
                {
                    asyncJob.Progress += (state, progress) => { OnProgress(progress); };
                }
                else
                {
                    LongOpDialog.ProgressBarStyle = ProgressBarStyle.Marquee;
                }
            }
            
            private void OnProgress(int progress)
            {
                // Job callbacks may arrive on a worker thread. Invoke re-enters the same method on
                // the dialog's thread, where InvokeRequired is false and the control is updated.
                if (LongOpDialog.InvokeRequired)
                    LongOpDialog.Invoke(new Action(() => { OnProgress(progress); }));
                else
                    LongOpDialog.Progress = progress;
            }

            private void OnDone(object state)
            {
                if (LongOpDialog.InvokeRequired)
                {
                    LongOpDialog.Invoke(new Action(() => { OnDone(state); }));
                }
                else
                {
                    // The dialog is closed before Done is raised, so the subscriber runs with the
                    // wait dialog already gone.
                    LongOpDialog.Close();
                    if (Done != null)
                        Done(state);
                }
            }

            private void OnError(object state, Exception error)
            {
                if (LongOpDialog.InvokeRequired)
                {
                    LongOpDialog.Invoke(new Action(() => { OnError(state, error); }));
                }
                else
                {
                    // As in OnDone, the dialog is closed before the error is passed on to Error
                    // subscribers.
                    LongOpDialog.Close();
                    if (Error != null)
                        Error(state, error);
                }
            }

            public void Start(object initialState, Form parentForm)
            {
                // The dialog is shown owned by parentForm, then the job is started with
                // initialState.
                LongOpDialog.ShowDialog(parentForm);
                _asyncJob.Start(initialState);
            }

            private WaitDialog ConstructLongOpDialog(string waitMessage)
            {
                return new WaitDialog()
                {
                    Message = waitMessage,
                    ShowProgress = true,
                    Cancelable = false
                };
            }

        }

        /// <summary>
        /// Binds a checkbox to a bool setting in both directions. invertValue is XORed at every
        /// step, e.g. model true with invertValue true shows the box unchecked.
        /// </summary>
        public static void InitCheckboxProperty(CheckBox checkboxCtrl, SettingsValue<bool> model, bool invertValue)
        {
            checkboxCtrl.Visible = model.Visible;
            checkboxCtrl.Enabled = model.Enabled;
            checkboxCtrl.Checked = model.Value ^ invertValue;
            checkboxCtrl.CheckedChanged += (sender, e) =>
            {
                // The same XOR undoes the inversion, so unchecking an inverted box stores true.
                model.Value = checkboxCtrl.Checked ^ invertValue;
            };
            model.Changed += () =>
            {
                // In WinForms, assigning Checked its current value raises no CheckedChanged, so
                // this refresh writes back to the model only when the box state actually changes.
                checkboxCtrl.Checked = model.Value ^ invertValue;
            };
        }

        public static void InitCheckboxProperty(this CheckBox checkboxCtrl, SettingsValue<bool> model)
        {
            InitCheckboxProperty(checkboxCtrl, model, false);
        }

        public static void InitSingleItemSelectorProperty<T>(this Label ctrlPropCaption, string selectDialogCaption, ExodusDropdown ddlCtrl, SingleItemSelector<T> model)
        {
            InitSingleItemSelectorProperty(ctrlPropCaption, selectDialogCaption, ddlCtrl, model, null);
        }

        public static void InitSingleItemSelectorProperty<T>(this Label ctrlPropCaption, string selectDialogCaption, ExodusDropdown ddlCtrl, SingleItemSelector<T> model, ITsButtonsBoardCustomFormatter customFormatter)
        {
            // The default handler casts the dropdown's SelectedItem to T and stores it as the
            // model's selection.
            InitSingleItemSelectorProperty(ctrlPropCaption, selectDialogCaption, ddlCtrl, model, () => { model.SelectedItem = (T)ddlCtrl.SelectedItem; }, customFormatter);
        }

        public static void InitSingleItemSelectorProperty<T>(Label ctrlPropCaption, string selectDialogCaption, ExodusDropdown ddlCtrl, SingleItemSelector<T> model, Action onSelectedItemChanged, ITsButtonsBoardCustomFormatter customFormatter)
        {
            ddlCtrl.Visible = model.Visible;
            ddlCtrl.Enabled = model.Enabled;
            // A hidden or disabled dropdown is neither filled nor wired, so its selection never
            // reaches the model.
            if (ddlCtrl.Visible && ddlCtrl.Enabled)
            {
                InitDropDownList(selectDialogCaption, ddlCtrl, model.Items, model.SelectedItem, onSelectedItemChanged, customFormatter);
            }
            // The caption label follows the dropdown's visibility and ignores its enabled state.
            ctrlPropCaption.Visible = ddlCtrl.Visible;
        }

        public static void InitDropDownList<T>(string selectDialogCaption, ExodusDropdown ddlCtrl, IEnumerable<T> items, T selectedItem, Action OnSelectedItemChanged, ITsButtonsBoardCustomFormatter customFormatter)
        {
            ddlCtrl.InitDropdown(selectDialogCaption, items, selectedItem, customFormatter);
            // Each call adds another handler, which runs the callback on every selection change.
            ddlCtrl.SelectedItemChanged += delegate
            {
                OnSelectedItemChanged();
            };
        }

        public static void InitLabelProperty(Label lblCtrl, SettingsValue<string> model)
        {
            InitLabelProperty(lblCtrl, model, null);
        }

        public static void InitLabelProperty(Label lblCtrl, SettingsValue<string> model, Func<bool> postProcessing)
        {
            lblCtrl.Visible = model.Visible;
            lblCtrl.Enabled = model.Enabled;
            // A null or empty setting is shown as empty text.
            lblCtrl.Text = string.IsNullOrEmpty(model.Value) ? string.Empty : model.Value;

            // postProcessing runs after the text is set, both here and after each change, and its
            // bool result is ignored.
            if (postProcessing != null)
                postProcessing();

            model.Changed += () =>
            {
                lblCtrl.Text = string.IsNullOrEmpty(model.Value) ? string.Empty : model.Value;

                if (postProcessing != null)
                    postProcessing();
            };
        }

        /// <summary>
        /// Returns a dialog whose job events are already wired, ready for Start.
        /// </summary>
        public static AsyncJobDialog<TRet> InitLongOperation<TRet>(string caption, IAsyncJob<TRet> asyncJob)
        {
            var longOpDialog = new AsyncJobDialog<TRet>();
            longOpDialog.Init(caption, asyncJob);
            return longOpDialog;
        }

        public static UserTextDialog ConstructPasswordRequiredDialog()
        {
            // Builds the password prompt, which uses the same incorrect-length message for both
            // the minimum and maximum length errors. AdditionalChars lists the symbols allowed
            // besides the Mask setting.
            return new UserTextDialog()
            {
                Caption = Strings.SettingsModel_PasswordDialog_Caption,
                Message = Strings.SettingsModel_PasswordDialog_Message,
                MinLengthError = Strings.SettingsModel_PasswordDialog_IncorrectPasswordLength,
                MaxLengthError = Strings.SettingsModel_PasswordDialog_IncorrectPasswordLength,
                Mask = 4103,
                AdditionalChars = "~!@#$%^&*()_+-={}[]|?/><'\\",
            };
        }

        public static MessageBoxDialog ConstructMessageBoxDialog(string caption, string message)
        {
            // Only the caption and message are set; every other property keeps the dialog's
            // defaults.
            return new MessageBoxDialog()
            {
                Caption = caption,
                Message = message,
            };
        }

    }

}
