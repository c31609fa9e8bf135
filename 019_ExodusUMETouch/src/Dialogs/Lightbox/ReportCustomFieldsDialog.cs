/*
 * Edits the custom fields of the reports (ReportCustomFieldsEditor) in a lightbox. Save closes it
 * with OK and Cancel with Cancel; the caller reads CustomFields on OK. While a field is being added
 * or edited the two buttons are disabled, so the edit is finished or dropped first.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Configuration;
using Exodus.UMETouch.Settings2.View;

namespace Exodus.UMETouch.Dialogs.Lightbox
{
    public class ReportCustomFieldsDialog : LightboxDialog
    {
        private readonly ReportCustomFieldsEditor _editor;
        private readonly ExodusButton _buttonSave;
        private readonly ExodusButton _buttonCancel;

        public ReportCustomFieldsDialog()
        {
            SuspendLayout();
            _editor = new ReportCustomFieldsEditor { Dock = DockStyle.Fill };
            _editor.TableModeChanged += mode => _buttonSave.Enabled = _buttonCancel.Enabled = mode == ReportCustomFieldsEditor.TableMode.View;

            _buttonSave = new ExodusButton { Text = Strings.ButtonSave_Text, AutoSize = true };
            _buttonSave.Click += (s, e) => SetResultAndClose(DialogResult.OK);
            _buttonCancel = new ExodusButton { Text = Strings.Cancel, AutoSize = true };
            _buttonCancel.Click += (s, e) => SetResultAndClose(DialogResult.Cancel);

            var panelButtons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                Height = 55,
                FlowDirection = FlowDirection.RightToLeft,
                BackColor = Color.Transparent
            };
            panelButtons.Controls.Add(_buttonSave);
            panelButtons.Controls.Add(_buttonCancel);

            var labelTitle = new Label
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                Font = TouchUI.Default.Titles,
                Text = Strings.PageValidateCustomFieldInReport_Caption
            };

            var roundedPanel = new RoundedPanel
            {
                Location = new Point(10, 10),
                Size = new Size(660, 440),
                Padding = new Padding(10),
                RoundedCornerBackColor = Color.White,
                RoundedCornerRadius = 20
            };
            roundedPanel.Controls.Add(_editor);
            roundedPanel.Controls.Add(panelButtons);
            roundedPanel.Controls.Add(labelTitle);

            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(roundedPanel);
            Name = "ReportCustomFieldsDialog";
            Size = new Size(680, 460);
            ResumeLayout(false);
        }

        public IList<ReportCustomField> CustomFields
        {
            get { return _editor.CustomFields; }
        }

        public void Init(IList<ReportCustomField> customFields)
        {
            _editor.Init(customFields);
        }

        private void SetResultAndClose(DialogResult result)
        {
            DialogResult = result;
            Close();
        }
    }
}
