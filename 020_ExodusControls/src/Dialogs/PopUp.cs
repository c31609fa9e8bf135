using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Media.Animation;

namespace Exodus.Controls.Dialogs
{
    /// <summary>
    /// Implements an adorner that creates a form-like interface in which to bind a custom user control.
    /// </summary>
    public class PopUp : System.Windows.Documents.Adorner
    {
        private static readonly System.Collections.Generic.HashSet<PopUp> _popups = new System.Collections.Generic.HashSet<PopUp>();
        private static readonly System.Threading.ReaderWriterLockSlim _popupsLock = new System.Threading.ReaderWriterLockSlim();

        private System.Windows.Media.VisualCollection _visuals;
        private System.Windows.Controls.ContentPresenter _contentPresenter;

        /// <summary>
        /// If not null, will grab reflected value in SetAdornerZOrder.
        /// </summary>
        /// <remarks>
        /// This field holds a MethodInfo used to call a private method on AdornerLayer
        /// to arrange adorners in a layer in a particular order.
        /// </remarks>
        private static readonly System.Reflection.MethodInfo _setAdornerZOrder = typeof(System.Windows.Documents.AdornerLayer).GetMethod("SetAdornerZOrder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        private System.Windows.Documents.AdornerLayer _layer;
        private int _priority;

        /// <summary>
        /// Occurs after PopUp is created and is about to be displayed.
        /// </summary>
        public static event System.Action<PopUp> PopupShowing;

        /// <summary>
        /// Occurs after PopUp was displayed.
        /// </summary>
        public static event System.Action<PopUp> PopupShowed;

        /// <summary>
        /// Occurs after PopUp was closed.
        /// </summary>
        public static event System.Action<PopUp> PopupClosed;

        /// <summary>
        /// Occurs after PopUp is created and is about to be displayed.
        /// </summary>
        public event System.Action Showing;

        /// <summary>
        /// Occurs after PopUp was closed.
        /// </summary>
        public event System.Action Closed;

        /// <summary>
        /// Occurs when a key press message from the main window is forwarded to hosted Windows Forms content.
        /// </summary>
        public event Action<IntPtr, IntPtr> KeyPressedMsgFromMainWindow;

        /// <summary>
        /// Gets a value indicating how many popups are currently presented.
        /// </summary>
        public static int PopupsCount
        {
            get
            {
                _popupsLock.EnterReadLock();
                try
                {
                    return _popups.Count;
                }
                finally
                {
                    _popupsLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Gets or sets the popup priority in case there are multiple popups in the same layer.
        /// Default value is 0 and highest is 99
        /// </summary>
        public int Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;
                SetAdornerZOrder();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to hide main window content while presenting the popup.
        /// </summary>
        /// <value><c>true</c> to hide main window; otherwise, <c>false</c>.</value>
        public bool HideMainWindowContent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this popup is closed.
        /// </summary>
        public bool IsClosed
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopUp"/> class.
        /// </summary>
        public PopUp()
            : this(Application.Current.MainWindow.Content as FrameworkElement)
        {
            HideMainWindowContent = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopUp"/> class.
        /// </summary>
        /// <param name="adornedElement">The element to be adorned.</param>
        public PopUp(System.Windows.UIElement adornedElement)
            : base(adornedElement)
        {
            _visuals = new System.Windows.Media.VisualCollection(this);
            _contentPresenter = new System.Windows.Controls.ContentPresenter();
            _visuals.Add(_contentPresenter);

            HideMainWindowContent = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopUp"/> class.
        /// </summary>
        /// <param name="adornedElement">The element to be adorned.</param>
        /// <param name="content"> The popup content.</param>
        public PopUp(System.Windows.UIElement adornedElement, System.Windows.Media.Visual content)
            : this(adornedElement)
        {
            Content = content;
        }

        /// <summary>
        /// Registers the popup.
        /// </summary>
        /// <param name="popup">The popup.</param>
        private static void RegisterPopup(PopUp popup)
        {
            _popupsLock.EnterWriteLock();
            try
            {
                _popups.Add(popup);
            }
            finally
            {
                _popupsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Unregisters the popup.
        /// </summary>
        /// <param name="popup">The popup.</param>
        private static void UnregisterPopup(PopUp popup)
        {
            _popupsLock.EnterWriteLock();
            try
            {
                _popups.Remove(popup);
            }
            finally
            {
                _popupsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Overrides <see cref="FrameworkElement.MeasureOverride"/> to measure the size and set the position of child content.
        /// </summary>
        protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
        {
            // Here's the secret to getting the adorner to cover the whole element.
            // Have to measure the size of adorning UIElements which we are overriding.
            // This is the trick to making an Adorner UIElement stretch its child to fill the
            // Adorner. Measure the child at the full size of the AdornedElement.
            _contentPresenter.Measure(constraint);
            return _contentPresenter.DesiredSize;
        }

        /// <summary>
        /// Overrides <see cref="FrameworkElement.ArrangeOverride"/> to measure the size and set the position of child content.
        /// </summary>
        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            _contentPresenter.Arrange(new System.Windows.Rect(0, 0, finalSize.Width, finalSize.Height));
            return _contentPresenter.RenderSize;
        }
        /// <summary>
        /// Gets the visual child.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        protected override System.Windows.Media.Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }

        /// <summary>
        /// Gets a value indicating the count of visual child that this adorner have.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return _visuals.Count;
            }
        }

        /// <summary>
        /// Gets or sets the Content of the Adorner.
        /// </summary>
        public object Content
        {
            get
            {
                return _contentPresenter.Content;
            }
            set
            {
                _contentPresenter.Content = value;
            }
        }

        /// <summary>
        /// Shows the given content in this popup, stretched over the adorned element
        /// so that it looks like a form/modal dialog.
        /// </summary>
        public void Show(System.Windows.FrameworkElement content)
        {
            lock (this)
            {
                if (IsClosed)
                {
                    // adorner is already closed
                    return;
                }

                Content = content;

                // stretch this popup to cover complete window
                SetBinding(WidthProperty, new System.Windows.Data.Binding(ActualWidthProperty.Name) { Source = AdornedElement });
                SetBinding(HeightProperty, new System.Windows.Data.Binding(ActualHeightProperty.Name) { Source = AdornedElement });

                if (HideMainWindowContent)
                {
                    RegisterPopup(this);
                }

                RaiseEvent(PopupShowing, this);
                RaiseEvent(Showing);

                var parent = AdornedElement as System.Windows.FrameworkElement;
                if (parent != null)
                {
                    parent.SizeChanged +=OnParentSizeChanged;

                    // does parent of this popup still loading?
                    if (!parent.IsLoaded)
                    {
                        parent.Loaded += OnParentLoaded;
                    }
                    else
                    {
                        CompleteShow();
                    }
                }
                else
                {
                    // we don't care when the parent of this popup was loaded.
                    CompleteShow();
                }
            }
        }

        private void OnParentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((System.Windows.FrameworkElement)sender).Loaded -= OnParentLoaded;
            CompleteShow();
        }

        private void CompleteShow()
        {
            _layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(AdornedElement);
            _layer.Add(this);

            SetAdornerZOrder();

            RaiseEvent(PopupShowed, this);
        }

        void OnParentSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // because this is an adorner of the parent then resize method will not be invoked
            // this little hack to resize this popup
            Arrange(new System.Windows.Rect(AdornedElement.RenderSize));
        }

        private void SetAdornerZOrder()
        {
            if (_layer == null || _setAdornerZOrder == null)
            {
                return;
            }

            _setAdornerZOrder.Invoke(_layer, new object[] { this, Priority });
        }

        /// <summary>
        /// Shows the PopUp and set the parent in which the popup will cover.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="content">The popup's content</param>
        /// <returns></returns>
        public static PopUp Show(System.Windows.FrameworkElement parent, System.Windows.FrameworkElement content)
        {
            var popup = new PopUp(parent);
            popup.Show(content);

            return popup;
        }

        public void Close()
        {
            lock (this)
            {
                IsClosed = true;

                // remove this PopUp from layer
                if (_layer != null)
                {
                    _layer.Remove(this);
                }

                // unbind all
                System.Windows.Data.BindingOperations.ClearAllBindings(this);

                // unregister events
                var parent = AdornedElement as System.Windows.FrameworkElement;
                if (parent != null)
                {
                    parent.SizeChanged -= OnParentSizeChanged;
                    parent.Loaded -= OnParentLoaded;
                }

                if (HideMainWindowContent)
                {
                    UnregisterPopup(this);
                }

                RaiseEvent(PopupClosed, this);
                RaiseEvent(Closed);
            }
        }

        private static void RaiseEvent<T>(Action<T> handler, T e)
        {
            if (handler != null)
            {
                handler(e);
            }
        }

        private static void RaiseEvent(Action handler)
        {
            if (handler != null)
            {
                handler();
            }
        }

        public void KeyPressedMessageFromMainWindow(IntPtr WParam, IntPtr LParam)
        {
            if (this._contentPresenter.Content as WindowsFormsHost != null)
            {
                if (KeyPressedMsgFromMainWindow != null)
                {
                    KeyPressedMsgFromMainWindow(WParam, LParam);
                }
               
            }
        }
    }
}
