/*
 * A page control that can live only inside an ExodusTabControl and always fills the rectangle that
 * control sets aside for pages. When its parent changes it caches the owning tab control and
 * rejects any other parent type. SetBoundsCore then uses that cached owner to replace every
 * requested position and size with the tab control's page rectangle. Its own child collection
 * refuses nested pages, and Dock assignments are ignored. BackColor can be read but can be set
 * only through the internal ContentBackColor, so only code in this assembly decides the page
 * colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Zalvetor.Exodus.UI.Controls.Design;
using Exodus.Types;

namespace Zalvetor.Exodus.UI.Controls
{
    // Allow attaching event handlers etc. to this class at design time, but don't allow the item to be dragged onto the surface of the designer.
    [DefaultEvent("Click")]
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    // Attach the designer which controls various aspects of making this class design-time friendly.
    [Designer(typeof(ExodusTabPageDesigner))]
    public class ExodusTabPage : ContainerControl
    {
        #region Members

        // The tab control that owns this page.
        private ExodusTabControl tabControl = null;

        #endregion

        #region Private Methods

        // Invoked any time the parent of this control changes; only an ExodusTabControl may be the parent.
        protected override void OnParentChanged(EventArgs e)
        {
            Control parent = Parent;

            // The cast leaves tabControl null in two cases: when the page is removed (parent is
            // null) and when the parent is some other type. Only the second case throws, so a
            // removal simply clears the cached owner and later bounds requests pass through
            // unchanged.
            tabControl = parent as ExodusTabControl;
            if ((parent != null) && (tabControl == null))
            {
                throw new NotSupportedException("ExodusTabPage cannot be a parent of any control other than ExodusTabControl.");
            }

            // The base call comes after the check, so ParentChanged is not raised for a parent
            // that was rejected.
            base.OnParentChanged(e);
        }

        // Adjusts the position/size of the tab page when it is created/resized.
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Until a tab control owns the page, the requested bounds are applied as given. Once
            // it is owned, every move or resize, whether from code, layout or the designer, is
            // overridden by TabPageRectangle.
            if (tabControl != null)
            {
                var rectangle = tabControl.TabPageRectangle;

                x = rectangle.Left;
                y = rectangle.Top;
                width = rectangle.Width;
                height = rectangle.Height;
            }

            base.SetBoundsCore(x, y, width, height, specified);
        }
        #endregion

        #region Protected Methods

        // Prevent ExodusTabPages from being added as children of a tab page.
        protected override Control.ControlCollection CreateControlsInstance()
        {
            // Returning the nested collection type makes every Controls.Add on a page go through
            // its check against nested pages.
            return new ControlCollection(this);
        }

        #endregion

        #region Public Properties

        // Hide the Dock property; the tab control positions the page, so setting it has no effect.
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            // Any assigned value is discarded, so Dock keeps its current value and cannot pull the
            // page out of the rectangle set in SetBoundsCore.
            set
            {

            }
        }

        // Prevent the BackColor property from being exposed from within the Properties window.
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Throw an exception when attempting to set this property, since it isn't a pleasant UI experience to just not take the property.
                throw new NotSupportedException("The background color of this control cannot be changed directly.");
            }
        }

        #endregion

        #region Internal Properties

        // Used internally to set the background color of the tab page itself to the tab control's color,
        // bypassing the BackColor property which cannot be set directly.
        internal Color ContentBackColor
        {
            set
            {
                // Writes the base property directly, because the public BackColor setter always
                // throws.
                base.BackColor = value;
            }
        }

        #endregion

        #region Nested Types

        // Prevent ExodusTabPage controls from being added.
        public class ControlCollection : Control.ControlCollection
        {
            // Constructor that initializes the collection and checks the owner for validity.
            public ControlCollection(Control owner)
                : base(owner)
            {
                // Both checks run after the base constructor has already received the owner, so a
                // wrong owner is reported by exception rather than prevented.
                if (owner == null)
                {
                    throw new ArgumentNullException("owner", "Tried to create a ExodusTabPage.ControlCollection with a null owner.");
                }

                if (!(owner is ExodusTabPage))
                {
                    throw new ArgumentException("Tried to create a ExodusTabPage.ControlCollection with a non-ExodusTabPage owner.", "owner");
                }
            }

            // Attempt to add a control to the collection.
            public override void Add(Control value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Tried to add a null value to the ExodusTabPage.ControlCollection.");
                }

                // Reject controls that are ExodusTabPages.
                ExodusTabPage control = value as ExodusTabPage;
                // Without this check, base.Add would set the page's parent and OnParentChanged
                // would throw NotSupportedException. Rejecting it here fails earlier, with an
                // ArgumentException, before the parent changes. Controls of every other type are
                // accepted.
                if (control != null)
                {
                    throw new ArgumentException("Tried to add a ExodusTabPage control to the ExodusTabPage.ControlCollection.", "value");
                }

                // Add the control if none of the rules above are violated.
                base.Add(value);
            }
        }

        #endregion
    }
}
