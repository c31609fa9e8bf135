/*
 * Lets an operator view, add, edit and delete report custom fields held in a list supplied through
 * Init. The control switches between a grid and an edit panel. SetTableMode is the one place that
 * swaps their visibility, the button state and the optional on-screen keyboard, then stores the
 * mode and raises TableModeChanged. Add and Edit write to the list only when the panel's Yes
 * button saves, so No leaves the list as it was. Deletion goes through a confirmation dialog and
 * rebinds the grid afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Configuration;
using Exodus.UMETouch.Controls;
using Exodus.UMETouch.Properties;
using Settings = Exodus.UMETouch.Properties.Settings;

namespace Exodus.UMETouch.Settings2.View
{
	public class ReportCustomFieldsEditor : UserControl
	{
		#region Enum

		/// <summary>
		/// View shows the grid. Edit and Add both show the edit panel, with the name box locked in
		/// Edit.
		/// </summary>
		public enum TableMode
		{
			View,
			Edit,
			Add
		}

		#endregion

		#region Members

		/// <summary>
		/// Backing delegate for TableModeChanged; it stays null until a handler subscribes, which
		/// OnTableModeChanged checks before invoking.
		/// </summary>
		private Action<TableMode> _AfterTableModeChanged;

		private System.ComponentModel.IContainer components;
		private TableLayoutPanel tableMain;
		private TableLayoutPanel tableButtons;
		private ExodusButton btnEdit;
		private ExodusButton btnDelete;
		private ExodusButton btnAdd;
		private DataGridView gridViewCustomFields;
		private TableLayoutPanel tableEditCustomField;
		private Label lblEnabled;
		private Label lblFieldName;
		private TextBox txtFieldName;
		private CheckBox checkBoxEnabled;
		private YesNoKeyboardButtonsPanel yesNoKeyboardButtonsPanel1;

		#endregion

		#region Properties

		/// <summary>
		/// This is the caller's own list unless Init was given null, so adds and removes made here
		/// change the caller's list directly.
		/// </summary>
		public IList<ReportCustomField> CustomFields { get; private set; }
		/// <summary>
		/// In Add mode this holds a new field that is not yet in CustomFields. In Edit mode it is
		/// the list entry itself, which Save changes in place.
		/// </summary>
		private ReportCustomField SelectedField { get; set; }
		/// <summary>
		/// Defaults to View, the first enum value, so grid selection is tracked before any mode
		/// switch.
		/// </summary>
		private TableMode Mode { get; set; }
		#endregion

		#region Events

		public event Action<TableMode> TableModeChanged
		{
			add { _AfterTableModeChanged += value; }
			remove { _AfterTableModeChanged -= value; }
		}
		#endregion

		#region Initialization
		public ReportCustomFieldsEditor()
		{
			InitializeComponent();
			ConfigureGridView();
			ConfigureYesNoKeyboardPanel();
			Load += ReportCustomFieldsEditor_Load;
		}

		void ReportCustomFieldsEditor_Load(object sender, EventArgs e)
		{
			SetFocusOnTextField();
		}

		/// <summary>
		/// Focuses the control, then the name box, and records the name box as ActiveControl.
		/// </summary>
		private void SetFocusOnTextField()
		{
			Select();
			Focus();
			txtFieldName.Select();
			txtFieldName.Focus();
			this.ActiveControl = txtFieldName;
		}

		/// <summary>
		/// Call this before any button is used, because CustomFields stays null until then. With
		/// null input the editor works on a new empty list that the caller does not hold.
		/// </summary>
		public void Init(IList<ReportCustomField> customFields)
		{
			CustomFields = customFields;
			if (customFields == null)
			{
				CustomFields = new List<ReportCustomField>();
			}
			RefreshGridView(CustomFields);
			SetSelectedFieldAndModifyCommandButtons();
		}

		private void ConfigureYesNoKeyboardPanel()
		{
			yesNoKeyboardButtonsPanel1.ButtonNoClicked += (sender, e) => btnCancel_Click();
			yesNoKeyboardButtonsPanel1.ButtonYesClicked += (sender, e) => btnSave_Click();
		}
		#endregion

		#region Grid view functionality
		private void ConfigureGridView()
		{
			// Columns are built by hand and bound by property name, so only FieldName and
			// IsEnabled appear; the IsEnabled column carries the Required header text.
			this.gridViewCustomFields.AutoGenerateColumns = false;
			var columnName = new DataGridViewTextBoxColumn() { DataPropertyName = "FieldName", HeaderText = Strings.ReportCustomFieldsEditor_ColumnHeaderText_FieldName };
			var columnIsEnabled = new DataGridViewCheckBoxColumn() { DataPropertyName = "IsEnabled", HeaderText = Strings.ReportCustomFieldsEditor_ColumnHeaderText_Required };
			gridViewCustomFields.Columns.Add(columnName);
			gridViewCustomFields.Columns.Add(columnIsEnabled);
			// The grid cells are never edited directly; all changes go through the edit panel.
			gridViewCustomFields.EditMode = DataGridViewEditMode.EditProgrammatically;
			gridViewCustomFields.SelectionChanged += gridViewCustomFields_SelectionChanged;
			gridViewCustomFields.VirtualMode = true;
			gridViewCustomFields.ReadOnly = true;
			gridViewCustomFields.Invalidate();
		}

		/// <summary>
		/// Each call wraps the list in a new BindingList over the same list, so changes made to
		/// CustomFields show up in the grid once it is rebound.
		/// </summary>
		void RefreshGridView<T>(IList<T> rows)
		{
			Trace.Assert(rows != null, "RefreshGridView rows list is not initialized");
			BindingList<T> bindingList = new BindingList<T>(rows);
			gridViewCustomFields.DataSource = bindingList;
			gridViewCustomFields.Refresh();
		}
		#endregion

		#region Component events
		private void gridViewCustomFields_SelectionChanged(object sender, EventArgs e)
		{
			// SetTableMode rebinds the grid while Mode still holds Edit or Add, which raises
			// selection changes. Skipping them here keeps SelectedField stable until SetTableMode
			// re-reads the selection itself.
			if (Mode != TableMode.View)
			{
				return;
			}
			SetSelectedFieldAndModifyCommandButtons();
		}

		private void SetSelectedFieldAndModifyCommandButtons()
		{
			// MultiSelect is off, so at most one row is selected and only row zero is read.
			if (gridViewCustomFields.SelectedRows.Count > 0)
			{
				btnDelete.Enabled = btnEdit.Enabled = true;
				DataGridViewRow selectedRow = gridViewCustomFields.SelectedRows[0];
				SelectedField = selectedRow.DataBoundItem as ReportCustomField;
				if (SelectedField == null)
				{
					System.Windows.MessageBox.Show(App.MainWindow, "Edit failed. DataBoundItem is not of type CustomField");
					return;
				}
			}
			else
			{
				btnDelete.Enabled = btnEdit.Enabled = false;
				SelectedField = null;
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			// New fields start as required. The field joins CustomFields only when Save runs.
			SelectedField = new ReportCustomField { IsEnabled = true };
			FillEditPanelValues(SelectedField);
			SetTableMode(TableMode.Add);
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			if (gridViewCustomFields.SelectedRows.Count == 0)
			{
				System.Windows.MessageBox.Show(App.MainWindow, Strings.ReportCustomFieldsEditor_NoRowsSelectedMessage);
				return;
			}
			// The field to delete is read from the grid's selected row rather than from
			// SelectedField.
			DataGridViewRow selectedRow = gridViewCustomFields.SelectedRows[0];
			ReportCustomField fieldToDelete = selectedRow.DataBoundItem as ReportCustomField;
			Trace.Assert(fieldToDelete != null);
			var dlg = new YesNoDialog
				{
					Caption = Strings.ReportCustomFieldsEditor_ConfirmFieldDeletionCaption,
					Message = string.Format(Strings.ReportCustomFieldsEditor_ConfirmFieldDeletionMessageFormat, fieldToDelete.FieldName)
				};
			dlg.ShowDialog(App.MainWindow.DialogContainer);
			dlg.Closed += (lightboxDialog, dialogResult) =>
				{
					// Either OK or Yes counts as confirmation; any other result keeps the field.
					if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
					{
						CustomFields.Remove(fieldToDelete);
						RefreshGridView(CustomFields);
					}
				};

		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			// Fills the panel from SelectedField, the entry picked in the grid, which Save then
			// changes in place.
			FillEditPanelValues(SelectedField);
			SetTableMode(TableMode.Edit);
		}

		private void btnSave_Click()
		{
			// Only null or empty text is rejected, and the panel stays open so the operator can
			// correct the name.
			if (string.IsNullOrEmpty(txtFieldName.Text))
			{
				System.Windows.MessageBox.Show(App.MainWindow, "Field name cannot be empty");
				return;
			}
			SelectedField.FieldName = txtFieldName.Text;
			SelectedField.IsEnabled = checkBoxEnabled.Checked;
			// In Edit mode SelectedField already sits in the list, so only Add appends it. The
			// grid shows either change when View mode rebinds.
			if (Mode == TableMode.Add)
			{
				CustomFields.Add(SelectedField);
			}
			SetTableMode(TableMode.View);
		}

		private void btnCancel_Click()
		{
			// Panel values reach the field only through Save, so returning to View here discards
			// them.
			SetTableMode(TableMode.View);
		}
		#endregion

		private void FillEditPanelValues(ReportCustomField selectedField)
		{
			checkBoxEnabled.Checked = selectedField.IsEnabled;
			txtFieldName.Text = selectedField.FieldName;
		}

		private void SetGridActionsEnabled(bool isEnabled)
		{
			btnAdd.Enabled = isEnabled;
			btnDelete.Enabled = isEnabled;
			btnEdit.Enabled = isEnabled;
		}

		/// <summary>
		/// Mode is stored only after the UI has changed, and the event fires last, so handlers see
		/// the new mode.
		/// </summary>
		private void SetTableMode(TableMode newMode)
		{
			if (newMode == TableMode.View)
			{
				// Rebinds so that saved or added fields appear, then, after all actions are enabled,
				// syncs SelectedField and the Edit/Delete state with the grid's current selection.
				RefreshGridView(CustomFields);
				gridViewCustomFields.Visible = true;
				tableEditCustomField.Visible = false;
				SetKeyboardVisibility(false);
				SetGridActionsEnabled(true);
				SetSelectedFieldAndModifyCommandButtons();
			}
			else
			{
				tableEditCustomField.Visible = true;
				gridViewCustomFields.Visible = false;
				SetKeyboardVisibility(true);
				SetGridActionsEnabled(false);
				if (newMode == TableMode.Edit)
				{
					// In Edit mode the name is locked, so only the required flag of an existing
					// field can change.
					txtFieldName.ReadOnly = true;
					txtFieldName.Enabled = false;
				}
				else
				{
					txtFieldName.ReadOnly = false;
					txtFieldName.Enabled = true;
					SetFocusOnTextField();
				}
			}
			Mode = newMode;
			OnTableModeChanged();
		}

		private void SetKeyboardVisibility(bool isVisible)
		{
			// When the feature setting is off, the keyboard is never created, shown or hidden.
			if (!Settings.Default.AllowFeature_VirtualKeyboard)
			{
				return;
			}

			if (isVisible)
			{
				VirtualKeyboard.Instance.Create();
				VirtualKeyboard.Instance.Toggle();
				VirtualKeyboard.Instance.SetLanguage();
			}
			else
			{
				VirtualKeyboard.Instance.Hide();
			}
		}

		private void OnTableModeChanged()
		{
			if (_AfterTableModeChanged != null)
				_AfterTableModeChanged(Mode);
		}

		/// <summary>
		/// Wired to Enter in InitializeComponent, so entering the control moves focus straight to
		/// the name box.
		/// </summary>
		private void OnEnter(object sender, EventArgs e)
		{
			txtFieldName.Select();
			txtFieldName.Focus();
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportCustomFieldsEditor));
			this.btnDelete = new ExodusButton();
			this.btnEdit = new ExodusButton();
			this.tableMain = new System.Windows.Forms.TableLayoutPanel();
			this.gridViewCustomFields = new System.Windows.Forms.DataGridView();
			this.tableEditCustomField = new System.Windows.Forms.TableLayoutPanel();
			this.lblEnabled = new System.Windows.Forms.Label();
			this.lblFieldName = new System.Windows.Forms.Label();
			this.txtFieldName = new System.Windows.Forms.TextBox();
			this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
			this.yesNoKeyboardButtonsPanel1 = new Exodus.UMETouch.Controls.YesNoKeyboardButtonsPanel();
			this.tableButtons = new System.Windows.Forms.TableLayoutPanel();
			this.btnAdd = new ExodusButton();
			this.tableMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridViewCustomFields)).BeginInit();
			this.tableEditCustomField.SuspendLayout();
			this.tableButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableMain
			// 
			resources.ApplyResources(this.tableMain, "tableMain");
			this.tableMain.Controls.Add(this.gridViewCustomFields, 0, 1);
			this.tableMain.Controls.Add(this.tableEditCustomField, 0, 0);
			this.tableMain.Controls.Add(this.tableButtons, 1, 1);
			this.tableMain.Name = "tableMain";
			// 
			// gridViewCustomFields
			// 
			this.gridViewCustomFields.AllowUserToAddRows = false;
			this.gridViewCustomFields.AllowUserToDeleteRows = false;
			this.gridViewCustomFields.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.gridViewCustomFields.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.gridViewCustomFields, "gridViewCustomFields");
			this.gridViewCustomFields.MultiSelect = false;
			this.gridViewCustomFields.Name = "gridViewCustomFields";
			this.gridViewCustomFields.RowHeadersVisible = false;
			this.gridViewCustomFields.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			// 
			// tableEditCustomField
			// 
			resources.ApplyResources(this.tableEditCustomField, "tableEditCustomField");
			this.tableMain.SetColumnSpan(this.tableEditCustomField, 2);
			this.tableEditCustomField.Controls.Add(this.lblEnabled, 1, 0);
			this.tableEditCustomField.Controls.Add(this.lblFieldName, 0, 0);
			this.tableEditCustomField.Controls.Add(this.txtFieldName, 0, 1);
			this.tableEditCustomField.Controls.Add(this.checkBoxEnabled, 1, 1);
			this.tableEditCustomField.Controls.Add(this.yesNoKeyboardButtonsPanel1, 2, 0);
			this.tableEditCustomField.Name = "tableEditCustomField";
			// 
			// lblEnabled
			// 
			resources.ApplyResources(this.lblEnabled, "lblEnabled");
			this.lblEnabled.Font = TouchUI.Default.MessageText;
			this.lblEnabled.Name = "lblEnabled";
			// 
			// lblFieldName
			// 
			resources.ApplyResources(this.lblFieldName, "lblFieldName");
			this.lblFieldName.Font = TouchUI.Default.MessageText;
			this.lblFieldName.Name = "lblFieldName";
			// 
			// txtFieldName
			// 
			this.txtFieldName.Font = TouchUI.Default.MessageText;
			resources.ApplyResources(this.txtFieldName, "txtFieldName");
			this.txtFieldName.Name = "txtFieldName";
			// 
			// checkBoxEnabled
			// 
			resources.ApplyResources(this.checkBoxEnabled, "checkBoxEnabled");
			this.checkBoxEnabled.Checked = true;
			this.checkBoxEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxEnabled.Name = "checkBoxEnabled";
			this.checkBoxEnabled.UseVisualStyleBackColor = true;
			// 
			// yesNoKeyboardButtonsPanel1
			// 
			resources.ApplyResources(this.yesNoKeyboardButtonsPanel1, "yesNoKeyboardButtonsPanel1");
			this.yesNoKeyboardButtonsPanel1.ButtonKeyboardVisible = true;
			this.yesNoKeyboardButtonsPanel1.ButtonNoEnabled = true;
			this.yesNoKeyboardButtonsPanel1.ButtonNoVisible = true;
			this.yesNoKeyboardButtonsPanel1.ButtonYesEnabled = true;
			this.yesNoKeyboardButtonsPanel1.Name = "yesNoKeyboardButtonsPanel1";
			this.tableEditCustomField.SetRowSpan(this.yesNoKeyboardButtonsPanel1, 2);
			// 
			// tableButtons
			// 
			resources.ApplyResources(this.tableButtons, "tableButtons");
			this.tableButtons.Controls.Add(this.btnEdit, 0, 2);
			this.tableButtons.Controls.Add(this.btnDelete, 0, 1);
			this.tableButtons.Controls.Add(this.btnAdd, 0, 0);
			this.tableButtons.Name = "tableButtons";
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// ReportCustomFieldsEditor
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableMain);
			this.Name = "ReportCustomFieldsEditor";
			this.Enter += new System.EventHandler(this.OnEnter);
			this.tableMain.ResumeLayout(false);
			this.tableMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridViewCustomFields)).EndInit();
			this.tableEditCustomField.ResumeLayout(false);
			this.tableEditCustomField.PerformLayout();
			this.tableButtons.ResumeLayout(false);
			this.tableButtons.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
    }
}
