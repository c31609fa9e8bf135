using System.ComponentModel;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Types;

namespace Exodus.UMETouch
{
    public sealed partial class DirectorySelectDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirectorySelectDialog));
            this.panelDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelTitle = new System.Windows.Forms.Label();
            this.foldersList = new Zalvetor.Exodus.UI.Controls.TsButtonsBoard();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.singleRowItemsBoard1 = new Exodus.Controls.Dialogs.SingleRowItemsBoard();
            this.panelDialog.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDialog
            // 
            resources.ApplyResources(this.panelDialog, "panelDialog");
            this.panelDialog.ContentBackColor = System.Drawing.Color.White;
            this.panelDialog.Controls.Add(this.tableLayoutPanel1);
            this.panelDialog.Name = "panelDialog";
            this.panelDialog.RoundedCornerRadius = 20;
            this.panelDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.panelDialog.TitleHeight = 40;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.foldersList, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.elementHost1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Font = Exodus.UMETouch.TouchUI.Default.Titles;
            this.labelTitle.Name = "labelTitle";
            // 
            // foldersList
            // 
            resources.ApplyResources(this.foldersList, "foldersList");
            this.foldersList.ContrastTextColor = System.Drawing.Color.White;
            this.foldersList.CurrentPage = 0;
            this.foldersList.CustomFormatter = null;
            this.foldersList.EnableEnterKeySelect = false;
            this.foldersList.EnableRollover = true;
            this.foldersList.HighlightFormatter = null;
            this.foldersList.Name = "foldersList";
            this.foldersList.PressedButtonImage = global::Exodus.UMETouch.Properties.Resources.tsButtonOn;
            this.foldersList.PressedOffset = new System.Drawing.Point(0, 0);
            this.foldersList.ReleasedButtonImage = global::Exodus.UMETouch.Properties.Resources.tsButtonOff;
            this.foldersList.ItemSelected += new Zalvetor.Exodus.UI.Controls.TsButtonsBoard.ItemEventHandler(this.foldersList_ItemSelected);
            // 
            // elementHost1
            // 
            this.elementHost1.BackColorTransparent = true;
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.ForeColor = System.Drawing.Color.White;
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = this.singleRowItemsBoard1;
            // 
            // DirectorySelectDialog
            // 
            this.Controls.Add(this.panelDialog);
            this.Name = "DirectorySelectDialog";
            resources.ApplyResources(this, "$this");
            this.panelDialog.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private RoundedDialog panelDialog;
        private Label labelTitle;
        private ExodusButton buttonCancel;
        private TableLayoutPanel tableLayoutPanel1;
        private Zalvetor.Exodus.UI.Controls.TsButtonsBoard foldersList;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private Exodus.Controls.Dialogs.SingleRowItemsBoard singleRowItemsBoard1;
    }
}
