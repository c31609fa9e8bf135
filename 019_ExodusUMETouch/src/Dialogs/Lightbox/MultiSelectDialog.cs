/*
 * Shows a captioned list of id/label pairs as check boxes above a row of caller-defined buttons,
 * and reports the ids that are checked. Each entry is wrapped so the list displays its label but
 * keeps its id. Preselected ids are checked during construction. In single-select mode, the
 * ItemCheck handler clears the other checks whenever an item is ticked. ValidateUserInput enforces
 * the required-selection rule by showing an error icon.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Dialogs.Lightbox
{
    public partial class MultiSelectDialog : LightboxDialog
    {
        /// <summary>
        /// ToString returns the label, which is what the list displays, while GetData returns the
        /// id that SelectedItems reports.
        /// </summary>
        private class ItemWrapper<T>
        {
            public ItemWrapper(string text, T data)
            {
                _text = text;
                _data = data;
            }

            public T GetData()
            {
                return _data;
            }

            public override string ToString()
            {
                return _text;
            }

            private readonly string _text;
            private readonly T _data;
        }

        /// <summary>
        /// The parameterless form builds two no-op buttons and passes no items, so the list is
        /// hidden.
        /// </summary>
        public MultiSelectDialog() : this("Caption", "Message",
            new[] {new System.Tuple<string, System.Action>("Item1", () => { }), new System.Tuple<string, System.Action>("Item2", () => { })},
            new System.Tuple<long, string>[] {}, new long[] {}, false, true)
        {
        }

        public MultiSelectDialog(string caption, string message, IEnumerable<System.Tuple<string, System.Action>> buttons,
            IEnumerable<System.Tuple<long, string>> items, IEnumerable<long> preselectedItemIds, bool allowMultiSelect,
            bool selectionRequired)
        {
            InitializeComponent();

            _allowMultiSelect = allowMultiSelect;
            _selectionRequired = selectionRequired;

            SetText(caption, message);

            AddButtons(buttons);

            // A null or empty item list hides the list box entirely instead of showing an empty
            // one.
            if (items == null || !items.Any())
            {
                this.checkedListBox.Hide();
            }
            else
            {
                AddItems(items, preselectedItemIds);
            }

            // The handler is hooked only after AddItems, so preselection in single-select mode is
            // not reshuffled by it.
            checkedListBox.ItemCheck += OnItemCheck;
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue != CheckState.Checked)
            {
                return;
            }

            if (_allowMultiSelect)
            {
                return;
            }

            var checkedItems = checkedListBox.CheckedIndices;
            if (checkedItems.Count == 0)
            {
                return;
            }

            try
            {
                // The handler is detached so the SetItemChecked calls below don't re-enter it; the
                // finally block reattaches it even if a call throws.
                checkedListBox.ItemCheck -= OnItemCheck;
                var newSelectedItem = e.Index;

                // Example: with item 2 checked and item 4 being ticked, item 2 is cleared and item
                // 4 is checked, leaving a single selection.
                foreach (int oldSelectedItem in checkedItems)
                {
                    checkedListBox.SetItemChecked(oldSelectedItem, false);
                }

                if (newSelectedItem >= 0)
                {
                    checkedListBox.SetItemChecked(newSelectedItem, true);
                }
            }
            finally
            {
                checkedListBox.ItemCheck += OnItemCheck;
            }
        }

        private void SetText(string caption, string message)
        {
            labelTitle.Text = caption;
            label1.Text = message;
        }

        private void AddButtons(IEnumerable<System.Tuple<string, System.Action>> buttons)
        {
            foreach (System.Tuple<string, System.Action> entry in buttons)
            {
                ExodusButton button = new ExodusButton
                {
                    Text = entry.Item1,
                    Dock = DockStyle.Right,
                };

                System.Action onClick = entry.Item2;
                button.Click += (sender, args) => { onClick(); };

                panelButtons.Controls.Add(button);
            }
        }

        private void AddItems(IEnumerable<System.Tuple<long, string>> items, IEnumerable<long> preselectedItemIds)
        {
            items = items ?? new System.Tuple<long, string>[] {};
            preselectedItemIds = preselectedItemIds ?? new long[] {};

            // The HashSet gives fast lookups and ignores duplicate ids.
            var preSelectedItems = new HashSet<long>(preselectedItemIds);

            bool foundSelectedItem = false;
            foreach (System.Tuple<long, string> entry in items)
            {
                var itemData = entry.Item1;
                var item = new ItemWrapper<long>(entry.Item2, itemData);

                int itemIndex = checkedListBox.Items.Add(item);

                if (preSelectedItems.Contains(itemData))
                {
                    // In single-select mode, only the first matching item in input order is
                    // checked: with ids {3,5} and items arriving as 5 then 3, only item 5 is
                    // checked.
                    if (_allowMultiSelect || !foundSelectedItem)
                    {
                        checkedListBox.SetItemChecked(itemIndex, true);
                        foundSelectedItem = true;
                    }
                }
            }
        }

        public DialogResult DialogResult
        {
            // This property is write-only and public and forwards to the base dialog, so code
            // outside the dialog can set its result.
            set { base.DialogResult = value; }
        }

        public IEnumerable<long> SelectedItems
        {
            get
            {
                // The query is evaluated lazily: each enumeration reads the current checks and
                // unwraps each wrapper to its id.
                return checkedListBox.CheckedItems.Cast<ItemWrapper<long>>().Select(wrapper => wrapper.GetData());
            }
        }

        public virtual bool ValidateUserInput()
        {
            ClearError();

            // Validation passes when no selection is required or when at least one id is checked.
            if (!_selectionRequired || SelectedItems.Any())
            {
                return true;
            }

            errorProvider.SetIconAlignment(checkedListBox, ErrorIconAlignment.MiddleRight);
            errorProvider.SetIconPadding(checkedListBox, -20);
            // The message is a single space because an empty string clears the error; the icon
            // sits 20 pixels inside the list's right edge.
            errorProvider.SetError(checkedListBox, " ");
            return false;
        }

        protected virtual void ClearError()
        {
            // Empty text removes the icon; ValidateUserInput calls this first, so an error the
            // user has since corrected disappears.
            errorProvider.SetError(this.checkedListBox, string.Empty);
        }
    }
}
