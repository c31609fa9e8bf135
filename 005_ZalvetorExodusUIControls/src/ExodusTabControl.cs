/*
 * Hosts only ExodusTabPage children, keeps them in a list sorted by TabIndex and tracks which one
 * is selected, while subclasses handle drawing, hit testing and reactions to text or visibility
 * changes. Pages enter and leave through the custom ControlCollection, whose Add and Remove
 * consult CheckAddControl and IsRemovableControl. OnControlAdded and OnControlRemoved then pass
 * each page to OnTabAdded or OnTabRemoved, which update the list and subscribe to or unsubscribe
 * from the page's events. Setting SelectedIndex or SelectedTab raises a cancellable TabChanging
 * before any state changes, then stores the selection, brings the page to the front and raises
 * TabChanged. A WM_COPYDATA message from another process selects the page whose Text equals the
 * string it carries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls.Design;
using System.Linq;
using System.ComponentModel;
using System.Drawing;

namespace Zalvetor.Exodus.UI.Controls
{
	/// <summary>
	/// A tab control.
	/// Contains an ordered collection of ExodusTabPage objects that can be switched between by the user.
	/// The concrete rendering of the tabs are to be implemented in subclasses.
	/// </summary>
	[Designer(typeof(ExodusTabControlDesigner))]
	public abstract class ExodusTabControl : ContainerControl
	{
        /// <summary>
        /// The Windows message number for WM_COPYDATA, compared against each message in WndProc.
        /// </summary>
        const uint WM_COPYDATA = 0x4A;

		/// <summary>
		/// The currently selected index in the tabPages list if un-normalized, otherwise -1.
		/// </summary>
		private int selectedIndex = -1;

		/// <summary>
		/// The currently selected tab.
		/// </summary>
		private ExodusTabPage selectedTab;


		// The list of tabPages associated with this ExodusTabControl.
		// Decendents are allowed to modify this list themselves.
		protected readonly List<ExodusTabPage> tabPages = new List<ExodusTabPage>();

		/// <summary>
		/// Initializes a new ExodusTabControl instance.
		/// </summary>
		protected ExodusTabControl()
		{
			// The handlers are created once and kept in fields, so OnTabAdded subscribes and
			// OnTabRemoved unsubscribes the very same delegate instances.
			childTabTextChangedDelegate = childTabTextChanged;
			childTabVisibleChangedDelegate = childTabVisibleChanged;
			childTabTabIndexChangedDelegate = childTabTabIndexChanged;
		}

		/// <summary>
		/// Gets an enumeration of all the ExodusTabPage objects in this ExodusTabControl in order of TabIndex.
		/// </summary>
		public IEnumerable<ExodusTabPage> TabPages
		{
			get
			{
				// Returns the live list, so adds, removals and re-sorts made later show through
				// it.
				return tabPages;
			}
		}

		/// <summary>
		/// Gets the Rectangle instance corresponding to the bounds where the tab pages should be rendered.
		/// The width of the Rectangle should be greater than zero.
		/// The height of the Rectangle should be greater than zero.
		/// </summary>
		public abstract Rectangle TabPageRectangle
		{
			get;
		}

		/// <summary>
		/// Resolves which ExodusTabPage is located at the specified point.
		/// The point is defined in this controls local co-ordinate space.
		/// Pass null if no tab is located at the specified point.
		/// </summary>
		/// <param name="point">The point to hit test the local co-ordinate space at.</param>
		public abstract ExodusTabPage TabHitTest(Point point);

		/// <summary>
		/// Fires the TabChanging event.
		/// </summary>
		protected virtual void OnTabChanging(TabChangingEventArgs tcea)
		{
			// A subclass that overrides this must call the base method, or TabChanging handlers
			// are never raised and cannot cancel.
			if (TabChanging != null)
				TabChanging(this, tcea);
		}

		/// <summary>
		/// Fires the TabChanged event.
		/// </summary>
		protected virtual void OnTabChanged(EventArgs ea)
		{
			if (TabChanged != null)
				TabChanged(this, ea);
		}

		/// <summary>
		/// Gets or sets the index of the currently selected ExodusTabPage.
		/// Returns -1 if there are no tabpages in this ExodusTabControl.
		/// Throws an ArgumentOutOfRangeException when attempting to set a index larger than
		/// the highest valid index.
		/// Throws an ArgumentException if there are no tabpages and the set value is not -1.
		/// Fires both the TabChanging and TabChanged events on attempting to set the SelectedIndex.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			get
			{
				// A stored -1 while pages exist is reported as 0, matching SelectedTab, which
				// falls back to the first page.
				if (selectedIndex != -1)
					return selectedIndex;
				else if (tabPages.Count > 0)
					return 0;
				else
					return -1;
			}
			set
			{
				// Only allowed to pass -1 if there's no tabpages
				if (value < 0 && tabPages.Count > 0)
					throw new ArgumentException("Tried to set the property SelectedIndex to a negative number.");
				// With 3 pages the valid values are 0 to 2: 3 throws ArgumentOutOfRangeException
				// and -1 throws ArgumentException; with no pages only -1 passes both checks, and
				// it then returns without raising any event.
				if (value >= tabPages.Count)
					throw new ArgumentOutOfRangeException("value", value, "Tried to set the property of the SelectedIndex to a value greater than the number of controls.");

				if (tabPages.Count == 0)
					return; // No tabpages.

				// Notify that we are about to change tabs.
				TabChangingEventArgs tcea = new TabChangingEventArgs(selectedIndex, value);
				// CurrentIndex receives the stored field, so it is -1 if nothing has been selected
				// explicitly, even though the getter reports 0.
				OnTabChanging(tcea);
				// Check against need to cancel.
				if (tcea.Cancel)
					return;

				// Set new values and invalidate.
				selectedIndex = value;
				// Bringing the page to the front of the z-order lets it cover the other pages that
				// occupy the same area.
				selectedTab = tabPages[value];
				selectedTab.BringToFront();

				this.Invalidate();

				// Notify that we are done changing tabs.
				OnTabChanged(new EventArgs());
			}
		}

        protected override void WndProc(ref Message m)
        {
            // The base handling runs first; the copy-data check only adds tab selection on top of
            // it.
            base.WndProc(ref m);

            if (m.Msg == WM_COPYDATA)
            {
                // The LParam points to the sender's COPYDATASTRUCT, and its string member is
                // marshalled into LpData as an ANSI string.
                COPYDATASTRUCT cds = (COPYDATASTRUCT)m.GetLParam(typeof(COPYDATASTRUCT));

                SelectTab(cds.LpData);
            }
        }

        private void SelectTab(string tabHeader)
        {
            // Matching is exact and case-sensitive, pages with empty or null Text never match, and
            // when several pages share the text the first in TabIndex order wins; for example a
            // header of Settings selects the first page whose Text is exactly Settings.
            var tab = tabPages.Where(t => !string.IsNullOrEmpty(t.Text) && t.Text.Equals(tabHeader)).FirstOrDefault();

            // An unknown header is ignored; a match goes through SelectedTab, so TabChanging
            // handlers can still cancel it.
            if (tab == null)
                return;
            
            SelectedTab = tab;
        }

		/// <summary>
		/// Gets or sets the the currently selected ExodusTabPage. Returns the currently selected ExodusTabPage in this TabControl,
		/// or null if there are no tabpages added.
		/// Throws an ArgumentNullException when attempting to set a new SelectedTab to null and
		/// there are one or more tabpages in the ExodusTabControl already.
		/// Throws an ArgumentException when attempting to set a new SelectedTab to something not in the ExodusTabControl.
		/// Fires both the TabChanging and TabChanged events on attempting to set the SelectedTab.
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExodusTabPage SelectedTab
		{
			get
			{
				if (selectedTab != null)
					return selectedTab;
				else if (tabPages.Count > 0)
					return tabPages[0];
				else
					return null;
			}
			set
			{
				// Null is accepted only when there are no pages; it then raises TabChanging with a
				// new index of -1, clears the selection and raises TabChanged.
				if (value == null && tabPages.Count > 0)
					throw new ArgumentNullException("value", "Tried to set the SelectedTab property to a null value.");

				int ix;
				if (value != null)
				{
					// Check validity of the new value in terms of being member of this ExodusTabControl
					ix = tabPages.IndexOf(value);
					// IndexOf finds the page by reference in the sorted list; a page that has not
					// been added gives -1 and an exception, and the selection stays as it was.
					if (ix == -1)
						throw new ArgumentException("Tried to set the SelectedTab property to a ExodusTabPage that has not been added to this ExodusTabControl.");
					else if (tabPages.Count == 0)
						return; // No tabpages
				}
				else
					ix = -1;

				// Notify that we are about to change tabs.
				TabChangingEventArgs tcea = new TabChangingEventArgs(selectedIndex, ix);
				// As with SelectedIndex, nothing changes and TabChanged is not raised when a
				// handler sets Cancel.
				OnTabChanging(tcea);
				// Check against need to cancel.
				if (tcea.Cancel)
					return;

				// Set new values and invalidate.
				selectedIndex = ix;
				selectedTab = value;
				if (selectedTab != null)
					selectedTab.BringToFront();

				this.Invalidate();

				// Notify that we are done changing tabs.
				OnTabChanged(new EventArgs());
			}
		}

		// Delegates used for the childTab*Changed setup.
		private readonly EventHandler childTabTextChangedDelegate;
		private readonly EventHandler childTabVisibleChangedDelegate;
		private readonly EventHandler childTabTabIndexChangedDelegate;

		/// <summary>
		/// For handling the TextChanged Event from the ExodusTabPage.
		/// </summary>
		private void childTabTextChanged(object sender, EventArgs args)
		{
			// The cast holds because these handlers are attached only to pages, in OnTabAdded.
			OnTabTextChanged((ExodusTabPage)sender);
		}

		/// <summary>
		/// For handling the VisibleChanged Event from the ExodusTabPage.
		/// </summary>
		private void childTabVisibleChanged(object sender, EventArgs args)
		{
			OnTabVisibilityChanged((ExodusTabPage)sender);
		}

		/// <summary>
		/// For handling the TabIndexChanged Event from the ExodusTabPage.
		/// </summary>
		private void childTabTabIndexChanged(object sender, EventArgs args)
		{
			OnTabIndexChanged((ExodusTabPage)sender);
		}

		/// <summary>
		/// Handles when a tabpage changes TabIndex.
		/// Will resort the list of tabpages, bring forth the selected tabpage and send all others to
		/// back.
		/// </summary>
		protected virtual void OnTabIndexChanged(ExodusTabPage tabPage)
		{
			// Re-sorting after a page's TabIndex changes keeps TabPages in TabIndex order; pages
			// with equal TabIndex have no guaranteed relative order, because List.Sort is not
			// stable.
			tabPages.Sort(tabPageComparer);
			if (selectedTab != null)
				selectedIndex = tabPages.IndexOf(selectedTab);

			// Only the changed page's z-order is adjusted: it goes to the front if it is the
			// selected page and to the back otherwise.
			if (SelectedTab == tabPage)
				tabPage.BringToFront();
			else
				tabPage.SendToBack();
		}

		/// <summary>
		/// Called whenever the text of an ExodusTabPage associated with this ExodusTabControl has been modified.
		/// </summary>
		protected abstract void OnTabTextChanged(ExodusTabPage tabPage);

		/// <summary>
		/// Called whenever the Visibility of an ExodusTabPage has been changed.
		/// </summary>
		protected abstract void OnTabVisibilityChanged(ExodusTabPage tabPage);

		/// <summary>
		/// A single shared instance serves every control, as the comparer holds no state.
		/// </summary>
		private static readonly ControlTabIndexComparer<ExodusTabPage> tabPageComparer = new ControlTabIndexComparer<ExodusTabPage>();

		private class ControlTabIndexComparer<T> : IComparer<T> where T : Control
		{
			int IComparer<T>.Compare(T x, T y)
			{
				// Orders by TabIndex, with null placed before any control; for example pages with
				// TabIndex 2, 0 and 1 sort as 0, 1, 2.
				if (x != null && y != null)
					return (x.TabIndex).CompareTo(y.TabIndex);
				else if (x != null)
					return 1;
				else if (y != null)
					return -1;
				else
					return 0;
			}
		}

		/// <summary>
		/// Event handler changing signature.
		/// Invoke before any internal state of the control is modified.
		/// </summary>
		public event TabChangingEventHandler TabChanging;


		/// <summary>
		/// Event handler changed signature.
		/// Invoke after the control has been completely updated from a SelectedIndex/SelectedTab change.
		/// </summary>
		public event EventHandler TabChanged;

		#region ControlCollection

		/// <summary>
		/// Create the control collection for this container control.
		/// </summary>
		/// <returns>The ControlCollection instance for this ExodusTabControl.</returns>
		protected override Control.ControlCollection CreateControlsInstance()
		{
			// Returning the custom collection routes every Add, Remove and Clear on Controls
			// through the checks below.
			return new ControlCollection(this);
		}

		/// <summary>
		/// A collection listing controls for the ExodusTabControl.
		/// </summary>
		public class ControlCollection : Control.ControlCollection
		{
			/// <summary>
			/// The owner of this ControlCollection as ExodusTabControl.
			/// This is always the same as the Owner property of the base class.
			/// </summary>
			protected readonly ExodusTabControl owner;

			/// <summary>
			/// Creates the ExodusTabControl.ControlCollection class to have the specific owner ExodusTabControl.
			/// Throws an ArgumentNullException if owner is null.
			/// Throws an ArgumentException if owner is not a ExodusTabControl.
			/// </summary>
			public ControlCollection(Control owner)
				: base(owner)
			{
				// The owner must be an ExodusTabControl, because Add, Remove and Clear call its
				// CheckAddControl and IsRemovableControl.
				if (owner == null)
					throw new ArgumentNullException("owner", "Tried to create ExodusTabControl.ControlCollection with a null owner.");

				this.owner = owner as ExodusTabControl;
				if (this.owner == null)
					throw new ArgumentException("Tried to create ExodusTabControl.ControlCollection with a non-ExodusTabControl owner.", "owner");
			}

			/// <summary>
			/// Overriden.
			/// 
			/// Doesn't allow adding controls to the ExodusTabControl unless
			/// the control is a ExodusTabPage for this ExodusTabcontrol.
			/// Throws an ArgumentNullException if trying to add null to the ExodusTabControl
			/// Throws a NotSupportedException if trying to add a non-ExodusTabPage to the ExodusTabControl.
			/// </summary>
			/// <param name="value">The control to add to the control collection.</param>
			public override void Add(Control value)
			{
				if (value == null)
					throw new ArgumentNullException("value", "Tried to add a null value to the ExodusTabControl.ControlCollection.");

				// The type check runs before base.Add, so a rejected control is never added and
				// OnControlAdded is not reached.
				owner.CheckAddControl(value);

				base.Add(value);
			}

			/// <summary>
			/// Overriden.
			/// 
			/// Doesn't allow removing from the ExodusTabControl unless the specific controls are
			/// allowed to be removed.
			/// Throws an ArgumentException if trying to remove a non-removable control.
			/// </summary>
			public override void Remove(Control value)
			{
				// Subclasses can veto removal by overriding IsRemovableControl; by default every
				// control may be removed.
				if (!owner.IsRemovableControl(value))
					throw new ArgumentException("Tried to remove a non-removable control from the ExodusTabControl.ControlCollection.", "value");

				base.Remove(value);
			}

			/// <summary>
			/// Overriden.
			/// 
			/// Remove all the removable controls from the ExodusTabControl.
			/// </summary>
			public override void Clear()
			{
				// Layout stays suspended for the whole sweep and is resumed in finally, even if a
				// Remove throws.
				owner.SuspendLayout();
				try
				{
					// Walking from the last index down keeps the indexes of controls not yet
					// visited valid while Remove shrinks the collection; controls refused by
					// IsRemovableControl stay in place.
					for (int i = Count - 1; i >= 0; i--)
					{
						Control control = this[i];
						if (owner.IsRemovableControl(control))
							Remove(control);
					}
				}
				finally
				{
					owner.ResumeLayout();
				}
			}
		}

		/// <summary>
		/// Called by the ControlCollection when a control is added.
		/// Resolves that this ExodusTabControl can only host ExodusTabPages and no other
		/// controls.
		/// Throws a NotSupportedException if the passed control is not a ExodusTabPage.
		/// </summary>
		protected virtual void CheckAddControl(Control control)
		{
			if (!(control is ExodusTabPage))
				throw new NotSupportedException("Tried to add a non-supported control to an ExodusTabControl.");
		}

		/// <summary>
		/// Called by ControlCollection for resolving if a control can
		/// be removed from the collection or not.
		/// </summary>
		protected virtual bool IsRemovableControl(Control control)
		{
			return true;
		}

		/// <summary>
		/// Method is called when a control is added. This can only be done from the ControlCollection.
		/// This method should call an OnTabAdded method if the control is a ExodusTabPage.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// A control that is not a page goes straight to the base; CheckAddControl normally
			// rules that case out.
			ExodusTabPage tabPage = e.Control as ExodusTabPage;
			if (tabPage != null)
				OnTabAdded(tabPage);

			// The base call comes after OnTabAdded, so ControlAdded handlers already see the page
			// in tabPages.
			base.OnControlAdded(e);
		}

		/// <summary>
		/// Method is called when a control is remove. This can only be done from the ControlCollection.
		/// This method should call an OnTabRemoved method if the control is a ExodusTabPage.
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			ExodusTabPage tabPage = e.Control as ExodusTabPage;
			if (tabPage != null)
				OnTabRemoved(tabPage);

			// Likewise, ControlRemoved handlers see the page already gone from tabPages.
			base.OnControlRemoved(e);
		}

		/// <summary>
		/// Handles when a ExodusTabPage has been added to this ExodusTabControl.
		/// Will setup all the datamembers so that the the tabpage has it's own entry in the tabpages list,
		/// will initialize all the event handlers that this ExodusTabControl should listen for and
		/// will resort the list of tabpages.
		/// The first tab added sets the currently selected tabpage.
		/// No ExodusTabPages may be added without previously calling OnTabRemoved
		/// </summary>
		protected virtual void OnTabAdded(ExodusTabPage tabPage)
		{
			// Add the tab to the list of tabpages
			tabPages.Add(tabPage);
			// Sorting right after adding keeps TabIndex order, so a page added later with a lower
			// TabIndex lands ahead of earlier pages.
			tabPages.Sort(tabPageComparer);
			if (selectedTab != null)
				selectedIndex = tabPages.IndexOf(selectedTab);

			tabPage.TextChanged += childTabTextChangedDelegate;
			tabPage.VisibleChanged += childTabVisibleChangedDelegate;
			tabPage.TabIndexChanged += childTabTabIndexChangedDelegate;

			// The page takes the control's current ContentBackColor. While no selection is stored,
			// SelectedTab reports the first page in sorted order, so that page is the one brought
			// to the front.
			tabPage.ContentBackColor = ContentBackColor;

			// If this tab is the selected one, bring it to the front,
			// otherwise send it to the back.
			if (SelectedTab == tabPage)
				tabPage.BringToFront();
			else
				tabPage.SendToBack();
		}

		/// <summary>
		/// Called when a ExodusTabPage is removed from this ExodusTabControl.
		/// Will remove all datamembers and properties in the ExodusTabControl so that
		/// no artifacts are left behind afterwards.
		/// May not be called more than once for each ExodusTabPage added, or on
		/// a ExodusTabPage which has not been previously added.
		/// </summary>
		protected virtual void OnTabRemoved(ExodusTabPage tabPage)
		{
			// Remove the tab from the list of tabpages
			tabPages.Remove(tabPage);

			// Remove unwanted event handlers.
			tabPage.TextChanged -= childTabTextChangedDelegate;
			tabPage.VisibleChanged -= childTabVisibleChangedDelegate;
			tabPage.TabIndexChanged -= childTabTabIndexChangedDelegate;

			// After any removal the selection resets to the first remaining page, whichever page
			// was removed, and no TabChanging or TabChanged is raised for this change.
			if (tabPages.Count > 0)
			{
				// Select the first tabpage again.
				selectedIndex = 0;
				selectedTab = tabPages[0];
				selectedTab.BringToFront();
			}
			else
			{
				// With no pages left, SelectedIndex and SelectedTab report -1 and null.
				selectedIndex = -1;
				selectedTab = null;
			}
		}
		#endregion

		/// <summary>
		/// The background color used for the content of the child tabpages.
		/// </summary>
		[Category("Appearance")]
		[Description("The color of the background for the content.")]
		public abstract Color ContentBackColor
		{
			get;
			set;
		}

		/// <summary>
		/// Overriden Dispose to resolve array of disposals to run on child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// After the base disposal, every control still listed in Controls is also disposed
				// here.
				base.Dispose(true);

				// There seems to be cases where the managed controls aren't disposed
				foreach (Control c in Controls)
					c.Dispose();
			}
		}


        /// <summary>
        /// WndProc fills this struct from the message pointer by marshalling, so its field order
        /// and types follow the native copy-data layout.
        /// </summary>
        public struct COPYDATASTRUCT
        {

            /// <summary>
            /// Additional data that will be handled while the message is processed.
            /// Can be IntPtr.Zero
            /// </summary>
            public IntPtr DwData;

            /// <summary>
            /// Length of the data pointed to by the Data member, in bytes.
            /// </summary>
            public int CbData;

            /// <summary>
            /// The string passed by the sending application.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public String LpData;
        }
	}

	/// <summary>
	/// The class contains all the information passed via the
	/// ExodusTabControl.TabChanging event.
	/// </summary>
	public class TabChangingEventArgs : EventArgs
	{
		/// <summary>
		/// The SelectedIndex and SelectedTab setters create this with the stored index and the
		/// requested one; Cancel starts false and is read after the TabChanging handlers have run.
		/// </summary>
		public TabChangingEventArgs(int currentIndex, int newIndex)
		{
			cIndex = currentIndex;
			nIndex = newIndex;
		}

		private readonly int cIndex;
		/// <summary>
		/// The previously selected tabindex in the ExodusTabControl.
		/// may be -1 if no tab pages are selected.
		/// </summary>
		public int CurrentIndex
		{
			get { return cIndex; }
		}

		private readonly int nIndex;
		/// <summary>
		/// The newly selected tabindex in the ExodusTabControl.
		/// May be -1 only if the ExodusTabControl has no tabpages available.
		/// </summary>
		public int NewIndex
		{
			get { return nIndex; }
		}

		/// <summary>
		/// Whether the TabChange should be cancelled or not.
		/// </summary>
		public bool Cancel{ get; set; }
	}
}
