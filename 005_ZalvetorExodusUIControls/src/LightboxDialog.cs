/*
 * A user control shown as a dialog. ShowDialog docks it inside a WindowsFormsHost and shows that
 * host in a PopUp. Close closes the pop-up, releases the host, raises Closed with DialogResult and
 * disposes the control. While the static DontAllowBringToFront flag is set, ShowDialog stores
 * dialogs in a shared list instead of showing them. Each later close or dispose brings the most
 * recently stored dialog forward, once the flag has been cleared. Subclasses hook OnShow, OnClose
 * and key messages passed on from the main window, and by default they are laid out by a
 * CenterLayoutEngine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Forms.Layout;
using System.Windows.Media;
using Color = System.Drawing.Color;
using Exodus.Controls.Dialogs;
using Exodus.Controls.Utils;
using log4net;
using DialogResult = System.Windows.Forms.DialogResult;
using PopUp = Exodus.Controls.Dialogs.PopUp;
using Point = System.Drawing.Point;

namespace Zalvetor.Exodus.UI.Controls
{
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    [DesignerCategory("Form")]
    public class LightboxDialog: UserControl
    {
        #region Logger

        /// <summary>
        /// One logger shared by every instance, named after this type.
        /// </summary>
        protected static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Const

        // Alpha value of the lightbox (255 is fully opaque).
        private const int LightboxAlpha = 70;

        #endregion

        #region Members

        /// <summary>
        /// The pop-up and the host are created once per instance and are torn down in Close, so a
        /// dialog can be shown only once.
        /// </summary>
        private readonly PopUp _popup;
        private readonly WindowsFormsHost _winformsHost;

        #endregion

        #region Events

        public delegate void CloseHandler(LightboxDialog dialog, DialogResult result);
        public event CloseHandler Closed;

        #endregion

        #region Properties

        public DialogResult DialogResult { get; protected set; }

        /// <summary>
        /// Static, so it affects every LightboxDialog at once, not only the dialog being shown.
        /// </summary>
        static public bool DontAllowBringToFront { get; set; }

        static private List<LightboxDialog> _listBringToFront = null;
        static private List<LightboxDialog> ListBringToFront
        {
            // Created lazily on first access and shared by all instances.
            get { return _listBringToFront ?? (_listBringToFront = new List<LightboxDialog>()); }
        }
        #endregion

        #region Ctor

        public LightboxDialog()
        {
            BackColor = Color.Transparent;
            DoubleBuffered = true;

            _popup = new PopUp();
            _winformsHost = new WindowsFormsHost();

            // Don't listen to the main window's key messages at design time.
            if(DesignModeUtil.IsDesignMode() == true)
                return;

            _popup.KeyPressedMsgFromMainWindow += OnKeyPressedMsgFromMainWindow;
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to react to key messages from the main
        /// window.
        /// </summary>
        protected virtual void OnKeyPressedMsgFromMainWindow(IntPtr WParam, IntPtr LParam)
        {
        }

        #endregion        

        #region Overriden properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get 
            {
                // Transparent at run time, but blue in the designer so the control can be seen on
                // the design surface.
                if (DesignMode)
                    return Color.Blue;
                else
                    return base.BackColor;
            }
            set { base.BackColor=value; }
        }
        #endregion

        #region Public methods

        // "Z-Order" for PopUp windows
        public int Priority
        {
            set {
                _popup.Priority = value;
            }

            get {
                return _popup.Priority;
            }
        }

        public virtual void ShowDialog(Control parent)
        {
            if(parent == null)
                throw new ArgumentNullException("parent");
            // Parent is set even when the dialog is only stored, so a stored dialog can later be
            // shown inside that parent.
            Parent = parent;
  
            if (DontAllowBringToFront == false)
            {
                // Fill makes the control occupy the whole host inside the pop-up.
                Dock = DockStyle.Fill;
                _winformsHost.Child = this;
                _popup.Show(_winformsHost);
                OnShow();
            }
            else
            {
                // A stored dialog gets no host or pop-up. ShowStoredDialogs later shows it with
                // Show and BringToFront within its parent.
                ListBringToFront.Add(this);
            }
        }

        protected virtual void OnShow()
        {

        }

        protected virtual void OnClose()
        {
            // Stored dialogs are handled before Closed is raised, so the next dialog is already in
            // front when handlers run.
            ShowStoredDialogs();

            // The handler list is copied to a local first, so it cannot change between the null
            // check and the call.
            var d = Closed;
            if (d != null)
                d(this, DialogResult);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                ShowStoredDialogs();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                _log.Error("Error on LightboxDialog Dispose", ex);
            }
        }

        private void ShowStoredDialogs()
        {
            // This dialog is removed first so it can never pick itself. For example, if A and then
            // B were stored, a close brings B forward; B stays in the list and is picked again
            // until it closes itself, after which A is picked.
            if (ListBringToFront.Contains(this))
            {
                ListBringToFront.Remove(this);
            }

            // While the flag is still set, nothing is shown and the list is kept unchanged.
            if (DontAllowBringToFront == false && ListBringToFront.Count > 0)
            {
                var dlg = ListBringToFront[ListBringToFront.Count - 1]; 
                dlg.Invalidate();
                dlg.Show();
                dlg.BringToFront();
                dlg.Focus();
            }
        }
        public void Close()
        {
            _popup.Close();
            _winformsHost.Child = null;
            _winformsHost.Dispose();

            // OnClose runs after the pop-up is closed but before Dispose, so Closed handlers still
            // receive a live control and its DialogResult.
            OnClose();

            Dispose();

            // Force a collection to release the closed dialog.
            GC.Collect();
        }

        #endregion

        #region Layout Engine

        // When true, the dialog's content is laid out by the CenterLayoutEngine.
        protected virtual bool UseCenterLayoutEngine { get { return true; } }

        /// <summary>
        /// Built on the first LayoutEngine read and then reused for every later layout pass.
        /// </summary>
        CenterLayoutEngine layoutEngine = null;

        public override LayoutEngine LayoutEngine
        {
            get
            {
                // Subclasses that return false get the standard Windows Forms layout.
                if (UseCenterLayoutEngine)
                {
                    // Creating the layout engine may fail; log the error instead of throwing.
                    try
                    {
                        if (layoutEngine == null)
                            layoutEngine = new CenterLayoutEngine();
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error on LightboxDialog LayoutEngine", ex);
                    }

                    // If construction failed, this returns null, and creation is tried again on
                    // the next read.
                    return layoutEngine;
                }
                return base.LayoutEngine;
            }
        }


        #endregion
    }
}
