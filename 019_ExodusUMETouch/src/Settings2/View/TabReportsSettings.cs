using Exodus.UMETouch.Settings2.Model;
using System.Drawing;

namespace Exodus.UMETouch.Settings2.View
{
    using Zalvetor.Exodus.UI.Controls;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class TabReportsSettings : UserControl
    {
        private IContainer components;
        private ExodusDropdown ddlReportFolderFormat;
        private ExodusDropdown ddlReportFormat;
        private ExodusDropdown ddlExtractionNoteMode;
        private Label lblReportFolderFormat;
        private Label lblReportFormat;
        private Label lblEtractionNoteModes;
        private ExodusButton btnCustomFields;
        private CheckBox checkBoxCreateMD5ListFile;
        private CheckBox checkBoxShowSHA256;
        private CheckBox checkBoxPartialExtraction;
        private Label lblReportLanguage;
        private CheckBox checkBoxShowMD5;
        private ExodusDropdown ddlReportLanguage;
        private TableLayoutPanel tableLayoutPanel1;

        public TabReportsSettings()
        {
            this.SuspendDrawing();
            this.InitializeComponent();
        }

        public void InitializeTabControls(Exodus.UMETouch.Settings2.Model.Settings settings)
        {
            this.lblReportFolderFormat.InitSingleItemSelectorProperty(Strings.SelectSingleValueDialogCaption, this.ddlReportFolderFormat, settings.ReportFolderFormatSelector);
            this.lblReportFormat.InitSingleItemSelectorProperty(Strings.SelectSingleValueDialogCaption, this.ddlReportFormat, settings.ReportFormat);
            this.lblEtractionNoteModes.InitSingleItemSelectorProperty(Strings.SelectSingleValueDialogCaption, this.ddlExtractionNoteMode, settings.ExtractionNoteModes);
            this.lblReportLanguage.InitSingleItemSelectorProperty(Strings.SelectSingleValueDialogCaption, this.ddlReportLanguage, settings.ReportLanguage, WiringUtils.LanguagesBoardFormatter);

            this.checkBoxShowMD5.InitCheckboxProperty(settings.ShowMD5);
            this.checkBoxCreateMD5ListFile.InitCheckboxProperty(settings.CreateMD5ListFile);
            this.checkBoxShowSHA256.InitCheckboxProperty(settings.ShowSHA256);
            this.checkBoxPartialExtraction.InitCheckboxProperty(settings.PartialExtraction);

            this.InitReportCustomFields(settings.ReportCustomFieldsSetting);
            this.ResumeDrawing();
        }

        private void InitReportCustomFields(Model.ReportCustomFieldsSetting model)
        {
            var constructDialog = new Func<Dialogs.Lightbox.ReportCustomFieldsDialog>(() =>
            {
                var dialog = new Dialogs.Lightbox.ReportCustomFieldsDialog();
                dialog.Closed += (LightboxDialog d, DialogResult result) =>
                {
                    if (result == DialogResult.OK || result == DialogResult.Yes)
                        model.Value = dialog.CustomFields;
                    else
                        model.Initialize();
                };
                return dialog;
            });

            this.btnCustomFields.Click += (sender, e) =>
            {
                var dialog = constructDialog();
                dialog.Init(model.Value);
                dialog.ShowDialog(App.MainWindow.DialogContainer);
            };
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabReportsSettings));
            this.checkBoxPartialExtraction = new System.Windows.Forms.CheckBox();
            this.checkBoxShowSHA256 = new System.Windows.Forms.CheckBox();
            this.checkBoxCreateMD5ListFile = new System.Windows.Forms.CheckBox();
            this.checkBoxShowMD5 = new System.Windows.Forms.CheckBox();
            this.lblReportFormat = new System.Windows.Forms.Label();
            this.lblEtractionNoteModes = new System.Windows.Forms.Label();
            this.lblReportLanguage = new System.Windows.Forms.Label();
            this.lblReportFolderFormat = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCustomFields = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.ddlReportLanguage = new ExodusDropdown();
            this.ddlExtractionNoteMode = new ExodusDropdown();
            this.ddlReportFormat = new ExodusDropdown();
            this.ddlReportFolderFormat = new ExodusDropdown();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxPartialExtraction
            // 
            resources.ApplyResources(this.checkBoxPartialExtraction, "checkBoxPartialExtraction");
            this.checkBoxPartialExtraction.Name = "checkBoxPartialExtraction";
            this.checkBoxPartialExtraction.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowSHA256
            // 
            resources.ApplyResources(this.checkBoxShowSHA256, "checkBoxShowSHA256");
            this.checkBoxShowSHA256.Name = "checkBoxShowSHA256";
            this.checkBoxShowSHA256.UseVisualStyleBackColor = true;
            // 
            // checkBoxCreateMD5ListFile
            // 
            resources.ApplyResources(this.checkBoxCreateMD5ListFile, "checkBoxCreateMD5ListFile");
            this.checkBoxCreateMD5ListFile.Name = "checkBoxCreateMD5ListFile";
            this.checkBoxCreateMD5ListFile.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowMD5
            // 
            resources.ApplyResources(this.checkBoxShowMD5, "checkBoxShowMD5");
            this.checkBoxShowMD5.Name = "checkBoxShowMD5";
            this.checkBoxShowMD5.UseVisualStyleBackColor = true;
            // 
            // lblReportFormat
            // 
            resources.ApplyResources(this.lblReportFormat, "lblReportFormat");
            this.lblReportFormat.Name = "lblReportFormat";
            this.lblReportFormat.UseCompatibleTextRendering = true;
            // 
            // lblEtractionNoteModes
            // 
            resources.ApplyResources(this.lblEtractionNoteModes, "lblEtractionNoteModes");
            this.lblEtractionNoteModes.Name = "lblEtractionNoteModes";
            this.lblEtractionNoteModes.UseCompatibleTextRendering = true;
            // 
            // lblReportLanguage
            // 
            resources.ApplyResources(this.lblReportLanguage, "lblReportLanguage");
            this.lblReportLanguage.Name = "lblReportLanguage";
            this.lblReportLanguage.UseCompatibleTextRendering = true;
            // 
            // lblReportFolderFormat
            // 
            resources.ApplyResources(this.lblReportFolderFormat, "lblReportFolderFormat");
            this.lblReportFolderFormat.Name = "lblReportFolderFormat";
            this.lblReportFolderFormat.UseCompatibleTextRendering = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnCustomFields, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxPartialExtraction, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxShowSHA256, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxCreateMD5ListFile, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxShowMD5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblEtractionNoteModes, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblReportFolderFormat, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblReportFormat, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblReportLanguage, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ddlReportLanguage, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.ddlExtractionNoteMode, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.ddlReportFormat, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.ddlReportFolderFormat, 1, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnCustomFields
            // 
            resources.ApplyResources(this.btnCustomFields, "btnCustomFields");
            this.btnCustomFields.Name = "btnCustomFields";
            this.btnCustomFields.UseCompatibleTextRendering = true;
            // 
            // ddlReportLanguage
            // 
            resources.ApplyResources(this.ddlReportLanguage, "ddlReportLanguage");
            this.ddlReportLanguage.MinimumSize = new System.Drawing.Size(0, 35);
            this.ddlReportLanguage.Name = "ddlReportLanguage";
            this.ddlReportLanguage.PressedButtonImage = null;
            this.ddlReportLanguage.ReleasedButtonImage = null;
            this.ddlReportLanguage.SelectedBadgeLocation = new System.Drawing.Point(0, 0);
            this.ddlReportLanguage.SelectedItem = null;
            // 
            // ddlExtractionNoteMode
            // 
            resources.ApplyResources(this.ddlExtractionNoteMode, "ddlExtractionNoteMode");
            this.ddlExtractionNoteMode.MinimumSize = new System.Drawing.Size(0, 35);
            this.ddlExtractionNoteMode.Name = "ddlExtractionNoteMode";
            this.ddlExtractionNoteMode.PressedButtonImage = null;
            this.ddlExtractionNoteMode.ReleasedButtonImage = null;
            this.ddlExtractionNoteMode.SelectedBadgeLocation = new System.Drawing.Point(0, 0);
            this.ddlExtractionNoteMode.SelectedItem = null;
            // 
            // ddlReportFormat
            // 
            resources.ApplyResources(this.ddlReportFormat, "ddlReportFormat");
            this.ddlReportFormat.MinimumSize = new System.Drawing.Size(0, 35);
            this.ddlReportFormat.Name = "ddlReportFormat";
            this.ddlReportFormat.PressedButtonImage = null;
            this.ddlReportFormat.ReleasedButtonImage = null;
            this.ddlReportFormat.SelectedBadgeLocation = new System.Drawing.Point(0, 0);
            this.ddlReportFormat.SelectedItem = null;
            // 
            // ddlReportFolderFormat
            // 
            resources.ApplyResources(this.ddlReportFolderFormat, "ddlReportFolderFormat");
            this.ddlReportFolderFormat.MinimumSize = new System.Drawing.Size(0, 35);
            this.ddlReportFolderFormat.Name = "ddlReportFolderFormat";
            this.ddlReportFolderFormat.PressedButtonImage = null;
            this.ddlReportFolderFormat.ReleasedButtonImage = null;
            this.ddlReportFolderFormat.SelectedBadgeLocation = new System.Drawing.Point(0, 0);
            this.ddlReportFolderFormat.SelectedItem = null;
            // 
            // TabReportsSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TabReportsSettings";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
