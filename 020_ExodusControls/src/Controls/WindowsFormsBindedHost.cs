/*
 * Hosts a Windows Forms control chosen through an attached property, so the hosted child can be
 * set by binding. Each child assigned this way is recorded by weak reference. The finalizer then
 * disposes the current child and every recorded child that is still alive and not yet disposed.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Forms.Integration;

namespace Exodus.Controls.Controls
{
    public class WindowsFormsBindedHost : WindowsFormsHost
    {
        /// <summary>
        /// Registered as attached, but the change callback acts only when the target is this host
        /// type; on any other object setting it has no effect.
        /// </summary>
        public static readonly DependencyProperty BindedChildProperty = DependencyProperty.RegisterAttached("BindedChild", typeof(System.Windows.Forms.Control), typeof(WindowsFormsBindedHost), new UIPropertyMetadata(null, OnBindedChildChanged));
        private List<WeakReference> _childrenToDispose = new List<WeakReference>();

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public WindowsFormsBindedHost() : base()
        { }

        static WindowsFormsBindedHost()
        {
            // Register the control with its default style
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WindowsFormsBindedHost), new FrameworkPropertyMetadata(typeof(WindowsFormsBindedHost)));
        }

        public static System.Windows.Forms.Control GetBindedChild(DependencyObject obj)
        {
            return (System.Windows.Forms.Control)obj.GetValue(BindedChildProperty);
        }

        public static void SetBindedChild(DependencyObject obj, System.Windows.Forms.Control value)
        {
            obj.SetValue(BindedChildProperty, value);
        }

        private static void OnBindedChildChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var windowsFormsHost = dependencyObject as WindowsFormsBindedHost;
            // Values set on other element types are ignored.
            if (windowsFormsHost == null) { return; }

            if (e.NewValue != null)
            {
                var child = e.NewValue as System.Windows.Forms.Control;
                // Weak references keep this list from holding replaced children alive. A value
                // that is not a Control is still recorded, with a null target that the finalizer
                // skips.
                windowsFormsHost._childrenToDispose.Add(new WeakReference(child));
                // Assigning Child replaces the previously hosted control without disposing it; the
                // finalizer disposes it later if it is still reachable.
                if (child != null) { windowsFormsHost.Child = child; }
            }
            else { windowsFormsHost.Child = null; }
        }

        ~WindowsFormsBindedHost()
        {
            // de-initialize objects binded to this host, on the thread that owns them
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Child != null)
                {
                    // The IsDisposed checks here and below prevent a second Dispose on a control that
                    // is already disposed.
                    if (!Child.IsDisposed) { Child.Dispose(); }
                    Child = null;
                }

                // Covers children that were replaced earlier and are still alive.
                foreach (var wr in _childrenToDispose)
                {
                    var control = wr.Target as System.Windows.Forms.Control;
                    if (control != null)
                    {
                        if (!control.IsDisposed) { control.Dispose(); }
                    }
                }
                _childrenToDispose.Clear();
            }));
        }
    }
}
