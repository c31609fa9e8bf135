/*
 * Draws a grid of image buttons inside an inner panel and binds each slot to one item from the
 * current page of the item list, with an optional typed filter applied. _items is the master list.
 * _itemsAfterSearchFilter either is that same list object or a filtered copy of it.
 * UpdateButtonsList rebinds the slots whenever items, selection, badges, page or filter change,
 * then invalidates so OnPanelPaint redraws. Resizing runs UpdateButtonsAfterResize, which fixes
 * the grid shape that paging, hit testing and painting all rely on. Input comes from mouse presses
 * on the panel, keys read in WndProc, the paging buttons, the mouse wheel, and window messages on
 * the inner panel that select items by id or text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms.Design;
using System.Drawing.Text;
using System.Linq;
using System.Linq.Expressions;

using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.UI.Controls.Properties;
using Exodus.Types;


namespace Zalvetor.Exodus.UI.Controls
{
	public class TsButtonsBoard : Panel
    {

        #region InteropConstants
        /// <summary>
        /// Standard Win32 message numbers. WM_COPYDATA is read by the inner panel; the two key
        /// messages are read by this control's WndProc.
        /// </summary>
        private const uint WM_COPYDATA = 0x4A;
        private const int WM_KEYDOWN = 0x100;
        private const int WM_CHAR = 0x102;
        #endregion

        #region Constants
        private static readonly ITsButtonsBoardCustomFormatter _defaultFormatter = new DefaultFormatter();

		private static readonly Image DefaultReleasedButtonImage = Resources.tsButtonOff;
    	private static readonly Image DefaultPressedButtonImage = Resources.tsButtonOn;
    	private static readonly Image DefaultSelectedBadge = Resources.selectedBadge;
    	/// <summary>
    	/// Pixel offset of the badge from a button image's upper-left corner. Item-specific badges
    	/// from SetBadge are drawn at the same spot.
    	/// </summary>
    	private static readonly Point DefaultSelectedBadgeLocation = new Point(93, 51);
    	private static readonly Point DefaultPressedOffset = new Point(1, 1);
    	/// <summary>
    	/// Insets of the text area inside the button image. TextRectangle derives the drawable text
    	/// box from these and the released image size.
    	/// </summary>
    	private static readonly Padding DefaultTextPadding = new Padding(20, 24, 20, 24);
    	private static readonly Rectangle DefaultImageRectangle = Rectangle.Empty;

    	private const KnownColor DefaultSearchHighlightColor = KnownColor.Red;
    	private const KnownColor DefaultButtonTextColor = KnownColor.ControlText;
    	private const KnownColor DefaultContrastTextColor = KnownColor.White;
		
		private const float DefaultSearchHighlightWidth = 1f;
		private const bool DefaultContrastText = false;
		/// <summary>
		/// Alpha fraction for the text background; UpdateContrastText turns 0.5 into alpha 127.
		/// </summary>
		private const double DefaultContrastTextOpacity = 0.5;
		private const int designTimePlaceholderOpacity = 255;
		/// <summary>
		/// Negative spacing makes neighbouring button images overlap by 6 pixels, both across and
		/// down.
		/// </summary>
		private const int DefaultVerticalSpacing = -6;
		private const int DefaultHorizontalSpacing = -6;
		/// <summary>
		/// Shared layout for button text: centred both ways, trimmed with an ellipsis at a word.
		/// OnRightToLeftChanged edits its flags, and per-draw copies inherit them.
		/// </summary>
		private readonly StringFormat _textDrawingFormat;
        private readonly bool _adaptBadgeLocation;
        #endregion
        #region datamembers
        /// <summary>
        /// One entry per grid slot, in row-major order. UpdateButtonsAfterResize keeps the count at
        /// ButtonsInRow * ButtonsInColumn, and painting indexes it by that count.
        /// </summary>
        private readonly List<Button> _allButtons = new List<Button>();
        private Color _buttonTextColor;

        private IComponentChangeService changeService;
        private Point _pressedOffset = DefaultPressedOffset;

		private Padding _textPadding = DefaultTextPadding;
		private Rectangle _imageRectangle = DefaultImageRectangle;
		private ImageAttributes placeholderImageAttrs;
		private Image _releasedButtonImage = DefaultReleasedButtonImage;
    	private Image _pressedButtonImage = DefaultPressedButtonImage;

		private bool _contrastText;
		private double _contrastTextOpacity;
		private Color _contrastTextColor;
		private Brush _textBrush;
		private Brush _textBackgroundBrush;

    	private Image _selectedBadge = DefaultSelectedBadge;
    	private Point _selectedBadgeLocation = DefaultSelectedBadgeLocation;

        private bool _multipleSelectable;

        private int _verticalSpacing = DefaultVerticalSpacing;
        private int _horizontalSpacing = DefaultHorizontalSpacing;
        

		/// <summary>
		/// Master item list. It is cleared and refilled in place, so any reference to it sees new
		/// items at once.
		/// </summary>
		private readonly List<ItemInfo> _items = new List<ItemInfo>();
		/// <summary>
		/// Either the same object as _items (no filter) or a separate filtered list. Paging and
		/// slot binding read only this list.
		/// </summary>
		private IList<ItemInfo> _itemsAfterSearchFilter;

        private int _currentPage;
        /// <summary>
        /// Slot under the left button at mouse-down, kept until mouse-up. isCursorInPressedButton
        /// says whether the cursor is still over it, which decides if the pressed image is drawn.
        /// </summary>
        private Button pressedButton;
        private bool isCursorInPressedButton;
        /// <summary>
        /// Bottom of the last painted row plus one vertical spacing. It stays -1 until the first
        /// paint, and ConstrainSize uses it to place the down arrow and page label.
        /// </summary>
        private int _lowerRightButtonsYPoint = -1;
        /// <summary>
        /// Filter text typed so far. It is empty when no filter is active, and matches are
        /// underlined when painted.
        /// </summary>
        private string _includeFilter = string.Empty;

		#region Highlighting
		private Color _searchHighlightColor;
		private float _searchHighlightWidth;
    	private Pen _highlightPen;
        #endregion
        #endregion
        #region ctor
        public TsButtonsBoard() : this(true) {
        }

        /// <summary>
        /// The size check covers only the default images held at construction time.
        /// InitializeComponent must run before the panel sizes and event hookups below, because it
        /// creates those child controls.
        /// </summary>
        public TsButtonsBoard(bool adaptBadgeLocation) {
			if (_releasedButtonImage.Size != _pressedButtonImage.Size) {
				throw new InvalidOperationException(
					"Touch screen button must have two images of the same size.");
			}
            DoubleBuffered = true;
        	_adaptBadgeLocation = adaptBadgeLocation;

			// Start with no filter by pointing the filtered view at the master list itself.
			_itemsAfterSearchFilter = _items;
			InitializeComponent();
			
			panelButtonsContainer.MinimumSize = _releasedButtonImage.Size;
			_textDrawingFormat = new StringFormat {
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Center,
				Trimming = StringTrimming.EllipsisWord
			};
			// Each property setter rebuilds its pen or brush, so these assignments create the
			// drawing objects that painting needs. ContrastTextOpacity is set before
			// ContrastTextColor, so the first brush uses an empty color; the second call replaces
			// it.
			SearchHighlightColor = Color.FromKnownColor(DefaultSearchHighlightColor);
			SearchHighlightWidth = DefaultSearchHighlightWidth;
			ButtonTextColor = Color.FromKnownColor(DefaultButtonTextColor);
			ContrastTextOpacity = DefaultContrastTextOpacity;
			ContrastText = DefaultContrastText;
			ContrastTextColor = Color.FromKnownColor(DefaultContrastTextColor);
		    this.SetStyle(
		        ControlStyles.UserPaint |
		        ControlStyles.Selectable |
		        ControlStyles.AllPaintingInWmPaint, true);
		    AdaptResolutions();
            EnableRollover = true;
		    // The inner panel raises these events for the registered select-by-id message and for
		    // WM_COPYDATA, handled by SelectItemById and SelectItemByText.
		    panelButtonsContainer.SelectByID += SelectItemById;
            panelButtonsContainer.SelectByText += SelectItemByText;
        }
        #endregion

	    /// <summary>
	    /// Finds the first item whose formatted text equals the given string exactly
	    /// (case-sensitive). The Select flag chooses select or deselect. An unmatched text does
	    /// nothing.
	    /// </summary>
	    private void SelectItemByText(string text, MessageParameters parameter)
	    {
	        var item = _items.Where(i => !String.IsNullOrEmpty(i.Text) && i.Text.Equals(text)).FirstOrDefault();
	        if (item == null)
	        {
	            return;
	        }
            bool select = (parameter & MessageParameters.Select) != 0;
	        if (select)
	        {
	            Select(item);
	        }
	        else
	        {
                Deselect(item);
            }
	        UpdateButtonsList();
	    }

	    /// <summary>
	    /// Chooses the matching rule from the flags. Vendor selects the first item whose object is
	    /// an IPhoneFamily with that FamilyID, and it always selects. When some item is not IIdable
	    /// and id is below the item count, id is taken as a list index. Otherwise every item is
	    /// compared by its int ID, or by its key when Key is set and the key is not Int32.MinValue.
	    /// Mask compares bitwise; for example, id 0x6 matches uid 0x4 because 0x4 &amp; 0x6 is
	    /// nonzero. Without Mask the values must be equal.
	    /// </summary>
	    public void SelectItemById(int id, MessageParameters parameter)
        {
            bool select = (parameter & MessageParameters.Select) != 0;
            bool mask = (parameter & MessageParameters.Mask) != 0;
            bool key = (parameter & MessageParameters.Key) != 0;
            bool vendor = (parameter & MessageParameters.Vendor) != 0;
            if (vendor)
            {
                var item = _items.FirstOrDefault(p => p.Item is IPhoneFamily && (p.Item as IPhoneFamily).FamilyID == id);
                if (item != null)
                {
                    Select(item);
                    UpdateButtonsList();
                }
                return;
            }
            // Index mode. A negative id in this branch does nothing; the Select flag picks select
            // or deselect for _items[id].
            if (_items.Any(i => !(i.Item is IIdable)) && id < _items.Count) {
                if (id < 0) {
                    return;
                }
                var item = _items[id];
                if (select) {
                    Select(item.Item);
                } else {
                    Deselect(item.Item);
                }
                return;
            }
            IEnumerable<IIdable> items =
                _items.Select(i => i.Item as IIdable).Where(i => i != null);
            foreach (var item in items) {
                int uid = item.GetIntID();
                int k = item.GetIntKey();
                // Int32.MinValue from GetIntKey means there is no key, so the ID is used even when
                // Key is requested.
                uid = (key && k != Int32.MinValue) ? k : uid;
                if ((mask && (uid & id) != 0) || (!mask && uid == id)) {
                    if (select) {
                        Select(item);
                    } else {
                        Deselect(item);
                    }
                }
            }
        }

        #region logic

        /// <summary>
        /// Sets the navigation column's minimum height, 150 on low resolution and 203 otherwise. It
        /// stretches the page label from the up arrow's top to the down arrow's bottom and fits a
        /// "99/99" sample into it. It then narrows the column to its left padding plus one arrow
        /// width and centres the label under the up arrow.
        /// </summary>
        private void AdaptResolutions() {
            int minHeight = LowResSupport.IsLowRes ? 150 : 203;
            panelNavigationButtons.MinimumSize = new Size(panelNavigationButtons.Width, minHeight);

            labelPage.Top = buttonUp.Top;
            labelPage.Size = new Size(labelPage.Width, buttonDown.Top + buttonDown.Height);
            SizeF ext;
            // Minimum size is 10pt and maximum is the label's current size. If the current font is
            // below 10pt, AppropriateFont returns it unchanged.
            using (Graphics g = CreateGraphics())
            {
                labelPage.Font = AppropriateFont(g, 10.0f, labelPage.Font.Size, labelPage.Size, "99/99", labelPage.Font, out ext);
            }

            panelNavigationButtons.Width = panelNavigationButtons.Padding.Left + buttonUp.Width;
            buttonUp.Left = panelNavigationButtons.Width - buttonUp.Width;
            buttonDown.Left = panelNavigationButtons.Width - buttonDown.Width;
            labelPage.Left = buttonUp.Left + buttonUp.Width / 2 + buttonUp.Margin.Horizontal / 2 - (labelPage.Width / 2 + labelPage.Margin.Horizontal / 2);
        }

        /// <summary>
        /// Scales font f so that s fits layoutSize, clamped to the range min..max and floored to a
        /// whole point. When the two limits are equal, it returns a font of exactly that size. For
        /// example, a 24pt font, a 60x100 layout and an 80x30 measurement give hRatio 3.33 and
        /// wRatio 0.75. The smaller ratio gives 18pt, which is within range, so 18pt is returned.
        /// extent always holds the measurement of the returned font.
        /// </summary>
        private static Font AppropriateFont(Graphics g, float minFontSize, float maxFontSize, Size layoutSize, string s, Font f, out SizeF extent)
        {
            if (maxFontSize == minFontSize)
            {
                f = new Font(f.FontFamily, minFontSize, f.Style);
            }
            extent = g.MeasureString(s, f);
            if (maxFontSize <= minFontSize)
                return f;
            // The layout is integer and the extent is float, so these are float divisions. The
            // smaller ratio wins, so the text fits both dimensions.
            float hRatio = layoutSize.Height / extent.Height;
            float wRatio = layoutSize.Width / extent.Width;
            float ratio = (hRatio < wRatio) ? hRatio : wRatio;

            float newSize = f.Size * ratio;
            if (newSize < minFontSize)
                newSize = minFontSize;
            else if (newSize > maxFontSize)
                newSize = maxFontSize;
            newSize = (int)Math.Floor(newSize);

            // Modify provided font to needed size
            f = new Font(f.FontFamily, newSize, f.Style);
            extent = g.MeasureString(s, f);
            return f;
        }

        /// <summary>
        /// Hidden from the designer and the property grid; it only forwards to the base panel.
        /// </summary>
        [Browsable(false), Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeButtonTextColor()
		{
			// Designer serialization hook: the color is written only when it differs from the
			// default known color.
			return ButtonTextColor.ToKnownColor() != DefaultButtonTextColor;
		}

		[Category("Appearance"), Description("Specifies the amount to offset the text and the image when the button is pressed.")]
        public Color ButtonTextColor
        {
			get
			{
				return _buttonTextColor;
			}
			set
			{
				_buttonTextColor = value;
				// The brush is rebuilt on every set and used for all normal button text in
				// OnPanelPaint.
				if (_textBrush != null) _textBrush.Dispose();
				_textBrush = new SolidBrush(value);
				Invalidate(true);
			}
        }
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                // Site is assigned by the designer, so the placeholder image attributes and the
                // change-service hookup exist only at design time, which is also the only time
                // they are used. An alpha scale of 1 in the colour matrix keeps placeholders fully
                // opaque.
                base.Site = value;
				var cm = new ColorMatrix { Matrix33 = 1 };
            	placeholderImageAttrs = new ImageAttributes();
				placeholderImageAttrs.SetColorMatrix(cm);
                    
				changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                if (changeService != null)
                {
                    changeService.ComponentChanged += componentChange_ComponentChanged;
                }
            }
        }

        void componentChange_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // Any designer edit rebinds and repaints the slots, so the preview tracks property
            // changes.
            UpdateButtonsList();
        }

        private string MakeTextBreakable(string text)
        {
            if (text == null) return string.Empty;
            for (int i = 0; i < text.Length; ++i)
                switch (text[i])
                {
                    case '/':
                        text = text.Insert(i + 1, "\u200b").Insert(i, "\u200b");
                        // '/' now sits at i+1 and the inserted space at i+2; with the loop's ++i,
                        // scanning resumes at the character after both.
                        i += 2;
                        break;
                    case ':':
                        text = text.Insert(i + 1, "\u200b");
                        ++i;
                        break;

                }
            return text;
        }

        [Category("Appearance"), Description("Specifies the amount to offset the text and the image when the button is pressed.")]
        public Point PressedOffset
        {
			get
			{
				return _pressedOffset;
			}
            set
            {
                _pressedOffset = value ;
            }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializePressedOffset()
		{
			return PressedOffset != DefaultPressedOffset;
		}

		[DefaultValue(DefaultContrastText), Category("Appearance"), Description("Indicates whether a contrast background should be drawn underneath the text.")]
		public bool ContrastText
		{
			get
			{
				return _contrastText;
			}
			set
			{
				_contrastText = value;
				Invalidate(true);
			}
		}
		
		[DefaultValue(DefaultContrastTextOpacity), Description("The text contrast background opacity."), Category("Appearance")]
		public double ContrastTextOpacity
		{
			get
			{
				return _contrastTextOpacity;
			}
			set
			{
				// A fraction from 0 to 1, turned into an alpha of 0 to 255 by UpdateContrastText.
				// Values outside that range make Color.FromArgb throw.
				_contrastTextOpacity = value;
				UpdateContrastText();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeColor()
		{
			return ContrastTextColor.ToKnownColor() != DefaultContrastTextColor;
		}

		[Category("Appearance"), Description("Sets the text contrast background color.")]
		public Color ContrastTextColor
		{
			get
			{
				return _contrastTextColor;
			}
			set
			{
				_contrastTextColor = value;
				UpdateContrastText();
			}
		}

		private void UpdateContrastText()
		{
			// Alpha is truncated; for example, 0.5 * 255 = 127.5 gives 127.
			if (_textBackgroundBrush != null) _textBackgroundBrush.Dispose();
			_textBackgroundBrush = new SolidBrush(Color.FromArgb((int) (255 * ContrastTextOpacity), ContrastTextColor));
			Invalidate(true);
		}
	
        /// <summary>
        /// Insets of the text area from the button image edges, in the order left, top, right,
        /// bottom.
        /// </summary>
        [Description("The rectangle (relative to button image's upper-left coordinate) for the text."), Category("Layout")]
        public Padding TextPadding
        {
			get
			{
				return _textPadding;
			}
			set
			{
				_textPadding = value;
				Invalidate(true);
			}
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeTextPadding()
        {
            return !TextPadding.Equals(DefaultTextPadding);
        }


        /// <summary>
        /// An item's image is fitted inside this rectangle, keeping its aspect ratio and centred.
        /// The default empty rectangle gives the image no space.
        /// </summary>
        [Category("Layout"), Description("The rectangle (relative to button image's upper-left coordinate) for the button's image.")]
        public Rectangle ImageRectangle
        {
			get
			{
				return _imageRectangle;
			}
			set
			{
				_imageRectangle = value;
				Invalidate(true);
			}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeImageRectangle()
        {
            return !ImageRectangle.Equals(DefaultImageRectangle);
        }


        
				
		[Category("Appearance"), Description("The image for a released button.")]
    	public Image ReleasedButtonImage
    	{
    		get
    		{
    			return _releasedButtonImage;
    		}
    		set
    		{
    			_releasedButtonImage = value;
				Invalidate(true);
    		}
    	}

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeReleasedButtonImage()
        {
            return ReleasedButtonImage != DefaultReleasedButtonImage;
        }

        [Category("Appearance"), Description("The image for a pressed button.")]
        public Image PressedButtonImage
        {
            get
            {
                return _pressedButtonImage;
            }
            set
            {
                _pressedButtonImage = value;
                Invalidate(true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializePressedButtonImage()
        {
            return PressedButtonImage != DefaultPressedButtonImage;
        }
        
		[Description("The badge image to be put on a selected button"), Category("Appearance")]
    	public Image SelectedBadge
    	{
    		get
    		{
    			return _selectedBadge;
    		}
    		set
    		{
    			_selectedBadge = value;
    		}
    	}

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSelectedBadge()
        {
            return SelectedBadge != DefaultSelectedBadge;
        }

		[Description("The location for the badge image to be put on a selected button"), Category("Appearance")]
		public Point SelectedBadgeLocation
		{
			get
			{
				return _selectedBadgeLocation;
			}
			set
			{
				_selectedBadgeLocation = value;
			}
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSelectedBadgeLocation()
        {
            return SelectedBadgeLocation != DefaultSelectedBadgeLocation;
        }

    	[DefaultValue(false), Description("Specifies whether to allow multiple selected items."), Category("Behavior")]
		public bool MultipleSelectable
		{
			get
			{
				return _multipleSelectable;
			}
			set
			{
				_multipleSelectable = value;
				if (_multipleSelectable == false)
				{
					ResetSelectedItems();
				}
				Invalidate(true);
			}
		}

		[Description("The vertical spacing between the buttons."), DefaultValue(DefaultVerticalSpacing), Category("Layout")]
        public int VerticalSpacing {
            get {
                return _verticalSpacing;
            }
            set {
                if (value != _verticalSpacing) {
                    _verticalSpacing = value;
                    Invalidate(true);
                }
            }
        }

        [Description("The horizontal spacing between the buttons."), DefaultValue(DefaultHorizontalSpacing), Category("Layout")]
        public int HorizontalSpacing {
            get {
                return _horizontalSpacing;
            }
            set {
                if (value != _horizontalSpacing) {
                    _horizontalSpacing = value;
                    Invalidate(true);
                }
            }
        }
        /// <summary>
        /// Wraps each object in a new ItemInfo. Text, image and highlight data are computed now
        /// with the current formatters, so set the formatters before assigning items. Null throws
        /// ArgumentNullException.
        /// </summary>
        private void RefreshItemList(IEnumerable items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("value");
            }
            _items.Clear();
            foreach (object obj in items)
            {
                _items.Add(new ItemInfo(obj, Formatter, HighlightFormatter));
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("The items represtend by buttons on the board. The button's caption will be the object's ToString() value."), Category("Item")]
        public IEnumerable Items
        {
			// Returns a read-only snapshot of the item objects in list order; later changes to the
			// board do not show up in it.
			get
			{
				var objects = new Object[_items.Count];
				int i = 0;
				foreach (var item in _items)
				{
					objects[i] = item.Item;
					i ++;
				}
				return Array.AsReadOnly(objects);
			}

            set
            {
				// A new item set also clears the filter and returns to page 0 before the slots are
				// rebound.
				RefreshItemList(value);
                ClearIncludeFilter();
				ResetScroll();
				UpdateButtonsList();
            }
        }

		/// <summary>
		/// Replaces the items in place but keeps the current page and include filter, unlike the
		/// Items setter.
		/// </summary>
		public void UpdateItemList(IEnumerable itemsList)
        {
			RefreshItemList(itemsList);
			_itemsAfterSearchFilter = GetFilteredItems(_includeFilter);
            UpdateButtonsList();
        }

        
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IList SelectedItems
        {
			// Built from the unfiltered list, so items hidden by the filter still count as
			// selected.
			get
			{
				var objects = new ArrayList();
				foreach (ItemInfo itemInfo in _items)
				{
					if (itemInfo.Selected)
					{
						objects.Add(itemInfo.Item);
					}
				}
				return objects;
			}

			set
			{
				// Assigning a selection needs multiple selection. Membership uses IList.Contains,
				// and no ItemSelected or ItemDeselected events are raised.
				if (!MultipleSelectable)
				{
					throw new InvalidOperationException("This property cannot be set on single-select button boards.");
				}
				foreach (ItemInfo itemInfo in _items)
				{
					itemInfo.Selected = value.Contains(itemInfo.Item);
				}
				UpdateButtonsList();
			}
        }

        /// <summary>
        /// Matches with Equals and runs the private Select for every match. In single-select mode
        /// each match clears the others, so with duplicate equal items only the last stays
        /// selected.
        /// </summary>
        public void Select(object item) 
        {
			foreach (ItemInfo itemInfo in _items)
			{
				if (itemInfo.Item.Equals(item))
				{
					Select(itemInfo);
				}
			}
            UpdateButtonsList();
        }
        /// <summary>
        /// Matches by reference identity, not Equals, so an equal but distinct object is left
        /// selected.
        /// </summary>
        public void Deselect(object item) 
        {
			foreach (ItemInfo itemInfo in _items)
			{
				if (itemInfo.Item == item)
				{
					Deselect(itemInfo);
				}
			}
            UpdateButtonsList();
        }

        /// <summary>
        /// In single-select mode the others are cleared first without ItemDeselected events; only
        /// ItemSelected is raised, for this item. This raises the event even when the item was
        /// already selected.
        /// </summary>
        private void Select(ItemInfo itemInfo)
		{
			if (!MultipleSelectable)
			{
				ResetSelectedItems();
			}
			itemInfo.Selected = true;
            if (ItemSelected != null)
                ItemSelected(itemInfo.Item);
		}
		private void Deselect(ItemInfo itemInfo)
		{
			itemInfo.Selected = false;
            if (ItemDeselected != null)
                ItemDeselected(itemInfo.Item);
        }

        private void ShowBadge(ItemInfo itemInfo)
        {
            itemInfo.ShowBadge = true;
        }
        

        /// <summary>
        /// ShowBadge forces the selected badge onto an item whatever its selection state; it
        /// matches with Equals.
        /// </summary>
        public void ShowBadge(object item)
        {
            foreach (ItemInfo itemInfo in _items)
            {
                if (itemInfo.Item.Equals(item))
                {
                    ShowBadge(itemInfo);
                }
            }
            UpdateButtonsList();
        }

        private void HideBadge(ItemInfo itemInfo)
        {
            itemInfo.ShowBadge = false;
        }


        /// <summary>
        /// Matches by reference identity, like Deselect(object).
        /// </summary>
        public void HideBadge(object item)
        {
            foreach (ItemInfo itemInfo in _items)
            {
                if (itemInfo.Item == item)
                {
                    HideBadge(itemInfo);
                }
            }
            UpdateButtonsList();
        }


		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSearchHighlightColor()
		{
			return SearchHighlightColor.ToKnownColor() != DefaultSearchHighlightColor;
		}

		[Category("Appearance"), Description("The color of the underline which highlights incremental search matches.")]
		public Color SearchHighlightColor
		{
			get
			{
				return _searchHighlightColor;
			}
			set
			{
				_searchHighlightColor = value;
				UpdateHighlightPen();
			}
		}

		[Description("The width of the underline which highlights incremental search matches."), Category("Appearance"), DefaultValue(DefaultSearchHighlightWidth)]
		public float SearchHighlightWidth
		{
			get
			{
				return _searchHighlightWidth;
			}
			set
			{
				_searchHighlightWidth = value;
				UpdateHighlightPen();
			}
		}

		private void UpdateHighlightPen()
		{
			// A new pen on every change; painting uses it for search underlines.
			if (_highlightPen != null) _highlightPen.Dispose();
			_highlightPen = new Pen(SearchHighlightColor, SearchHighlightWidth);
			Invalidate();
		}
	    public void ResetScroll()
	    {
	        // Goes through the CurrentPage setter, so nothing is refreshed when the board is
	        // already on page 0.
	        CurrentPage = 0;
	    }

		
	    [Category("Layout"), Description("The number of buttons in a row which fit in the control's width.")]
        public int ButtonsInRow {
            get;
            private set;
        }

		[Description("The number of buttons in a column which fit in the control's height."), Category("Layout")]
        public int ButtonsInColumn {
            get;
            private set;
        }

        private int ItemsPerPage {
            get {
                return ButtonsInColumn * ButtonsInRow;
            }
        }

        /// <summary>
        /// Ceiling of the filtered item count over slots per page; for example, 23 items at 12 per
        /// page gives 1 remainder 11, so 2 pages. ItemsPerPage must be nonzero, which
        /// UpdateButtonsAfterResize sets up. The designer always shows at least one page.
        /// </summary>
        public int PagesCount
        {
            get
            {
                int allItemsCount = _itemsAfterSearchFilter.Count;
                int pagesCount = allItemsCount / ItemsPerPage;
                if (allItemsCount % ItemsPerPage != 0)
                {
                    pagesCount++;
                }
                if (DesignMode && pagesCount == 0)
                {
                    return 1;
                }
                return pagesCount;
            }
        }

        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }
            // Accepts values from 0 up to and including PagesCount. Setting the same value returns
            // without rebinding the slots.
            set
            {
                if (_currentPage == value)
                {
                    return;
                }
                if (value < 0) {
                    throw new ArgumentException(string.Format("Cannot change to a negative page {0}.", value));
                }
                if (value > PagesCount) {
                    throw new ArgumentException(string.Format("Cannot change to a non-existant page {0}.", value));
                }
                _currentPage = value; 
                UpdateButtonsList();
            }
        }

		/// <summary>
		/// Falls back to the shared DefaultFormatter, which shows ToString() and no image.
		/// </summary>
		private ITsButtonsBoardCustomFormatter Formatter
		{
			get
			{
				return (CustomFormatter ?? _defaultFormatter);
			}
		}

		public ITsButtonsBoardCustomFormatter CustomFormatter { get; set; }

        public ITsButtonsBoardHighlightFormatter HighlightFormatter { get; set; }

		/// <summary>
		/// Case-insensitive ordinal substring match. Items that have an image are matched against
		/// Item.ToString() rather than their display text. An empty filter returns _items itself,
		/// not a copy.
		/// </summary>
		private IList<ItemInfo> GetFilteredItems(string includeFilter)
		{
			if (String.IsNullOrEmpty(includeFilter))
			{
				return _items;
			}
			var requestedItems = new List<ItemInfo>();
			foreach (ItemInfo itemInfo in _items)
			{
			    string textToTest = itemInfo.Image != null ? itemInfo.Item.ToString() : itemInfo.Text;
			    if (textToTest != null && textToTest.IndexOf(includeFilter, StringComparison.OrdinalIgnoreCase) != -1)
				{
					requestedItems.Add(itemInfo);
				}
			}
			return requestedItems;
		}

        /// <summary>
        /// Binds slot i to filtered item CurrentPage * ItemsPerPage + i and hides slots past the
        /// end. For example, with 15 filtered items, 12 per page and page 1, slots 0 to 2 show
        /// items 12 to 14 and slots 3 to 11 are hidden.
        /// </summary>
        private void UpdateButtonsList() {
			//index of first item on this page
			int startIndex = CurrentPage * ItemsPerPage;
            for (int i = 0; i < _allButtons.Count; i++) {
                if (startIndex + i >= _itemsAfterSearchFilter.Count)
                {
                    _allButtons[i].Visible = false;
                }
                else
                {
                    ItemInfo itemInfo = _itemsAfterSearchFilter[startIndex + i];
                    var button = _allButtons[i];
                    button.ItemInfo = itemInfo;
                    button.Visible = true;
                }
            }
			// With rollover and more than one page, both arrows show everywhere. Without rollover,
			// down shows only before the last page and up only after the first.
			buttonDown.Visible = DesignMode || EnableRollover && PagesCount > 1 || CurrentPage + 1 < PagesCount;
			buttonUp.Visible = DesignMode || EnableRollover && PagesCount > 1 || CurrentPage > 0;
            // The label shows a 1-based page such as "2 / 3", and is visible only in the designer
            // or when there is more than one page.
            labelPage.Text = String.Format("{0} / {1}", CurrentPage + 1, PagesCount);
            labelPage.Visible = DesignMode || EnableRollover && PagesCount > 1 || PagesCount > 1;
			Invalidate(true);
        }

		//The delegate associated with the ItemSelected event.
		public delegate void ItemEventHandler (object selectedItem);

		
		[Category("Item"), Description("Occurs when an item is selected.")]
		public event ItemEventHandler ItemSelected;

		
		[Category("Item"), Description("Occurs when an item is deselected.")]
		public event ItemEventHandler ItemDeselected;

	    /// <summary>
	    /// Uses the item's position in the unfiltered list and reference identity, so the page
	    /// number ignores any active filter. Returns -1 when the item is absent.
	    /// </summary>
	    public int GetPageIndex(object item)
	    {
	        for (int i = 0; i < _items.Count; ++i)
	        {
	            if (_items[i].Item == item)
	            {
	                return i/ItemsPerPage;
	            }
	        }
	        return -1;
	    }
        /// <summary>
        /// A left press on a visible slot starts a press. The pressed image shows until the cursor
        /// leaves that slot or the button is released.
        /// </summary>
        private void panelButtonsContainer_MouseDown(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				Button button = GetButtonByPosition(e.X, e.Y);
				if (!ReferenceEquals(button, pressedButton))
				{
					pressedButton = button;
					isCursorInPressedButton = true;
					Invalidate(true);
				}
			}
        }

        
		/// <summary>
		/// Only the entering and leaving of the pressed slot causes a repaint; other movement is
		/// ignored.
		/// </summary>
		private void panelButtonsContainer_MouseMove(object sender, MouseEventArgs e) {
			if (pressedButton != null)
			{
				Button button = GetButtonByPosition(e.X, e.Y);
				bool _isCursorInPressedButton = ReferenceEquals(button, pressedButton);
				if (_isCursorInPressedButton != isCursorInPressedButton)
				{
					isCursorInPressedButton	= _isCursorInPressedButton;
					Invalidate(true);
				}
			}
        }

		private void panelButtonsContainer_MouseLeave(object sender, EventArgs e)
		{
			// Leaving the panel drops the pressed look, but pressedButton stays set, so coming
			// back over the slot shows it pressed again.
			if (isCursorInPressedButton)
			{
				isCursorInPressedButton = false;
				Invalidate(true);
			}
		}

		/// <summary>
		/// A release over the same slot toggles that item's selection; a release anywhere else
		/// cancels the press. Either way the press state is cleared.
		/// </summary>
		private void panelButtonsContainer_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && pressedButton != null)
			{
				Button button = GetButtonByPosition(e.X, e.Y);
				if (ReferenceEquals(button, pressedButton))
				{
					ItemInfo itemInfo = pressedButton.ItemInfo;
					if (!itemInfo.Selected)
					{
						Select(itemInfo);
					}
					else
					{
						Deselect(itemInfo);
					}
				
					pressedButton = null;
					isCursorInPressedButton = false;
				}
				else
				{
					pressedButton = null;
					isCursorInPressedButton = false;
				}
				Invalidate(true);
			}
		}

		/// <summary>
		/// Turns a panel point into a grid cell by dividing by the image size plus spacing. For
		/// example, with a 120x80 image and spacing -6 the pitch is 114x74, so x=250, y=100 gives
		/// column 2, row 1 and slot index ButtonsInRow + 2. Points outside the grid or on hidden
		/// slots give null. It uses the pressed image size, while the resize code uses the released
		/// image; both are expected to be the same size.
		/// </summary>
		private Button GetButtonByPosition(int x, int y)
		{
			
			if (x < 0 || x >= ButtonsInRow * (_pressedButtonImage.Width + HorizontalSpacing)) 
			{
				return null;
			}
			int i = y / (_pressedButtonImage.Height + VerticalSpacing);     
			if (i < 0 || i >= ButtonsInColumn)
			{
				return null;
			}
			int j = x / (_pressedButtonImage.Width + HorizontalSpacing);	
			if (j < 0 || j >= ButtonsInRow)
			{
				return null;
			}
			int _y = i * (_pressedButtonImage.Height + VerticalSpacing);
			int _x = j * (_pressedButtonImage.Width + HorizontalSpacing);
			if (y - _y >= _pressedButtonImage.Height || x - _x >= _pressedButtonImage.Width)
			{
				return null;
			}
			int index = i * ButtonsInRow + j;
			Button button = _allButtons[index];
			if (!button.Visible)
			{
				return null;
			}
			return button;
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle TextRectangle {
			// Text box derived from TextPadding and the released image. For example, a 120x80
			// image with padding 20,24,20,24 gives (20, 24, 80, 32). The setter does the reverse
			// calculation.
			get {
				Image image = _releasedButtonImage;
				return new Rectangle(_textPadding.Left, _textPadding.Top, 
							image.Width - _textPadding.Left - _textPadding.Right, image.Height - _textPadding.Top - _textPadding.Bottom);
			}
			set {
				Image image = _releasedButtonImage;
				_textPadding.Top = value.Top;
				_textPadding.Left = value.Left;
				_textPadding.Bottom = image.Height - value.Bottom;
				_textPadding.Right = image.Width - value.Right;
				Invalidate(true);
			}
		}

        /// <summary>
        /// Lets paging wrap from the last page to the first and back. It also keeps both arrows
        /// visible whenever there is more than one page.
        /// </summary>
        public bool EnableRollover { get; set; }

	    /// <summary>
	    /// When on, Enter toggles the item in the first slot of the current page.
	    /// </summary>
	    public bool EnableEnterKeySelect { get; set; }

	    /// <summary>
	    /// When on, selected items are drawn in bold instead of getting the selected badge.
	    /// </summary>
	    public bool SelectedIsBolden { get; set; }

	    
        /// <summary>
        /// Walks the grid row by row. r indexes _allButtons in the same row-major order
        /// UpdateButtonsList uses, and x and y step by image size plus spacing. Each visible slot
        /// is drawn as background image, item image, fitted text, search underline, then badges. In
        /// the designer, hidden slots get a placeholder instead. The graphics state is saved and
        /// restored so these settings don't leak.
        /// </summary>
        protected void OnPanelPaint(PaintEventArgs e) {
            Graphics g = e.Graphics;
			GraphicsState gs = g.Save();
			try {
                g.SmoothingMode = SmoothingMode.AntiAlias;

				Rectangle textRectangle = TextRectangle;
				int r = 0, y=0;
				Brush designTimeBrush = null;
				Pen designTimePen = null;
				bool designTime = DesignMode;
				if (designTime)
				{
					designTimeBrush = new SolidBrush(Color.FromArgb(designTimePlaceholderOpacity, ForeColor));
					designTimePen = new Pen(Color.FromArgb(designTimePlaceholderOpacity, SearchHighlightColor), SearchHighlightWidth);
				}
				for (int row = 0; row < ButtonsInColumn; row++)
				{
                    int x = 0;
                    for (int column = 0; column < ButtonsInRow; column++)
                    {
                        Button button = _allButtons[r];
					    if (button.Visible)
					    {
                            bool pressed = ReferenceEquals(button, pressedButton) && isCursorInPressedButton;
                            Image releasedOrPressedImage = pressed ? _pressedButtonImage : _releasedButtonImage;
                            // Active highlight data replaces both background images and, further
                            // down, the font and text brush.
                            if (button.ItemInfo.HighlightData !=null && button.ItemInfo.HighlightData.Active)
					        {
					            releasedOrPressedImage = pressed ? button.ItemInfo.HighlightData.PressedImage : button.ItemInfo.HighlightData.ReleasedImage;
					        }

					        g.DrawImage(releasedOrPressedImage, x, y, _pressedButtonImage.Width, _pressedButtonImage.Height);
						    Image image = button.ItemInfo.Image;
						    if (image != null)
						    {
							    RectangleF rect = _imageRectangle;
							    rect.Offset(x, y);
							    if (pressed)
							    {
								    rect.Offset(PressedOffset);
							    }

							    // Fits the image inside the rectangle, keeping its aspect ratio,
							    // then centres it. For example, a 100x50 image (aspect 0.5) in a
							    // 60x40 rectangle takes the width branch: w=60, h=30, which fits,
							    // and it is shifted down by 5.
							    float aspect = ((float) image.Height) / (image.Width);
							    int w,h;
							    if (image.Height > image.Width)
							    {
								    h = (int) rect.Height;
								    w = (int) (rect.Height/aspect);
								    if (w > rect.Width)
								    {
									    w = (int) rect.Width;
									    h = (int) (rect.Width*aspect);
								    }
							    }
							    else
							    {
								    w = (int) (rect.Width);
								    h = (int) (rect.Width*aspect);
								    if (h > rect.Height)
								    {
									    h = (int) rect.Height;
									    w = (int) (rect.Height/aspect);
								    }
							    }
							    rect.Offset((rect.Width-w)/2, (rect.Height-h)/2);
							    rect.Width = w;
							    rect.Height = h;
							    g.DrawImage(image, rect);
						    }
                            Rectangle textRec = textRectangle;
						    textRec.Offset(x, y);
						    if (pressed)
						    {
							    textRec.Offset(PressedOffset);
						    }
						    // Matches, and the underline positions, are computed in this breakable
						    // text, with the zero-width spaces already inserted.
						    string text = MakeTextBreakable(button.ItemInfo.Text);
                            // The font is cloned because it is disposed in the finally block
                            // below; the shared GlobalUI font must stay usable.
                            Font textFont = (button.ItemInfo.HighlightData != null && button.ItemInfo.HighlightData.Active) ? (Font)button.ItemInfo.HighlightData.Font.Clone() : (Font)GlobalUI.Default.MessageText.Clone();
					    
                            if (SelectedIsBolden && button.ItemInfo.Selected)
					        {
					            Font boldFont = new Font(textFont.FontFamily, textFont.Size, FontStyle.Bold);
					            textFont.Dispose();
					            textFont = boldFont;
					        }
						    try
						    {
							    // Shrinks the font one point at a time until every word fits the
							    // text width and the wrapped text fits the height. It stops at the
							    // first size whose next step would be 8pt or less, so shrinking
							    // ends at 9pt. For example, a 14pt font that never fits is tried
							    // at 13, 12, 11, 10 and 9, and is drawn at 9pt.
							    while (true)
							    {
                                    var lastTailingSpaceOrLastWord = false;
                                    var startIndex = 0;
                                    for (int i = 0; i <= text.Length; i++)
                                    {
                                        // A segment ends at whitespace, at a zero-width space or
                                        // at the end of the text. Any segment wider than the text
                                        // box forces a smaller font even if the wrapped height
                                        // would fit.
                                        if ((i == text.Length || Char.IsWhiteSpace(text[i]) || text[i] == '\u200b'))
                                        {
                                            var sizeTillWhiteSpace = g.MeasureString(text.Substring(startIndex, i - startIndex), textFont);
                                            lastTailingSpaceOrLastWord = sizeTillWhiteSpace.Width > textRec.Width;
                                            if (lastTailingSpaceOrLastWord)
                                                break;
                                            startIndex = i + 1;
                                            i++;
                                        }
                                    }

                                    if (!lastTailingSpaceOrLastWord)
                                    {
								        SizeF sizeF = g.MeasureString(text, textFont, textRec.Width, _textDrawingFormat);
								        if (sizeF.Height <= textRec.Height)
								        {
									        break;
								        }
                                    }
                                    float smallerSize = textFont.SizeInPoints - 1;
                                    if (smallerSize <= 8)
                                    {
                                        break;
                                    }
							        Font smallerFont = new Font(textFont.FontFamily, smallerSize, textFont.Style, GraphicsUnit.Point);
							        textFont.Dispose();
							        textFont = smallerFont;
							    }
							    if (ContrastText)
							    {
								    using (var textDrawingFormat = new StringFormat(_textDrawingFormat))
								    {
									    var ranges = new[] {new CharacterRange(0, text.Length)};
									    textDrawingFormat.SetMeasurableCharacterRanges(ranges);
									    // One range covering the whole text gives a single
									    // region. Its bounds, grown by 2 pixels on each side
									    // and moved 1 up and left, become a rounded background
									    // with radius 2 behind the text.
									    Region[] regions = g.MeasureCharacterRanges(text, textFont, textRec, textDrawingFormat);
									    Region region = regions[0]; // contains one region
									    RectangleF bounds = region.GetBounds(g);
									    bounds.Inflate(2, 2);
									    bounds.Offset(-1, -1);
									    using (GraphicsPath path = Utils.CreatePathForRoundedRectangle(bounds, 2))
										    g.FillPath(_textBackgroundBrush, path);
								    }
							    }
							    g.DrawString(text, textFont, (button.ItemInfo.HighlightData != null && button.ItemInfo.HighlightData.Active) ? button.ItemInfo.HighlightData.ForeColorBrush : _textBrush, textRec, _textDrawingFormat);
							    //highlight underline
							    int indexOfIncludeFilter =
								    string.IsNullOrEmpty(_includeFilter) ? -1 : text.IndexOf(_includeFilter, StringComparison.OrdinalIgnoreCase);
							    if (indexOfIncludeFilter != -1 && SearchHighlightWidth > 0)
							    {
								    using (var textDrawingFormat = new StringFormat(_textDrawingFormat))
								    {
									    // One range per character gives one region per glyph, so
									    // the underline follows the match across line breaks.
									    var ranges = new CharacterRange[_includeFilter.Length];
									    for (int ri = 0; ri < _includeFilter.Length; ri++)
									    {
										    ranges[ri] = new CharacterRange(indexOfIncludeFilter + ri, 1);
									    }
									    textDrawingFormat.SetMeasurableCharacterRanges(ranges);
									    Region[] regions = g.MeasureCharacterRanges(text, textFont, textRec, textDrawingFormat);
									    foreach (Region region in regions)
									    {
										    RectangleF rect = region.GetBounds(g);
										    g.DrawLine(_highlightPen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
									    }
								    }
							    }
						    }
						    finally
						    {
						        textFont.Dispose();
						    }

						    //draw badge
						    if (SelectedBadge != null && ((button.ItemInfo.Selected && SelectedIsBolden==false) || button.ItemInfo.ShowBadge))
						    {
							    Point badgeLocation = SelectedBadgeLocation;
							    badgeLocation.Offset(x, y);
							    if (pressed)
							    {
								    badgeLocation.Offset(PressedOffset);
							    }
							    g.DrawImage(SelectedBadge, badgeLocation);
						    }
                        
						    // An item's own badge is drawn at the same spot after the selected
						    // badge, so it covers it.
						    if (button.ItemInfo.Badge != null)
						    {
							    Point badgeLocation = SelectedBadgeLocation;
							    badgeLocation.Offset(x, y);
							    if (pressed)
							    {
								    badgeLocation.Offset(PressedOffset);
							    }
							    g.DrawImage(button.ItemInfo.Badge, badgeLocation);
						    }

					    }
					    else if (designTime)
					    {
						    var drawRect = new Rectangle(x, y, _releasedButtonImage.Width, _releasedButtonImage.Height);
						    e.Graphics.DrawImage(_releasedButtonImage, drawRect, 0, 0, _releasedButtonImage.Width, _releasedButtonImage.Height, GraphicsUnit.Pixel, placeholderImageAttrs);

						    // Every other placeholder gets a badge and an underlined "holder" so
						    // the designer previews the badge and highlight styles.
						    if (SelectedBadge != null && button.Index % 2 != 0)
						    {
							    g.DrawImage(SelectedBadge, x + SelectedBadgeLocation.X, y + SelectedBadgeLocation.Y);
						    }
						    var textDrawingRectangle = (RectangleF) textRectangle;
						    textDrawingRectangle.Offset(x, y);

						    string text =  string.Format("Placeholder [{0},{1}]", row, column);

						    e.Graphics.DrawString(text, Font, designTimeBrush , textDrawingRectangle, _textDrawingFormat);

						    if (SearchHighlightWidth > 0)
						    {
							    int indexOfIncludeFilter = text.IndexOf("holder");
							    using (var textDrawingFormat = new StringFormat(_textDrawingFormat))
							    {
								    var ranges = new[] {new CharacterRange(indexOfIncludeFilter, "holder".Length)};
								    textDrawingFormat.SetMeasurableCharacterRanges(ranges);
								    Region[] regions = g.MeasureCharacterRanges(text, Font, textDrawingRectangle, textDrawingFormat);
								    Region region = regions[0];
								    RectangleF rect = region.GetBounds(g);
								    g.DrawLine(designTimePen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
							    }
						    }
					    }
					    r ++;
					    x += _pressedButtonImage.Width + HorizontalSpacing;
                    }
				    y += _pressedButtonImage.Height + VerticalSpacing;
			    }
                // The navigation layout follows the painted grid height, so ConstrainSize runs
                // after every paint.
                _lowerRightButtonsYPoint = y;
			    ConstrainSize();
			}
            finally
			{
				g.Restore(gs);
			}
        }

        /// <summary>
        /// Moves one page back, wrapping to the last page when rollover is on. Returns whether the
        /// page changed. With no pages it does nothing and returns false.
        /// </summary>
        public bool ScrollUp()
        {
            if (PagesCount == 0)
            {
                return false;
            }
            if (CurrentPage <= 0)
            {
                if (EnableRollover)
                {
                    CurrentPage = PagesCount - 1;
                    return true;
                }
                return false;
            }
            CurrentPage--;
            return true;
        }
         
        /// <summary>
        /// For example, with 3 pages, being on page 2 and rollover on, this goes to page 0 and
        /// returns true; with rollover off it returns false.
        /// </summary>
        public bool ScrollDown()
        {
            if (PagesCount == 0)
            {
                return false;
            }
            if (CurrentPage + 1 >= PagesCount) {
                if (EnableRollover)
                {
                    CurrentPage = 0;
                    return true;
                }
                return false;
            }
            CurrentPage++;
            return true;
        }
		
        private void buttonUp_Click(object sender, EventArgs e)
        {
            ScrollUp();
            // Gives focus back to the board so typed characters keep going to the filter after an
            // arrow is clicked.
            Focus();
        }

		
        private void buttonDown_Click(object sender, EventArgs e) {
            ScrollDown();
            Focus();
        }

        [Browsable(false)]
        public string IncludeFilter {
            get {
                return _includeFilter;
            }
        }

        /// <summary>
        /// Points the view back at the master list and raises FilterChanged. The current page is
        /// kept.
        /// </summary>
        public void ClearIncludeFilter() {
            _includeFilter = String.Empty;
			_itemsAfterSearchFilter = _items;
            UpdateButtonsList();
            if (FilterChanged != null)
            {
                FilterChanged(this);
            }
        }

        /// <summary>
        /// A filter that matches nothing is rejected: the method returns false and the filter and
        /// view stay unchanged. That is how typed characters that match no item are dropped. On
        /// success the slots are rebound, the board returns to page 0 and FilterChanged is raised.
        /// </summary>
        public bool SetIncludeFilter(string value) {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            if (value == _includeFilter) {
                return true;
            }

			IList<ItemInfo> requestedItems = GetFilteredItems(value);
			if (requestedItems.Count == 0)
			{
				return false;
			}
			_itemsAfterSearchFilter = requestedItems;
			_includeFilter = value;
            UpdateButtonsList();
            ResetScroll();
            if (FilterChanged != null)
            {
                FilterChanged(this);
            }
            return true;
        }

		//The delegate associated with the FilterChanged event.
		public delegate void FilterChangedHandler(TsButtonsBoard sender);

		[Description("Occurs when a filter is changed."), Category("Behavior")]
		public event FilterChangedHandler FilterChanged;

		/// <summary>
		/// Layout of the block that WM_COPYDATA's lParam points to. LpData is read as an ANSI
		/// string, and that string is the text for SelectItemByText.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr DwData;
            public int CbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string LpData;
        }
        #region WndProc overridden method
        /// <summary>
        /// Lets the base class handle the message first, then turns raw key messages into the
        /// board's own key handlers. The current modifier keys are ORed in. For WM_CHAR, KeyValue
        /// drops them again, leaving the character code from wParam.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_CHAR || m.Msg == WM_KEYDOWN)
            {
                KeyEventArgs e = new KeyEventArgs((Keys)((int)m.WParam | (int)ModifierKeys));
                switch (m.Msg)
                {
                    case WM_CHAR:
                        KeyPressEventArgs ee = new KeyPressEventArgs((char)e.KeyValue);
                        TsButtonBoard_OnKeyPress(ee);
                        break;
                    case WM_KEYDOWN:
                        TsButtonBoard_OnKeyDown(e);
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// A printable character extends the filter by one; if the longer filter matches nothing,
        /// the character is ignored. Enter, when enabled, toggles the item in slot 0 of the current
        /// page and clears any pending press.
        /// </summary>
        private void TsButtonBoard_OnKeyPress(KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar))
            {
                SetIncludeFilter(IncludeFilter + e.KeyChar);
            }
            else if (e.KeyChar == '\r' && EnableEnterKeySelect && _allButtons.Count > 0 && _allButtons[0].Visible)
            {
                var itemInfo = _allButtons[0].ItemInfo; 
                if (!itemInfo.Selected)
                {
                    Select(itemInfo);
                }
                else
                {
                    Deselect(itemInfo);
                }

                pressedButton = null;
                isCursorInPressedButton = false;
                Invalidate(true);
            }
        }

        private void TsButtonBoard_OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Back:
                case Keys.Delete:
                    {
                        if (IncludeFilter.Length > 0)
                        {
                            // Removes the last filter character; when it becomes empty, the full
                            // list is shown again if there are any items.
                            SetIncludeFilter(IncludeFilter.Substring(0, IncludeFilter.Length - 1));
                        }
                        break;
                    }
                case Keys.PageUp:
                    {
                        ScrollUp();
                        break;
                    }
                case Keys.PageDown:
                    {
                        ScrollDown();
                        break;
                    }
            }
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            if (RightToLeft == RightToLeft.Yes)
            {
                // Only the shared format changes; the copies made while painting pick the flag up
                // on the next paint.
                _textDrawingFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            else
            {
                _textDrawingFormat.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
            }
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Positive wheel delta pages up, negative pages down, and zero does nothing.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e) {
            if (e.Delta > 0) {
                ScrollUp();
            } else if (e.Delta < 0) {
                ScrollDown();
            }
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Slots across = (width - image width) / pitch + 1, and the same is done for height. For
        /// example, width 426, image width 120 and spacing -6 give 306 / 114 = 2, plus 1 = 3
        /// across. When the shape changes, the page is recalculated so the first item shown stays
        /// on screen. For example, page 2 at 12 per page starts at item 24, which at 15 per page is
        /// page 1.
        /// </summary>
        protected void UpdateButtonsAfterResize() {
            int elements = ButtonsInRow * ButtonsInColumn;
            int newRows = (panelButtonsContainer.Width - _releasedButtonImage.Width)
                / (_releasedButtonImage.Width + HorizontalSpacing) + 1;
            int newColumns = (panelButtonsContainer.Height - _releasedButtonImage.Height)
                / (_releasedButtonImage.Height + VerticalSpacing) + 1;
            if (newRows == ButtonsInRow && newColumns == ButtonsInColumn) {
                return;
            }
            ButtonsInRow = newRows;

            ButtonsInColumn = newColumns;
            int newElements = newRows * (newColumns);
            int newStartIndex = CurrentPage * elements;
            // Set directly on the field, so the setter's range checks and refresh are bypassed;
            // the refresh happens at the end.
            _currentPage = newStartIndex / newElements;
            // Trims or extends the slot list to the new count. When only the grid shape changed
            // but the count stayed the same, the method returns before rebinding.
            if (newElements < _allButtons.Count) {
				_allButtons.RemoveRange(newElements, _allButtons.Count - newElements);
            }
			else if (newElements > _allButtons.Count)
			{
				for (int i = _allButtons.Count; i < newElements; i++)
				{
					_allButtons.Add(new Button(i));
				}
			}
			else
		  		return;
            UpdateButtonsList();
        }

        /// <summary>
        /// Places the down arrow's bottom, and the label's height, at the greater of the grid
        /// bottom and the navigation column's minimum height. For example, a minimum of 203 and a
        /// grid bottom of 370 use 370.
        /// </summary>
        private void ConstrainSize()
        {
            int yStop = panelNavigationButtons.MinimumSize.Height;
            int order = yStop <= _lowerRightButtonsYPoint ? _lowerRightButtonsYPoint : yStop;
            buttonDown.Top = order - buttonDown.Height;
            labelPage.Height = order;
        }
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
            // Every size or position change recalculates the grid shape.
            base.SetBoundsCore(x, y, width, height, specified);
            UpdateButtonsAfterResize();
        }

        private void panelButtonsContainer_Paint(object sender, PaintEventArgs e) {
            OnPanelPaint(e);
        }

		/// <summary>
		/// Clears every selection without raising ItemDeselected, then rebinds once.
		/// </summary>
		public void ResetSelectedItems()
		{
			foreach (ItemInfo itemInfo in _items)
			{
				itemInfo.Selected = false;
			}
			UpdateButtonsList();
		}

		public void ClearBadges()
		{
			foreach (ItemInfo itemInfo in _items)
			{
				itemInfo.Badge = null;
			}
			UpdateButtonsList();
		}

		/// <summary>
		/// Sets the image drawn at the badge location for every item equal to the given one. A null
		/// badge removes it.
		/// </summary>
		public void SetBadge(object item, Image badge)
		{
			foreach (ItemInfo itemInfo in _items)
			{
				if (itemInfo.Item.Equals(item))
				{
					itemInfo.Badge = badge;
				}
			}
			UpdateButtonsList();
		}
		/// <summary>
		/// A grid slot. ItemInfo is set when the slot is bound, and Index is its row-major
		/// position, which design-time painting uses to alternate badges.
		/// </summary>
		protected class Button
		{
			public ItemInfo ItemInfo;
			public bool Visible;
			public readonly int Index;

			public Button(int index)
			{
				Index = index;
				Visible = true;
			}
		}
		/// <summary>
		/// Wraps one item together with its formatted text and image, optional highlight data, and
		/// selection and badge state. Text, Image and HighlightData are fixed at construction.
		/// </summary>
		public class ItemInfo
		{
            
			public readonly object Item;
			public readonly string Text;
			public readonly Image Image;
			public readonly HighlightInfo HighlightData;
			public bool Selected;
			public bool ShowBadge;
			public Image Badge;

			public ItemInfo(object item, ITsButtonsBoardCustomFormatter formatter, ITsButtonsBoardHighlightFormatter highlightFormatter)
			{
				Item = item;
				formatter.Format(item, out Text, out Image);
				if (highlightFormatter != null)
				{
					// HighlightData starts null and is passed by ref, so the formatter may leave
					// it null; painting checks for null.
					highlightFormatter.Format(item, ref HighlightData);
				}
			}
		}

		private class DefaultFormatter : ITsButtonsBoardCustomFormatter
		{
			/// <summary>
			/// Uses ToString() for the caption, with an empty string instead of null, and no image.
			/// </summary>
			public void Format(object obj, out string text, out Image image)
			{
				text = obj.ToString() ?? string.Empty;
				image = null;
			}
		}
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when there is one, then lets the base panel dispose
            // its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (_textBrush != null) _textBrush.Dispose();
                if (_textBackgroundBrush != null) _textBackgroundBrush.Dispose();
                if (_highlightPen != null) _highlightPen.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            panelButtonsContainer = new MySpecialPanel(); 
            panelNavigationButtons = new SmoothPanel();
			this.labelPage = new System.Windows.Forms.Label();
            buttonDown = new PictureButton();
            buttonUp = new PictureButton();
            panelNavigationButtons.SuspendLayout();
            SuspendLayout();
            // 
            // panelButtonsContainer
            // 
            panelButtonsContainer.Dock = DockStyle.Fill;
            panelButtonsContainer.Location = new Point(0, 0);
            panelButtonsContainer.Margin = new Padding(0);
            panelButtonsContainer.Name = "panelButtonsContainer";
            panelButtonsContainer.Size = new Size(426, 433);
            panelButtonsContainer.TabIndex = 0;
            panelButtonsContainer.MouseLeave += panelButtonsContainer_MouseLeave;
            panelButtonsContainer.Paint += panelButtonsContainer_Paint;
            panelButtonsContainer.MouseMove += panelButtonsContainer_MouseMove;
            panelButtonsContainer.MouseDown += panelButtonsContainer_MouseDown;
            panelButtonsContainer.MouseUp += panelButtonsContainer_MouseUp;
            //
            // panelNavigationButtons
            //
            panelNavigationButtons.BackColor = Color.Transparent;
            panelNavigationButtons.Controls.Add(buttonDown);
            panelNavigationButtons.Controls.Add(buttonUp);
            panelNavigationButtons.Controls.Add(labelPage);
            panelNavigationButtons.Dock = DockStyle.Right;
            panelNavigationButtons.Location = new Point(426, 0);
            panelNavigationButtons.Margin = new Padding(0);
            panelNavigationButtons.Name = "panelNavigationButtons";
            panelNavigationButtons.Padding = new Padding(20, 0, 0, 0);
            panelNavigationButtons.Size = new Size(70, 433);
            panelNavigationButtons.TabIndex = 1;
            //
            // labelPage
            //
            this.labelPage.Anchor = AnchorStyles.Top;
            this.labelPage.Location = new System.Drawing.Point(23, 0);
            this.labelPage.Name = "labelPage";
            this.labelPage.Size = new System.Drawing.Size(70, 416);
            this.labelPage.TabIndex = 2;
            this.labelPage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonDown
            //
            buttonDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonDown.AutoSize = true;
            buttonDown.Location = new Point(23, 356);
            buttonDown.Name = "buttonDown";
            buttonDown.PressedImage = Resources.scrollDownOn;
            buttonDown.ReleasedImage = Resources.scrollDownOff;
            buttonDown.Size = new Size(70, 70);
            buttonDown.TabIndex = 1;
            buttonDown.Click += buttonDown_Click;
            //
            // buttonUp
            // 
            buttonUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonUp.AutoSize = true;
            buttonUp.Location = new Point(23, 5);
            buttonUp.Name = "buttonUp";
            buttonUp.PressedImage = Resources.scrollUpOn;
            buttonUp.ReleasedImage = Resources.scrollUpOff;
            buttonUp.Size = new Size(70, 70);
            buttonUp.TabIndex = 0;
            buttonUp.Click += buttonUp_Click;
            // 
            // TsButtonsBoard
            //
            AutoSize = true;
            BackColor = Color.Transparent; 
            Controls.Add(panelButtonsContainer);
            Controls.Add(panelNavigationButtons);
            Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Name = "TsButtonsBoard";
            Size = new Size(538, 450);
            panelNavigationButtons.ResumeLayout(false);
            panelNavigationButtons.PerformLayout();
            ResumeLayout(false);

        }
        #endregion
        #region Designer Elements'
        private IContainer components;
        private MySpecialPanel panelButtonsContainer;
		private SmoothPanel panelNavigationButtons;
        private PictureButton buttonDown;
        private PictureButton buttonUp;
        private Label labelPage;

	    
        #endregion
        #region utilities
        private class MySpecialPanel : Panel
        {
            public MySpecialPanel()
            {
                DoubleBuffered = true;
            }
            /// <summary>
            /// Lets the base class handle the message first. The message number looked up from
            /// WindowsMessagesRegistrar carries an item id in wParam and flags in lParam.
            /// WM_COPYDATA carries the text in its data block and the flags in wParam.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                base.WndProc(ref m);
                if (SelectByID != null && m.Msg == mSelectByIDMsg)
                {
                    SelectByID((int)m.WParam, (MessageParameters)(int)m.LParam);
                }
                else if (SelectByText != null && m.Msg == WM_COPYDATA)
                {
                    var cs = (COPYDATASTRUCT)m.GetLParam(typeof(COPYDATASTRUCT));
                    SelectByText(cs.LpData, (MessageParameters)(int)m.WParam);
                }
            }

            public delegate void SelectByIDDlgt(int id, MessageParameters parameter);
            public event SelectByIDDlgt SelectByID;

            public delegate void SelectByTextDlgt(string text, MessageParameters parameter);
            public event SelectByTextDlgt SelectByText;

            /// <summary>
            /// Looked up once per type under this name, so every board instance reacts to the same
            /// message number.
            /// </summary>
            private static readonly uint mSelectByIDMsg = WindowsMessagesRegistrar.GetMessage("TSBUTTONSBOARD_SELECT_BY_ID");
        }

	    

        #endregion
    }

	
}
