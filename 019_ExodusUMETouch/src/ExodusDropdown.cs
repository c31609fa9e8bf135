/*
 * Shows the chosen item as text in a rounded box. Tapping the label or the icon opens a
 * ButtonsBoardDialog modally over App.MainWindow.DialogContainer so a new item can be picked.
 * InitDropdown must run before the first tap, because it builds the dialog, binds the items and
 * sets the first choice. When the dialog closes with OK or Yes, its first selected item becomes
 * the choice, and the dialog is then rebuilt. Every assignment refreshes the label, through the
 * dialog's formatter if it has one, and raises SelectedItemChanged only on a real change.
 */
using Zalvetor.Exodus.UI.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace Exodus.UMETouch
{
    public partial class ExodusDropdown : UserControl
    {

        public event Action SelectedItemChanged;

        public Image ReleasedButtonImage { get; set; }
        public Image PressedButtonImage { get; set; }

        public Point SelectedBadgeLocation { get; set; }

        public ExodusDropdown()
        {
            InitializeComponent();

            this.Load += new EventHandler(ExodusDropdown_Load);
        }

        void ExodusDropdown_Load(object sender, EventArgs e)
        {
            // Click handlers are attached only at run time, so the designer never opens a dialog.
            if (!this.DesignMode)
            {
                labelValue.Click += new EventHandler(ExodusDropdown_Click);
                lblArrowDown.Click += new EventHandler(ExodusDropdown_Click);

            }
        }

        private object _selectedItem;
        private ButtonsBoardDialog _dialogSingleSelect;

        void ExodusDropdown_Click(object sender, EventArgs e)
        {
            // A tap before InitDropdown has built the dialog fails the assertion and then does
            // nothing.
            Trace.Assert(_dialogSingleSelect != null);
            if (_dialogSingleSelect == null)
            {
                return;
            }
            _dialogSingleSelect.Select(SelectedItem);
            _dialogSingleSelect.ShowDialog(App.MainWindow.DialogContainer);      
        }

        public void InitDropdown<T>(string caption, IEnumerable<T> items, T selectedItem, ITsButtonsBoardCustomFormatter customFormatter)
        {
            _dialogSingleSelect = new ButtonsBoardDialog();
            _dialogSingleSelect.Caption = caption;
            _dialogSingleSelect.CustomFormatter = customFormatter;
            _dialogSingleSelect.Bind(items);
            _dialogSingleSelect.Select(selectedItem);
            if (this.PressedButtonImage != null)
            {
                _dialogSingleSelect.PressedButtonImage = this.PressedButtonImage;
            }
            if (this.ReleasedButtonImage != null)
            {
                _dialogSingleSelect.ReleasedButtonImage = this.ReleasedButtonImage;
            }
            // Point.Empty (0,0) counts as unset here, so a badge at exactly the top-left corner is
            // never passed on.
            if (this.SelectedBadgeLocation != Point.Empty)
            {
                _dialogSingleSelect.SelectedBadgeLocation = this.SelectedBadgeLocation;
            }

            this.SelectedItem = selectedItem;
            // Each close replaces the dialog with a fresh one through a recursive InitDropdown
            // call, and that call attaches its own handler to the new dialog. The items are cast
            // to object, so the rebuilt dialog is bound with T as object.
            _dialogSingleSelect.Closed += (LightboxDialog diag, DialogResult result) =>
                                              {
                                                  if (result == DialogResult.OK || result == DialogResult.Yes)
                                                  {
                                                      this.SelectedItem = (diag as ButtonsBoardDialog).SelectedItems[0];
                                                  }
                                                  InitDropdown(caption, items.Cast<object>(), this.SelectedItem, customFormatter);
                                                  return;
                                              };
        }

        private void OnSelectedItemChanged()
        {
            if (SelectedItemChanged != null) SelectedItemChanged();
        }

        public object SelectedItem
        {
            get { return _selectedItem;}
            set {SetSelectedItem(value); }
        }

        private void SetSelectedItem(object selectedItem)
        {
            bool modified = false;
            // The comparison uses Equals. The first assignment from null never raises the
            // event, while a change to null does.
            if (_selectedItem != null && !object.Equals(_selectedItem, selectedItem))
            {
                modified = true;
            }
            _selectedItem = selectedItem;

            string displayName;
            if (_dialogSingleSelect == null || _dialogSingleSelect.CustomFormatter == null)
            {
                displayName = Convert.ToString(_selectedItem);
            }
            else
            {
                Image badge;
                // The badge image is thrown away; only the text is shown.
                _dialogSingleSelect.CustomFormatter.Format(_selectedItem, out displayName, out badge);
            }

            this.labelValue.Text = displayName;

            if (modified)
            {
                this.OnSelectedItemChanged();
            }
        }
    }
}
