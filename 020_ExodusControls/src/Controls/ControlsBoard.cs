/*
 * Splits an items source into pages and exposes the current page as PageItems for the template to
 * show. Page size comes from RowCount times ColumnCount. When both are zero, it comes from how
 * many ItemWidth by ItemHeight cells fit in the template part PART_Viewport, recomputed whenever
 * that part changes size. Setting ItemsSource, RowCount, ColumnCount or CurrentPage through their
 * wrappers reslices the items. The PageUp and PageDown routed commands step CurrentPage within 1
 * to PageCount. Paging needs the template applied first, because without the viewport every count
 * stays at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Exodus.Controls.Controls
{
    public class ControlsBoard : ItemsControl
    {
        #region // Property definitions

        /// <summary>
        /// The PART_Viewport element from the template. It is null until OnApplyTemplate finds it.
        /// </summary>
        private ItemsControl _viewport;

        /// <summary>
        /// Viewport height divided by ItemHeight in auto-fit mode. Together with _itemsInColumn it
        /// is the last computed grid, used to skip resizes that change nothing and to locate the
        /// old first item.
        /// </summary>
        private int _itemsInRow;

        private int _itemsInColumn;

        /// <summary>
        /// Makes the next CurrentPage assignment reslice the items even when the page number stays
        /// the same. It is set after an auto-fit resize or a new ItemsSource, and cleared by the
        /// CurrentPage setter.
        /// </summary>
        private bool _forceUpdate;

        public static readonly DependencyProperty RowCountProperty =
            DependencyProperty.Register("RowCount", typeof(int), typeof(ControlsBoard),
                                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty ColumnCountProperty =
            DependencyProperty.Register("ColumnCount", typeof(int), typeof(ControlsBoard),
                                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double), typeof(ControlsBoard), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth", typeof(double), typeof(ControlsBoard), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(ControlsBoard),
                                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(int), typeof(ControlsBoard),
                                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty PageItemsProperty =
            DependencyProperty.Register("PageItems", typeof(IEnumerable), typeof(ControlsBoard),
                                        new UIPropertyMetadata(null));

        public static readonly DependencyProperty PageUpProperty =
            DependencyProperty.Register("PageUp", typeof(ICommand), typeof(ControlsBoard),
                                        new UIPropertyMetadata(null));

        public static readonly DependencyProperty PageDownProperty =
            DependencyProperty.Register("PageDown", typeof(ICommand), typeof(ControlsBoard),
                                        new UIPropertyMetadata(null));

        public static readonly DependencyProperty ItemClickProperty =
            DependencyProperty.Register("ItemClick", typeof(ICommand), typeof(ControlsBoard),
                                        new UIPropertyMetadata(null));

        #endregion // Property definitions

        #region // Event handling

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            object template = GetTemplateChild("PART_Viewport");
            if (template is ItemsControl)
            {
                _viewport = template as ItemsControl;
                // Auto-fit only: a manual RowCount or ColumnCount, or an unset ItemsSource, leaves
                // the paging alone.
                _viewport.SizeChanged += (s, e) =>
                {
                    if (this.ItemsSource == null)
                        return;

                    if (this.RowCount != 0 || this.ColumnCount != 0)
                        return;

                    int itemsInRow, itemsInColumn;
                    // Auto-fit needs both item dimensions. A zero in either throws
                    // NotSupportedException from inside this size handler.
                    if (this.ItemWidth != 0 && this.ItemHeight != 0)
                    {
                        // Example: a viewport 300 high by 400 wide with 100 by 100 items gives 3
                        // and 4, so 12 items per page.
                        itemsInRow = (int)(this._viewport.ActualHeight / this.ItemHeight);
                        itemsInColumn = (int)(this._viewport.ActualWidth / this.ItemWidth);
                    }
                    else
                        throw new NotSupportedException();

                    // An unchanged grid means unchanged pages, so resizes that keep the same cell
                    // counts do no work.
                    if (itemsInRow == this._itemsInRow && itemsInColumn == this._itemsInColumn)
                        return;

                    // Index of the first item on the current page under the old grid, kept so the
                    // same item stays in view. With 6 items per page on page 2 it is 6, which
                    // under a 12 item grid maps to page 6 / 12 + 1 = 1.
                    int oldTopIndex = ((this.CurrentPage - 1) * (this._itemsInRow * this._itemsInColumn));

                    this._itemsInRow = itemsInRow;
                    this._itemsInColumn = itemsInColumn;
                    // Needed because the new page number may equal the old one while the page size
                    // has changed.
                    this._forceUpdate = true;
                    int n = this._itemsInRow * this._itemsInColumn;
                    // Guards the division below when the viewport is smaller than one item.
                    if (n == 0)
                        n = 1;

                    // Ceiling division: 25 items at 12 per page gives 3 pages. PageCount is set
                    // before CurrentPage so the setter's upper clamp uses the new count.
                    this.PageCount = (int)Math.Ceiling((double)this.GetItemCount(this.ItemsSource) / n);
                    this.CurrentPage = (oldTopIndex / n) + 1;
                };
            }
        }

        #endregion // Event handling

        #region // Properties

        /// <summary>
        /// Reslices only when the value changes, and only through this wrapper. Bindings and XAML
        /// write the property with SetValue and skip this logic.
        /// </summary>
        public int RowCount
        {
            get { return (int)GetValue(RowCountProperty); }
            set
            {
                if (value != this.RowCount)
                {
                    SetValue(RowCountProperty, value);
                    UpdatePageItems();
                }
            }
        }

        public int ColumnCount
        {
            get { return (int)GetValue(ColumnCountProperty); }
            set
            {
                if (value != this.ColumnCount)
                {
                    SetValue(ColumnCountProperty, value);
                    UpdatePageItems();
                }
            }
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
            private set { SetValue(PageCountProperty, value); }
        }

        /// <summary>
        /// Clamped to the range 0 to PageCount, where 0 means no page. As with RowCount, the clamp
        /// and reslice run only through this CLR setter.
        /// </summary>
        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set
            {
                if (this._forceUpdate || value != this.CurrentPage)
                {
                    int newPage;
                    if (value < 0)
                        newPage = 0;
                    else if (value > this.PageCount)
                        newPage = this.PageCount;
                    else
                        newPage = value;

                    // Compared again after clamping. A request past the end that clamps to the
                    // current page does nothing unless a forced update is pending.
                    if (this._forceUpdate || newPage != this.CurrentPage)
                    {
                        this._forceUpdate = false;
                        SetValue(CurrentPageProperty, newPage);
                        UpdatePageItems();
                    }
                }
            }
        }

        public IEnumerable PageItems
        {
            get { return (IEnumerable)GetValue(PageItemsProperty); }
            private set { SetValue(PageItemsProperty, value); }
        }

        public ICommand PageUp
        {
            get { return (ICommand)GetValue(PageUpProperty); }
            set { SetValue(PageUpProperty, value); }
        }

        public ICommand PageDown
        {
            get { return (ICommand)GetValue(PageDownProperty); }
            set { SetValue(PageDownProperty, value); }
        }

        public ICommand ItemClick
        {
            get { return (ICommand)GetValue(ItemClickProperty); }
            set { SetValue(ItemClickProperty, value); }
        }

        #endregion // Properties

        #region // Constructors

        static ControlsBoard()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ControlsBoard), new FrameworkPropertyMetadata(typeof(ControlsBoard)));
        }

        public ControlsBoard()
        {
            // Each board gets its own command objects, so the template must bind to these
            // properties to reach this board's handlers.
            this.PageUp = new RoutedUICommand();
            this.PageDown = new RoutedUICommand();

            this.CommandBindings.Add(new CommandBinding(this.PageUp, this.PageUp_Executed, this.PageUp_CanExecute));
            this.CommandBindings.Add(new CommandBinding(this.PageDown, this.PageDown_Executed, this.PageDown_CanExecute));
        }

        #endregion // Constructors

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            // A null source clears the page and zeroes both counters.
            if (newValue == null)
            {
                this.PageItems = null;
                this.CurrentPage = 0;
                this.PageCount = 0;
                return;
            }

            // PageCount goes first because the CurrentPage setter clamps to it; with PageCount
            // still 0, page 1 would clamp to 0. UpdatePageItems, reached from the CurrentPage
            // setter, then works out the real page count.
            this.PageCount = 1;
            this._forceUpdate = true;
            this.CurrentPage = 1;
        }

        /// <summary>
        /// Uses Count when the source is an ICollection. Any other sequence is enumerated in full.
        /// </summary>
        private int GetItemCount(IEnumerable items)
        {
            if (items == null)
                return 0;

            if (items is ICollection)
                return (items as ICollection).Count;

            int count = 0;
            foreach (object o in items)
                count++;

            return count;
        }

        private void UpdatePageItems()
        {
            UpdatePageItems(this.ItemsSource);
        }

        private void UpdatePageItems(IEnumerable items)
        {
            // Without a source or an applied template nothing can be sized. Setting CurrentPage to
            // 0 can call back into this method once, and that call finds the counters already zero
            // and stops.
            if (items == null || this._viewport == null)
            {
                this.PageCount = 0;
                this.CurrentPage = 0;
                return;
            }

            int effectiveItemPerViewport;
            // Auto-fit mode recomputes the grid from the current viewport size. Otherwise RowCount
            // times ColumnCount is used, so 3 rows by 4 columns gives 12.
            if (this.RowCount == 0 && this.ColumnCount == 0)
            {
                if (this.ItemWidth != 0 && this.ItemHeight != 0)
                {
                    this._itemsInRow = (int)(this._viewport.ActualHeight / this.ItemHeight);
                    this._itemsInColumn = (int)(this._viewport.ActualWidth / this.ItemWidth);
                    effectiveItemPerViewport = this._itemsInRow * this._itemsInColumn;
                }
                else
                    throw new NotSupportedException();
            }
            else
                effectiveItemPerViewport = this.RowCount * this.ColumnCount;

            if (effectiveItemPerViewport == 0)
                effectiveItemPerViewport = 1;

            int itemsCount = this.GetItemCount(items);
            // When everything fits, the source itself is shown as the single page, not a copy.
            if (itemsCount <= effectiveItemPerViewport)
            {
                PageItems = items;
                PageCount = 1;
            }
            else
            {
                PageCount = (int)Math.Ceiling((double)itemsCount / effectiveItemPerViewport);

                List<object> pageItems = new List<object>(effectiveItemPerViewport);

                int itemIndex = 0;
                // Items with indexes from topIndex up to but not including visibleIndex make the
                // page, so page 2 at 6 per page takes indexes 6 to 11. With CurrentPage 0 the
                // range ends at 0, so the page is empty.
                int topIndex = (CurrentPage - 1) * effectiveItemPerViewport, visibleIndex = topIndex + effectiveItemPerViewport;
                foreach (object item in items)
                {
                    // Stops enumerating once past the page, so later items are never read.
                    if (itemIndex >= visibleIndex)
                        break;

                    if (itemIndex >= topIndex)
                        pageItems.Add(item);

                    itemIndex++;
                }

                // Wrapped read-only so the template cannot change the page list.
                PageItems = new ReadOnlyCollection<object>(pageItems);
            }

            if (CurrentPage > PageCount)
                CurrentPage = PageCount;
        }

        /// <summary>
        /// Always allowed. The executed handler does the bounds check instead.
        /// </summary>
        private void PageUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void PageUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Does nothing on the first page or when there are no pages.
            if (this.CurrentPage > 1)
                this.CurrentPage -= 1;
        }

        private void PageDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void PageDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Does nothing on the last page, and the setter would clamp an overshoot anyway.
            if (this.CurrentPage < this.PageCount)
                this.CurrentPage += 1;
        }
    }
}
