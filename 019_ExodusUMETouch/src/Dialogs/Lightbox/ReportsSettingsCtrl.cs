/*
 * Shows report settings and saves them to an INI store under two sections, as DWORD values. On
 * Load, each picker's option lists are built first, because the stored values are then used as
 * positions in those lists to find the text to show. Each "change" button opens a lightbox dialog
 * over its list. The dialog's close handler keeps the chosen Value in a field and updates the
 * picker text. Nothing is written back until a caller invokes UpdateGenesisIniSettings, which
 * saves every field and checkbox at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

using Zalvetor.Exodus.UI.Controls;

using static Exodus.Connector.DataSource;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.UMETouch.Dialogs.Lightbox
{
    public class ReportsSettingsCtrl : UserControl
    {
        /// <summary>
        /// INI section that holds the template, folder, notes and checkbox keys.
        /// </summary>
        private const string SectionNameConfiguration = "Configuration";
        /// <summary>
        /// INI section that holds only the report language id.
        /// </summary>
        private const string SectionNameUserInterface = "UserInterface";

        /// <summary>
        /// Set in InitProperties from the stored language id, and replaced when the language dialog
        /// closes with OK; UpdateGenesisIniSettings turns it back into an id.
        /// </summary>
        private CultureInfo _selectedCulture;
        /// <summary>
        /// The Selected* values hold the option Value as read from the INI or picked in a dialog,
        /// and are saved only by UpdateGenesisIniSettings.
        /// </summary>
        private int SelectedValueReportFolderTemplate { get; set; }
        private int SelectedValueReportTemplate { get; set; }
        private List<SettingsInfo> ReportTemplateValues { get; set; }
        private List<SettingsInfo> ReportFolderTemplateValues { get; set; }
        private int SelectedValueReportNotesMask { get; set; }
        private List<SettingsInfo> ReportNotesMaskValues { get; set; }
        /// <summary>
        /// One formatter instance is shared by every ButtonsBoardDialog this control opens.
        /// </summary>
        private readonly ButtonsBoardFormatter _buttonsBoardFormatter;

        private IContainer components;
        private PropertyEditor_ListPicker propertyEditorReportFolderTemplate;
        private PropertyEditor_ListPicker propertyEditorReportNotesMask;
        private PropertyEditor_ListPicker propertyEditorReportTemplate;
        private PropertyEditor_ListPicker propertyEditorReportLanguage;
        private FlowLayoutPanel panelPropertyEditors;
        private FlowLayoutPanel panelMain;
        private Panel panelCheckBoxes;
        private CheckBoxList checkBoxListReportOptions;

        #region Constructors
        public ReportsSettingsCtrl() 
        {
            // Child controls must exist before the Load handler fills them, so InitializeComponent
            // runs first.
            InitializeComponent();
            _buttonsBoardFormatter = new ButtonsBoardFormatter();
            Load += new EventHandler(ReportsSettingsCtrl_Load);
        }
        #endregion Constructors

        private void ReportsSettingsCtrl_Load(object sender, EventArgs e)
        {
            // In the designer the handler returns at once, so no INI values are read.
            if (DesignMode)
            {
                return;
            }

            // Layout is suspended while four pickers and six checkboxes get their text, then
            // resumed once.
            SuspendLayout();
            // Must run before InitProperties, which indexes into these lists.
            InitSettingsInfoLists();
            InitCheckBoxes();
            InitProperties();
            // Runs last so sizes are adapted after all content is set.
            AdaptResolutions();

            ResumeLayout();
        }

        private void AdaptResolutions()
        {
            // The listed controls are adapted relative to panelMain as their container.
            LowResSupport.AdaptAnchoredLocationsAndSizes(
                new Control[]
                {
                    panelPropertyEditors,
                    panelCheckBoxes,
                    propertyEditorReportFolderTemplate,
                    propertyEditorReportLanguage,
                    propertyEditorReportNotesMask,
                    propertyEditorReportTemplate
                },
                panelMain);
        }

        /// <summary>
        /// In each list here, the position of an option is meant to match its Value, because
        /// InitProperties and ShowPropertyEditorDialog use the stored Value as a list index.
        /// </summary>
        private void InitSettingsInfoLists()
        {
            ReportTemplateValues = new List<SettingsInfo>()
            {
                new SettingsInfo()
                {
                    // Value 0 is the normal template and value 1 the compact one; Name and Section
                    // give the INI key this option belongs to.
                    Name = "ReportTemplate",
                    Value = 0,
                    DisplayValue = Strings.TabReportsSettings_PropertyReportTemplateNormal,
                    Section = SectionNameConfiguration
                },
                new SettingsInfo()
                {
                    Name = "ReportTemplate",
                    Value = 1,
                    DisplayValue = Strings.TabReportsSettings_PropertyReportTemplateCompact,
                    Section = SectionNameConfiguration
                }
            };

            ReportFolderTemplateValues = new List<SettingsInfo>()
            {
                new SettingsInfo()
                {
                    // The two folder naming options map to values 0 and 1.
                    Name = "ReportFolderTemplate",
                    Value = 0,
                    DisplayValue = Strings.TabReportsSettings_PropertyReportFolderTemplate_Model_Serial_YYYY_MM_DD,
                    Section = SectionNameConfiguration
                },
                new SettingsInfo()
                {
                    Name = "ReportFolderTemplate",
                    Value = 1,
                    DisplayValue = Strings.TabReportsSettings_PropertyReportFolderTemplate_YYYYMMDD_Model_Serial,
                    Section = SectionNameConfiguration
                }
            };

            ReportNotesMaskValues = new List<SettingsInfo>()
            {
                new SettingsInfo()
                {
                    // Values come from the ReportNote enum, but InitProperties still uses the
                    // stored value as a position in this list.
                    Name = "ReportNotesMask",
                    Value = (int) ReportNote.None,
                    DisplayValue = Strings.TabReportsSettings_PropertyExtractionNoteMods_Disable,
                    Section = SectionNameConfiguration
                },
                new SettingsInfo()
                {
                    Name = "ReportNotesMask",
                    Value = (int) ReportNote.ExtractionSeparatedNotes,
                    DisplayValue = Strings.TabReportsSettings_PropertyExtractionNoteMods_SeparatedNotes,
                    Section = SectionNameConfiguration
                },
                new SettingsInfo()
                {
                    Name = "ReportNotesMask",
                    Value = (int) ReportNote.ExtractionEmbeddedNotes,
                    DisplayValue = Strings.TabReportsSettings_PropertyExtractionNoteMods_EmbeddedNotes,
                    Section = SectionNameConfiguration
                }
            };
        }

        /// <summary>
        /// The ids 0 to 5 given to Add are the same indices used here and in
        /// UpdateGenesisIniSettings, so adding or reordering an option means changing all three
        /// places together.
        /// </summary>
        private void InitCheckBoxes()
        {
            checkBoxListReportOptions.Add(0, Strings.TabReportsSettings_ShowMD5);
            checkBoxListReportOptions.Add(1, Strings.TabReportsSettings_CreateMD5ListFile);
            checkBoxListReportOptions.Add(2, Strings.TabReportsSettings_ShowSHA256);
            checkBoxListReportOptions.Add(3, Strings.TabReportsSettings_GenerateXmlReport);
            checkBoxListReportOptions.Add(4, Strings.TabReportsSettings_PartialDataExtraction);
            checkBoxListReportOptions.Add(5, Strings.TabReportsSettings_ReportThumbnails);

            // Each checkbox starts from its INI key; any stored value above zero counts as
            // checked.
            checkBoxListReportOptions[0].Checked = GetBoolValue(SectionNameConfiguration, "EnableMD5Hashing");
            checkBoxListReportOptions[1].Checked = GetBoolValue(SectionNameConfiguration, "CreateMD5ListFile");
            checkBoxListReportOptions[2].Checked = GetBoolValue(SectionNameConfiguration, "EnableSHA256Hashing");
            checkBoxListReportOptions[3].Checked = GetBoolValue(SectionNameConfiguration, "EnableXmlReportGeneration");
            // The key must be spelled exactly as in UpdateGenesisIniSettings, or reading and
            // saving would use different INI entries.
            checkBoxListReportOptions[4].Checked = GetBoolValue(SectionNameConfiguration, "UsePatrialInformation");
            checkBoxListReportOptions[5].Checked = GetBoolValue(SectionNameConfiguration, "EnableThumbnails");
        }

        /// <summary>
        /// Reads the three stored values, uses each one as an index to show its DisplayValue, and
        /// attaches the change handlers. A stored value outside its list's range would make the
        /// indexing throw here.
        /// </summary>
        private void InitProperties()
        {
            SelectedValueReportTemplate = GetDwordValue(SectionNameConfiguration, "ReportTemplate");
            SelectedValueReportFolderTemplate = GetDwordValue(SectionNameConfiguration, "ReportFolderTemplate");
            SelectedValueReportNotesMask = GetDwordValue(SectionNameConfiguration, "ReportNotesMask");

            propertyEditorReportFolderTemplate.PropertyName = Strings.TabReportsSettings_PropertyReportFolderTemplateName;
            propertyEditorReportFolderTemplate.PropertyValue = ReportFolderTemplateValues[SelectedValueReportFolderTemplate].DisplayValue;
            propertyEditorReportFolderTemplate.ButtonChangeClicked += new PropertyEditor_ListPicker.ButtonChangeClickDelegate(PropertyEditorReportFolderFormatsButtonChangeClicked);

            propertyEditorReportTemplate.PropertyName = Strings.TabReportsSettings_PropertyReportTemplateName;
            propertyEditorReportTemplate.PropertyValue = ReportTemplateValues[SelectedValueReportTemplate].DisplayValue;
            propertyEditorReportTemplate.ButtonChangeClicked += new PropertyEditor_ListPicker.ButtonChangeClickDelegate(PropertyEditorReportTemplateButtonChangeClicked);

            propertyEditorReportNotesMask.PropertyName = Strings.TabReportsSettings_PropertyExtractionNoteModsName;
            propertyEditorReportNotesMask.PropertyValue = ReportNotesMaskValues[SelectedValueReportNotesMask].DisplayValue;
            propertyEditorReportNotesMask.ButtonChangeClicked += new PropertyEditor_ListPicker.ButtonChangeClickDelegate(PropertyEditorReportNotesMaskButtonChangeClicked);

            // The stored id is cast to ReportLanguageId and turned into a culture, so the picker
            // can show the language's native name.
            var reportLanguageIdx = (ReportLanguageId)GetDwordValue(SectionNameUserInterface, "UFEDReportLanguageId");
            _selectedCulture = LocalizationHelpers.ToCultureInfo(reportLanguageIdx);
            propertyEditorReportLanguage.PropertyName = Strings.TabReportsSettings_PropertyReportLanguageName;
            // ToTitleCase capitalises each word of the native name, for example "français
            // (France)" becomes "Français (France)".
            propertyEditorReportLanguage.PropertyValue = _selectedCulture.TextInfo.ToTitleCase(_selectedCulture.NativeName);
            propertyEditorReportLanguage.ButtonChangeClicked += new PropertyEditor_ListPicker.ButtonChangeClickDelegate(PropertyEditorReportLanguageButtonChangeClicked);
        }

        /// <summary>
        /// Opens a button-board dialog over the given options. A negative selectedItemIndex skips
        /// preselection, and any other value must be a valid position in options. The close handler
        /// is attached before ShowDialog so the dialog's close always reaches it.
        /// </summary>
        private void ShowPropertyEditorDialog(string caption, List<SettingsInfo> options, LightboxDialog.CloseHandler onClose, int selectedItemIndex)
        {
            ButtonsBoardDialog dialog = new ButtonsBoardDialog(options, _buttonsBoardFormatter, caption);
            if (selectedItemIndex >= 0)
            {
                dialog.Select(options[selectedItemIndex]);
            }

            dialog.Closed += onClose;
            // The dialog is hosted in the main window's dialog container.
            dialog.ShowDialog(App.MainWindow.DialogContainer);
        }

        private void PropertyEditorReportNotesMaskButtonChangeClicked(Object sender, EventArgs e)
        {
            // The caption format is filled with the word "Select" and the property's display name.
            string caption = string.Format(Strings.SelectPropertyValue_CaptionFormat, Strings.Select, Strings.TabReportsSettings_PropertyExtractionNoteModsName);
            ShowPropertyEditorDialog(caption, ReportNotesMaskValues, DialogSelectReportNotesMaskClosed, SelectedValueReportNotesMask);
        }

        private void PropertyEditorReportTemplateButtonChangeClicked(Object sender, EventArgs e)
        {
            string caption = string.Format(Strings.SelectPropertyValue_CaptionFormat, Strings.Select, Strings.TabReportsSettings_PropertyReportTemplateName);
            ShowPropertyEditorDialog(caption, ReportTemplateValues, DialogSelectReportTemlpateClosed, SelectedValueReportTemplate);
        }

        private void PropertyEditorReportFolderFormatsButtonChangeClicked(Object sender, EventArgs e)
        {
            string caption = string.Format(Strings.SelectPropertyValue_CaptionFormat, Strings.Select, Strings.TabReportsSettings_PropertyReportFolderTemplateName);
            ShowPropertyEditorDialog(caption, ReportFolderTemplateValues, DialogSelectReportFolderTemplateClosed, SelectedValueReportFolderTemplate);
        }

        /// <summary>
        /// Ignores the DialogResult: if any item is selected, the first one is applied. An empty
        /// selection keeps the previous value and text.
        /// </summary>
        private void DialogSelectReportTemlpateClosed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            var buttonsBoardDialog = (ButtonsBoardDialog)dialog;
            if (buttonsBoardDialog.SelectedItems.Count == 0)
            {
                return;
            }

            // The Value is stored and not the list position, so it becomes the index the next time
            // the dialog opens.
            SelectedValueReportTemplate = ((SettingsInfo)buttonsBoardDialog.SelectedItems[0]).Value;
            propertyEditorReportTemplate.PropertyValue = ((SettingsInfo)buttonsBoardDialog.SelectedItems[0]).DisplayValue;
        }

        /// <summary>
        /// Same as the template handler, but for the folder naming option.
        /// </summary>
        private void DialogSelectReportFolderTemplateClosed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            var buttonsBoardDialog = (ButtonsBoardDialog)dialog;
            if (buttonsBoardDialog.SelectedItems.Count == 0)
            {
                return;
            }

            SelectedValueReportFolderTemplate = ((SettingsInfo)buttonsBoardDialog.SelectedItems[0]).Value;
            propertyEditorReportFolderTemplate.PropertyValue = ((SettingsInfo)buttonsBoardDialog.SelectedItems[0]).DisplayValue;
        }

        /// <summary>
        /// Same as the template handler, for the notes mode. The enum value of the chosen option is
        /// stored.
        /// </summary>
        private void DialogSelectReportNotesMaskClosed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            var buttonsBoardDialog = (ButtonsBoardDialog)dialog;
            if (buttonsBoardDialog.SelectedItems.Count == 0)
            {
                return;
            }

            SelectedValueReportNotesMask = ((SettingsInfo)buttonsBoardDialog.SelectedItems[0]).Value;
            propertyEditorReportNotesMask.PropertyValue = ((SettingsInfo)buttonsBoardDialog.SelectedItems[0]).DisplayValue;
        }

        /// <summary>
        /// Writes every setting shown back to the INI file. It relies on Load having run, because
        /// _selectedCulture is only set there and is dereferenced here.
        /// </summary>
        public void UpdateGenesisIniSettings()
        {
            // The culture is turned back into a numeric report language id, the reverse of the
            // conversion in InitProperties.
            SetDwordValue(SectionNameUserInterface, "UFEDReportLanguageId", (UInt32)_selectedCulture.ToUme36ReportLanguageId());
            SetBoolValue(SectionNameConfiguration, "EnableMD5Hashing", checkBoxListReportOptions[0].Checked);
            SetBoolValue(SectionNameConfiguration, "CreateMD5ListFile", checkBoxListReportOptions[1].Checked);
            SetBoolValue(SectionNameConfiguration, "EnableSHA256Hashing", checkBoxListReportOptions[2].Checked);
            SetBoolValue(SectionNameConfiguration, "EnableXmlReportGeneration", checkBoxListReportOptions[3].Checked);
            SetBoolValue(SectionNameConfiguration, "UsePatrialInformation", checkBoxListReportOptions[4].Checked);
            SetBoolValue(SectionNameConfiguration, "EnableThumbnails", checkBoxListReportOptions[5].Checked);
            SetDwordValue(SectionNameConfiguration, "ReportTemplate", (UInt32)SelectedValueReportTemplate);
            SetDwordValue(SectionNameConfiguration, "ReportNotesMask", (UInt32)SelectedValueReportNotesMask);
            SetDwordValue(SectionNameConfiguration, "ReportFolderTemplate", (UInt32)SelectedValueReportFolderTemplate);
        }

        /// <summary>
        /// Booleans are stored as DWORDs, so any positive value reads as true and zero reads as
        /// false.
        /// </summary>
        private bool GetBoolValue(string sectionName, string parameterName)
        {
            return GetDwordValue(sectionName, parameterName) > 0;
        }

        /// <summary>
        /// Every read goes through IniFile.GetDWORD, and its result is cast to int for use as list
        /// index or flag.
        /// </summary>
        private int GetDwordValue(string sectionName, string parameterName)
        {
            return (int)IniFile.GetDWORD(sectionName, parameterName);
        }

        /// <summary>
        /// Convert.ToUInt32 turns true into 1 and false into 0, so flags are stored as those two
        /// values.
        /// </summary>
        private void SetBoolValue(string sectionName, string parameterName, bool val)
        {
            SetDwordValue(sectionName, parameterName, Convert.ToUInt32(val));
        }

        private void SetDwordValue(string sectionName, string parameterName, uint val)
        {
            IniFile.SetDWORD(sectionName, parameterName, val);
        }

        private void PropertyEditorReportLanguageButtonChangeClicked(object sender, EventArgs e)
        {
            // The dialog gets the extra report languages from the application settings, plus the
            // current culture so it can show it as the current choice.
            var dialog = new LanguageListDialog(Exodus.UMETouch.Properties.Settings.Default.AdditionalReportLanguages, _selectedCulture);
            dialog.Closed += LanguageDialogClosed;
            dialog.ShowDialog(App.MainWindow.DialogContainer);
        }

        private void LanguageDialogClosed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            // Unlike the list-picker handlers, this one applies a change only when the dialog
            // closes with OK.
            if (result != DialogResult.OK)
                return;

            // The "as" cast with a null check returns quietly if the closed dialog is not a
            // LanguageListDialog.
            var languageListDialog = dialog as LanguageListDialog;
            if (languageListDialog == null)
                return;
            
            _selectedCulture = languageListDialog.SelectedCultureInfo;
            propertyEditorReportLanguage.PropertyValue = _selectedCulture.TextInfo.ToTitleCase(_selectedCulture.NativeName);
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when disposing explicitly;
            // base.Dispose always runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panel tree: panelMain holds the checkbox panel and the picker panel. Sizes
        /// and positions come from the resources, and the "[Value]" texts are placeholders that
        /// InitProperties replaces on Load.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportsSettingsCtrl));
            panelPropertyEditors = new FlowLayoutPanel();
            panelMain = new FlowLayoutPanel();
            panelCheckBoxes = new Panel();
            checkBoxListReportOptions = new CheckBoxList();
            propertyEditorReportLanguage = new PropertyEditor_ListPicker();
            propertyEditorReportFolderTemplate = new PropertyEditor_ListPicker();
            propertyEditorReportNotesMask = new PropertyEditor_ListPicker();
            propertyEditorReportTemplate = new PropertyEditor_ListPicker();
            panelPropertyEditors.SuspendLayout();
            panelMain.SuspendLayout();
            panelCheckBoxes.SuspendLayout();
            SuspendLayout();

            panelPropertyEditors.BackColor = Color.White;
            panelPropertyEditors.Controls.Add(propertyEditorReportLanguage);
            panelPropertyEditors.Controls.Add(propertyEditorReportFolderTemplate);
            panelPropertyEditors.Controls.Add(propertyEditorReportNotesMask);
            panelPropertyEditors.Controls.Add(propertyEditorReportTemplate);
            resources.ApplyResources(panelPropertyEditors, "panelPropertyEditors");
            panelPropertyEditors.Name = "panelPropertyEditors";

            panelMain.Controls.Add(panelCheckBoxes);
            panelMain.Controls.Add(panelPropertyEditors);
            resources.ApplyResources(panelMain, "panelMain");
            panelMain.Name = "panelMain";

            panelCheckBoxes.Controls.Add(checkBoxListReportOptions);
            resources.ApplyResources(panelCheckBoxes, "panelCheckBoxes");
            panelCheckBoxes.Name = "panelCheckBoxes";

            checkBoxListReportOptions.BackColor = Color.Transparent;
            resources.ApplyResources(checkBoxListReportOptions, "checkBoxListReportOptions");
            checkBoxListReportOptions.Name = "checkBoxListReportOptions";
            checkBoxListReportOptions.VerticalButtonMargin = 5;

            propertyEditorReportLanguage.BackColor = SystemColors.Window;
            propertyEditorReportLanguage.ButtonText = null;
            resources.ApplyResources(propertyEditorReportLanguage, "propertyEditorReportLanguage");
            propertyEditorReportLanguage.Name = "propertyEditorReportLanguage";
            propertyEditorReportLanguage.PropertyName = "Report Language";
            propertyEditorReportLanguage.PropertyValue = "[Value]";

            propertyEditorReportFolderTemplate.BackColor = SystemColors.Window;
            propertyEditorReportFolderTemplate.ButtonText = null;
            resources.ApplyResources(propertyEditorReportFolderTemplate, "propertyEditorReportFolderTemplate");
            propertyEditorReportFolderTemplate.Name = "propertyEditorReportFolderTemplate";
            propertyEditorReportFolderTemplate.PropertyName = "Report Folder Template";
            propertyEditorReportFolderTemplate.PropertyValue = "[Value]";

            propertyEditorReportNotesMask.BackColor = SystemColors.Window;
            propertyEditorReportNotesMask.ButtonText = null;
            resources.ApplyResources(propertyEditorReportNotesMask, "propertyEditorReportNotesMask");
            propertyEditorReportNotesMask.Name = "propertyEditorReportNotesMask";
            propertyEditorReportNotesMask.PropertyName = "Report Notes Mask";
            propertyEditorReportNotesMask.PropertyValue = "[Value]";

            propertyEditorReportTemplate.BackColor = SystemColors.Window;
            propertyEditorReportTemplate.ButtonText = null;
            resources.ApplyResources(propertyEditorReportTemplate, "propertyEditorReportTemplate");
            propertyEditorReportTemplate.Name = "propertyEditorReportTemplate";
            propertyEditorReportTemplate.PropertyName = "Report Template";
            propertyEditorReportTemplate.PropertyValue = "[Value]";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Window;
            Controls.Add(panelMain);
            Name = "ReportsSettingsCtrl";
            panelPropertyEditors.ResumeLayout(false);
            panelMain.ResumeLayout(false);
            panelCheckBoxes.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Gives the dialog each option's DisplayValue as button text and no image. It casts every
        /// item to SettingsInfo, so only SettingsInfo lists may be shown with it.
        /// </summary>
        private class ButtonsBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                text = ((SettingsInfo)item).DisplayValue;
                image = null;
            }
        }

        /// <summary>
        /// One selectable option: Value is what gets stored in the INI file, and DisplayValue is
        /// the text shown in the picker and on the dialog button.
        /// </summary>
        private class SettingsInfo
        {
            public string Name { get; set; }
            public string Section { get; set; }
            public int Value { get; set; }
            public string DisplayValue { get; set; }
        }
    }

    /// <summary>
    /// Holds an id and a name that are fixed at construction, plus a Selected flag that can change
    /// later.
    /// </summary>
    class ListItem
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool Selected { get; set; }

        public ListItem(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
