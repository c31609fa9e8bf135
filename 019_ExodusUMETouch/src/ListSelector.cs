/*
 * Base page of the selection lists (operator, family, model, link, memory, tool...): the items of
 * DataItems are shown as touch buttons on tsButtonsBoard, typed text filters them and shows in
 * labelSearch, and panelButtons below the board holds the extra buttons that the pages add. In
 * single selection a tapped item goes to SetSetupItem; with multiple selection every change hands
 * the whole selection to SetSetupItemList, and the page reads it back through SelectedItems.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.States;

namespace Exodus.UMETouch
{
    public class ListSelector<T> : UIPageBase
    {
        protected readonly TsButtonsBoard tsButtonsBoard;
        protected readonly FlowLayoutPanel panelButtons;
        protected readonly SearchLabel labelSearch;

        private IList<T> _dataItems = new List<T>();

        protected ListSelector(MainWindow owner, StateBase state)
            : this(owner, state, false)
        {
        }

        protected ListSelector(MainWindow owner, StateBase state, bool multipleSelect)
            : base(owner, state)
        {
            ShowBackButton = true;

            SuspendLayout();
            labelSearch = new SearchLabel { Name = "labelSearch", AutoSize = true, Dock = DockStyle.Top, Visible = false };
            panelButtons = new FlowLayoutPanel
            {
                Name = "panelButtons",
                AutoSize = true,
                Dock = DockStyle.Bottom,
                FlowDirection = FlowDirection.LeftToRight,
                BackColor = System.Drawing.Color.Transparent
            };
            tsButtonsBoard = new TsButtonsBoard
            {
                Name = "tsButtonsBoard",
                Dock = DockStyle.Fill,
                MultipleSelectable = multipleSelect,
                EnableRollover = true
            };
            tsButtonsBoard.ItemSelected += tsButtonsBoard_ItemSelected;
            tsButtonsBoard.ItemDeselected += tsButtonsBoard_ItemDeselected;
            tsButtonsBoard.FilterChanged += tsButtonsBoard_FilterChanged;

            // Fill is added first so that the docked label and button panel take their edges.
            Controls.Add(tsButtonsBoard);
            Controls.Add(panelButtons);
            Controls.Add(labelSearch);
            Name = GetType().Name;
            Size = new System.Drawing.Size(950, 430);
            ResumeLayout(false);
        }

        /// <summary>
        /// The items offered. Setting them rebuilds the board, clears the filter and the selection.
        /// </summary>
        public IList<T> DataItems
        {
            get { return _dataItems; }
            set
            {
                _dataItems = value ?? new List<T>();
                tsButtonsBoard.Items = _dataItems.ToArray();
            }
        }

        /// <summary>
        /// The items selected on the board; setting it (multiple selection only) selects exactly
        /// these.
        /// </summary>
        public ICollection<T> SelectedItems
        {
            get { return tsButtonsBoard.SelectedItems.Cast<T>().ToList(); }
            set { tsButtonsBoard.SelectedItems = new List<T>(value); }
        }

        /// <summary>
        /// Called with the tapped item in single selection.
        /// </summary>
        protected virtual void SetSetupItem(T selectedItem)
        {
        }

        /// <summary>
        /// Called with the whole selection after each change in multiple selection.
        /// </summary>
        protected virtual void SetSetupItemList(ICollection<T> selectedItemsList)
        {
        }

        /// <summary>
        /// Called when the selected item of a single selection list is deselected.
        /// </summary>
        protected virtual void ClearSetupItem()
        {
        }

        protected override void AdaptResolutions()
        {
            LowResSupport.AdaptTsButtonBoard(tsButtonsBoard);
        }

        private void tsButtonsBoard_ItemSelected(object selectedItem)
        {
            if (tsButtonsBoard.MultipleSelectable)
                SetSetupItemList(SelectedItems);
            else
                SetSetupItem((T)selectedItem);
        }

        private void tsButtonsBoard_ItemDeselected(object selectedItem)
        {
            if (tsButtonsBoard.MultipleSelectable)
                SetSetupItemList(SelectedItems);
            else
                ClearSetupItem();
        }

        private void tsButtonsBoard_FilterChanged(TsButtonsBoard sender)
        {
            labelSearch.Text = sender.IncludeFilter;
            labelSearch.Visible = !string.IsNullOrEmpty(sender.IncludeFilter);
        }
    }
}
