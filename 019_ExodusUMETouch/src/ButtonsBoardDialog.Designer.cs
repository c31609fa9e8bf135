using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Properties;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch
{
    public sealed class ButtonsBoardDialog : LightboxDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private RoundedDialog panelDialog;
        private Label labelTitle;
        private TsButtonsBoard buttonsBoard;
        private ExodusButton buttonCancel;
        private FlowLayoutPanel buttonPanel;

        public string Caption { get; set; }
        public ITsButtonsBoardCustomFormatter CustomFormatter { get; set; }
        public bool AllowMultipleSelection { get; set; }
        public Image ReleasedButtonImage { get; set; }
        public Image PressedButtonImage { get; set; }
        public Point SelectedBadgeLocation { get; set; }

        public ButtonsBoardDialog()
        {
            this.InitializeComponent();
            this.Load += this.ButtonsBoardDialog_Load;
        }

        public ButtonsBoardDialog(IEnumerable items, ITsButtonsBoardCustomFormatter customFormatter, string caption)
            : this()
        {
            if (items == null)
            {
                throw new ArgumentNullException("No Items");
            }

            this.Caption = caption;
            this.buttonsBoard.CustomFormatter = customFormatter;
            this.buttonsBoard.Items = items;
        }

        public void Bind(IEnumerable items)
        {
            if (this.CustomFormatter != null)
            {
                this.buttonsBoard.CustomFormatter = this.CustomFormatter;
            }
            if (this.AllowMultipleSelection)
            {
                this.buttonsBoard.MultipleSelectable = this.AllowMultipleSelection;
            }

            this.buttonsBoard.Items = items;
        }

        private void ButtonsBoardDialog_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();

            this.AdaptResolutions();
            this.labelTitle.Text = this.Caption;

            if (this.PressedButtonImage != null)
            {
                this.buttonsBoard.PressedButtonImage = this.PressedButtonImage;
            }
            if (this.ReleasedButtonImage != null)
            {
                this.buttonsBoard.ReleasedButtonImage = this.ReleasedButtonImage;
            }
            if (this.SelectedBadgeLocation != Point.Empty)
            {
                this.buttonsBoard.SelectedBadgeLocation = this.SelectedBadgeLocation;
            }
            this.ResumeLayout();

            this.buttonsBoard.ItemSelected += this.ButtonsBoardItemSelected;
        }

        private void AdaptResolutions()
        {
            LowResSupport.AdaptSizes(this.panelDialog);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { this.buttonPanel, this.labelTitle, this.buttonsBoard }, this.panelDialog);
            LowResSupport.AdaptTsButtonBoard(this.buttonsBoard);
            LowResSupport.AdaptRoundedDialogsTitleHeight(this.panelDialog);
            LowResSupport.AdaptRoundedCorners(this.panelDialog);
        }

        public IList SelectedItems { get { return this.buttonsBoard.SelectedItems; } }

        public void Select(object item)
        {
            this.buttonsBoard.Select(item);
        }

        private void ButtonsBoardItemSelected(object selectedItem)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();           
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonsBoardDialog));
            this.panelDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.buttonsBoard = new Zalvetor.Exodus.UI.Controls.TsButtonsBoard();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelDialog.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDialog
            // 
            this.panelDialog.ContentBackColor = System.Drawing.Color.White;
            this.panelDialog.Controls.Add(this.buttonPanel);
            this.panelDialog.Controls.Add(this.buttonsBoard);
            this.panelDialog.Controls.Add(this.labelTitle);
            resources.ApplyResources(this.panelDialog, "panelDialog");
            this.panelDialog.Name = "panelDialog";
            this.panelDialog.RoundedCornerRadius = 20;
            this.panelDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.panelDialog.TitleHeight = 40;
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonCancel);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseCompatibleTextRendering = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonsBoard
            // 
            resources.ApplyResources(this.buttonsBoard, "buttonsBoard");
            this.buttonsBoard.ContrastTextColor = System.Drawing.Color.White;
            this.buttonsBoard.CurrentPage = 0;
            this.buttonsBoard.CustomFormatter = null;
            this.buttonsBoard.EnableEnterKeySelect = false;
            this.buttonsBoard.EnableRollover = true;
            this.buttonsBoard.HighlightFormatter = null;
            this.buttonsBoard.Name = "buttonsBoard";
            this.buttonsBoard.PressedButtonImage = global::Exodus.UMETouch.Properties.Resources.tsButtonOn;
            this.buttonsBoard.PressedOffset = new System.Drawing.Point(0, 0);
            this.buttonsBoard.ReleasedButtonImage = global::Exodus.UMETouch.Properties.Resources.tsButtonOff;
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Font = TouchUI.Default.Titles;
            this.labelTitle.Name = "labelTitle";
            // 
            // ButtonsBoardDialog
            // 
            this.Controls.Add(this.panelDialog);
            this.Name = "ButtonsBoardDialog";
            resources.ApplyResources(this, "$this");
            this.panelDialog.ResumeLayout(false);
            this.panelDialog.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
