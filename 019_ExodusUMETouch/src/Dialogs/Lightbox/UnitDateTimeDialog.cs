/*
 * Sets the unit's date and time in a lightbox: a date and a time picker shown in the formats the
 * settings select, the time zone and the daylight-saving offset. OK stores the time zone and the
 * offset and closes with OK, leaving the chosen moment in DateTime for the caller; Cancel closes
 * with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Settings2.Model;
using Exodus.UMETouch.Settings2.View;

namespace Exodus.UMETouch.Dialogs.Lightbox
{
    public class UnitDateTimeDialog : LightboxDialog
    {
        private readonly DateTimePicker _datePicker;
        private readonly DateTimePicker _timePicker;

        public UnitDateTimeDialog(DateFormatFormatSelector dateFormatSelector, TimeFormatFormatSelector timeFormatSelector,
            TimeZoneSelector timeZoneSelector, DaylightOffset daylightOffset)
        {
            SuspendLayout();
            _datePicker = new DateTimePicker
            {
                Format = DateTimePickerFormat.Custom,
                CustomFormat = dateFormatSelector.SelectedItem,
                Font = new Font("Arial", 14F),
                Width = 250
            };
            _timePicker = new DateTimePicker
            {
                Format = DateTimePickerFormat.Custom,
                CustomFormat = timeFormatSelector.ToTimeFormatString(timeFormatSelector.SelectedItem),
                ShowUpDown = true,
                Font = new Font("Arial", 14F),
                Width = 250
            };

            var labelTimeZone = new Label { AutoSize = true };
            var dropdownTimeZone = new ExodusDropdown { Width = 500 };
            WiringUtils.InitSingleItemSelectorProperty(labelTimeZone, Strings.SelectSingleValueDialogCaption, dropdownTimeZone, timeZoneSelector);

            var checkBoxDaylight = new CheckBox { AutoSize = true };
            WiringUtils.InitCheckboxProperty(checkBoxDaylight, daylightOffset);

            var buttonOk = new ExodusButton { Text = Strings.OK, AutoSize = true };
            buttonOk.Click += (s, e) =>
            {
                timeZoneSelector.Save();
                daylightOffset.Save();
                SetResultAndClose(DialogResult.OK);
            };
            var buttonCancel = new ExodusButton { Text = Strings.Cancel, AutoSize = true };
            buttonCancel.Click += (s, e) => SetResultAndClose(DialogResult.Cancel);

            var layout = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                BackColor = Color.Transparent
            };
            layout.Controls.AddRange(new Control[] { _datePicker, _timePicker, labelTimeZone, dropdownTimeZone, checkBoxDaylight });

            var panelButtons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                Height = 55,
                FlowDirection = FlowDirection.RightToLeft,
                BackColor = Color.Transparent
            };
            panelButtons.Controls.Add(buttonOk);
            panelButtons.Controls.Add(buttonCancel);

            var roundedPanel = new RoundedPanel
            {
                Location = new Point(10, 10),
                Size = new Size(560, 360),
                Padding = new Padding(10),
                RoundedCornerBackColor = Color.White,
                RoundedCornerRadius = 20
            };
            roundedPanel.Controls.Add(layout);
            roundedPanel.Controls.Add(panelButtons);

            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(roundedPanel);
            Name = "UnitDateTimeDialog";
            Size = new Size(580, 380);
            ResumeLayout(false);
        }

        /// <summary>
        /// The date of the date picker with the time of day of the time picker.
        /// </summary>
        public DateTime DateTime
        {
            get { return _datePicker.Value.Date + _timePicker.Value.TimeOfDay; }
            set
            {
                _datePicker.Value = value;
                _timePicker.Value = value;
            }
        }

        private void SetResultAndClose(DialogResult result)
        {
            DialogResult = result;
            Close();
        }
    }
}
