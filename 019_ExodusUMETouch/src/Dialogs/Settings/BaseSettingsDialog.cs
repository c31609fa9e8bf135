using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Controls.Dialogs;
using Exodus.UMETouch.Controls;
using Exodus.UMETouch.Properties;
using log4net;

namespace Exodus.UMETouch.Dialogs.Settings
{
    public abstract partial class BaseSettingsDialog
    {
        #region Members

        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly PopUp _popup;

        #endregion

        #region Events

        protected event EventHandler Save;
        protected event EventHandler<CancelEventArgs> Saving;
        protected event EventHandler<CancelEventArgs> Canceling;

        #endregion

        #region Constructor

        public BaseSettingsDialog()
        {
            InitializeComponent();
            _popup = new PopUp();
            _popup.Closed += OnClosed;
            settingsTab.Save += OnSave;
            settingsTab.Cancel += OnCancel;
            InitTabs();
        }

        #endregion Constructor

        #region Events handlers

        private void OnClosed()
        {
            settingsTab.Save -= OnSave;
            settingsTab.Cancel -= OnCancel;
            Saving = null;
            Canceling = null;
        }

        #endregion Events handlers

        #region Initialization

        private void InitTabs()
        {
            var resources = GetSettingsResources();
            settingsTab.SaveText = resources.GetString("buttonOk.Text");
            settingsTab.CancelText = resources.GetString("buttonCancel.Text");
            InitTabs(resources);
        }

        protected abstract ComponentResourceManager GetSettingsResources();

        protected abstract void InitTabs(ComponentResourceManager resources);

        protected void AddControlAndApplyResources<T>(string controlName, ComponentResourceManager resources, string header,
            string automationPropertiesId,
            bool isAllowed = false, Action<T> initControl = null)
            where T : System.Windows.Forms.UserControl, new()
        {
            settingsTab.AddTabItem(new SettingsTabItem(() =>
            {
                Log.DebugFormat("Loading Settings tab: {0}", controlName);

                T control;
                control = new T {Name = controlName};
                control.SuspendDrawing();
                control.SuspendLayout();
                resources.ApplyResources(control, control.Name);
                if (initControl != null)
                {
                    initControl(control);
                }
                control.ResumeLayout();
                control.ResumeDrawing();
                var host = new System.Windows.Forms.Integration.WindowsFormsHost {Child = control};
                Action<PopUp> onPopupShowed = popup =>
                    {
                        if (popup != _popup)
                        {
                            host.Visibility = Visibility.Hidden;
                        }
                    };
                Action<PopUp> onPopupClosed = popup => { host.Visibility = Visibility.Visible; };
                PopUp.PopupShowed += onPopupShowed;
                PopUp.PopupClosed += onPopupClosed;
                _popup.Showing += () => { host.Visibility = Visibility.Visible; };
                _popup.Closed += () =>
                {
                    Log.DebugFormat("Disposing Settings tab: {0}", controlName);

                    PopUp.PopupShowed -= onPopupShowed;
                    PopUp.PopupClosed -= onPopupClosed;

                    if (host.Child != null && !host.Child.IsDisposed)
                    {
                        host.Child.Dispose();
                    }
                    host.Child = null;
                };
                return host;
            })
            {Header = resources.GetString(header) ?? header, IsAllowed = isAllowed, AutomationPropertiesId = automationPropertiesId});
        }

        protected void AddControl<T>(string header, string controlName, string automationPropertiesId, bool isAllowed = false,
            Action<T> initControl = null)
            where T : FrameworkElement, new()
        {
            controlName = controlName.Replace(" ", string.Empty);
            automationPropertiesId = automationPropertiesId.Replace(" ", string.Empty);
            settingsTab.AddTabItem(new SettingsTabItem(() =>
                    {
                        Log.DebugFormat("Loading Settings tab: {0}", controlName);
                        var control = new T {Name = controlName};
                        if (initControl != null)
                        {
                            initControl(control);
                        }

                        _popup.Closed += () =>
                            {
                                Log.DebugFormat("Disposing Settings tab: {0}", controlName);
                                var disposable = control as IDisposable;
                                if (disposable != null)
                                {
                                    disposable.Dispose();
                                }
                            };

                        return control;
                    })
                {
                    Header = header,
                    IsAllowed = isAllowed,
                    AutomationPropertiesId = automationPropertiesId
                });
        }

        #endregion

        #region EventHanlders

        private void OnCancel(object sender, EventArgs eventArgs)
        {
            if (IsCanceled(Canceling))
            {
                Log.Debug("Exiting (cancel) was canceled, form will stay opend.");
            }
            else
            {
                _popup.Close();
            }
        }

        private void OnSave(object sender, EventArgs eventArgs)
        {
            if (IsCanceled(Saving))
            {
                Log.Debug("Saving was canceled, form will stay opend.");
                return;
            }

            var handle = Save;
            if (handle != null)
            {
                handle(this, EventArgs.Empty);
            }

            Properties.Settings.Default.Save();
            Exodus.Core.Properties.Settings.Default.Save();

            Log.Debug("Settings saved.");
            _popup.Close();
        }

        private bool IsCanceled(EventHandler<CancelEventArgs> handler)
        {
            bool isCanceled = false;
            if (handler != null)
            {
                var eventArgs = new CancelEventArgs();
                handler(this, eventArgs);
                isCanceled = eventArgs.Cancel;
            }
            return isCanceled;
        }

        #endregion

        #region Dialog methods

        public void Dispose()
        {
            _popup.Close();
        }

        public void ShowDialog()
        {
            _popup.Show(this);
        }

        #endregion Dialog methods
    }
}
