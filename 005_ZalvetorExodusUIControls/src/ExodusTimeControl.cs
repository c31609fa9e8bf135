/*
 * A time picker whose only state is an hour kept in 24-hour form, a minute and a display format.
 * Each property setter stores its value and then rewrites the matching label, so the labels always
 * show the last assignment. The plus and minus buttons step the hour or minute by one and wrap
 * around. HourFormat only changes how the stored hour is shown. ShiftDaylightSaving moves the
 * stored hour by one hour across midnight.
 */
using System.Windows.Forms;
using System;
using Exodus.Types.ConfigurationEnums;
using System.Drawing;

namespace Zalvetor.Exodus.UI.Controls
{
    public class ExodusTimeControl : UserControl
    {
        /// <summary>
        /// Holds 0 to 23 no matter which format is displayed.
        /// </summary>
        private int _hour;
        private int _mins;
        private TimeFormatEnum mHourFormat;

        public TimeFormatEnum HourFormat
        {
            get
            {
                return mHourFormat;
            }
            set
            {
                mHourFormat = value;
                // The hour label text depends on the format, so it is redrawn here while the
                // stored hour stays as it was.
                UpdateHours(this._hour);
            }
        }
        public int Hour
        {
            get
            {
                return this._hour;
            }
            set
            {
                this._hour = value;
                UpdateHours(this._hour);
            }
        }

        public int Minute
        {
            get
            {
                return this._mins;
            }
            set
            {
                _mins = value;
                UpdateLabel(this.lblMinutes, _mins);
            }
        }

        public ExodusTimeControl()
        {
            // Until Hour or HourFormat is first assigned, the labels keep their designer text,
            // "00" and "AM".
            InitializeComponent();
        }

        private void btnHrPlus_Click(object sender, EventArgs e)
        {
            // At 23 the hour wraps to 0 instead of reaching 24.
            Hour = Hour == 23 ? 0 : Hour + 1;
        }

        private void btnHrMinus_Click(object sender, EventArgs e)
        {
            Hour = Hour == 0 ? 23 : Hour - 1;
        }

        private void btnMinPlus_Click(object sender, EventArgs e)
        {
            Minute = Minute == 59 ? 0 : Minute + 1;
        }

        private void btnMinMinus_Click(object sender, EventArgs e)
        {
            Minute = Minute == 0 ? 59 : Minute - 1;
        }

        private void UpdateHours(int hour)
        {
            int updatedHour = hour;
            if (HourFormat == TimeFormatEnum.H12)
            {
                if (hour >= 12)
                {
                    lblAmPm.Text = "PM";
                }
                else
                {
                    lblAmPm.Text = "AM";
                }

                lblAmPm.Visible = true;
                // For example, 0 shows as 12 AM, 12 as 12 PM and 13 as 01 PM.
                updatedHour = hour % 12;
                if (updatedHour == 0)
                {
                    updatedHour = 12;
                }
            }
            else
            {
                lblAmPm.Visible = false;
            }
            UpdateLabel(lblHours, updatedHour);
        }

        private void UpdateLabel(Label lbl,int value)
        {
            // "00" pads to two digits, so 5 shows as "05".
            lbl.Text = value.ToString("00");
        }

        internal void ShiftDaylightSaving(bool enabled)
        {
            if (enabled)
            {
                // Adding 24 keeps the result in range when the hour is 0: (0 - 1 + 24) % 24 = 23.
                Hour = (Hour - 1 + 24) % 24;
            }
            else
            {
                // 23 gives (23 + 1 + 24) % 24 = 0.
                Hour = (Hour + 1 + 24) % 24;
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.btnHrPlus = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnHrMinus = new System.Windows.Forms.Button();
            this.btnMinMinus = new System.Windows.Forms.Button();
            this.lblMinutes = new System.Windows.Forms.Label();
            this.btnMinPlus = new System.Windows.Forms.Button();
            this.lblHours = new System.Windows.Forms.Label();
            this.lblAmPm = new System.Windows.Forms.Label();
            this.tableMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableMain
            // 
            this.tableMain.AutoSize = true;
            this.tableMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableMain.ColumnCount = 6;
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableMain.Controls.Add(this.btnHrPlus, 0, 0);
            this.tableMain.Controls.Add(this.label1, 2, 0);
            this.tableMain.Controls.Add(this.btnHrMinus, 0, 1);
            this.tableMain.Controls.Add(this.btnMinMinus, 5, 1);
            this.tableMain.Controls.Add(this.lblMinutes, 3, 0);
            this.tableMain.Controls.Add(this.btnMinPlus, 5, 0);
            this.tableMain.Controls.Add(this.lblHours, 1, 0);
            this.tableMain.Controls.Add(this.lblAmPm, 4, 0);
            this.tableMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableMain.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.tableMain.Location = new System.Drawing.Point(0, 0);
            this.tableMain.Margin = new System.Windows.Forms.Padding(4);
            this.tableMain.Name = "tableMain";
            this.tableMain.RowCount = 2;
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.Size = new System.Drawing.Size(225, 72);
            this.tableMain.TabIndex = 0;
            // 
            // btnHrPlus
            // 
            this.btnHrPlus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnHrPlus.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnHrPlus.Location = new System.Drawing.Point(4, 4);
            this.btnHrPlus.Margin = new System.Windows.Forms.Padding(4);
            this.btnHrPlus.Name = "btnHrPlus";
            this.btnHrPlus.Size = new System.Drawing.Size(27, 28);
            this.btnHrPlus.TabIndex = 15;
            this.btnHrPlus.Text = "+";
            this.btnHrPlus.UseVisualStyleBackColor = true;
            this.btnHrPlus.Click += new System.EventHandler(this.btnHrPlus_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = GlobalUI.Default.Controls;
            this.label1.Location = new System.Drawing.Point(82, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.tableMain.SetRowSpan(this.label1, 2);
            this.label1.Size = new System.Drawing.Size(19, 33);
            this.label1.TabIndex = 20;
            this.label1.Text = ":";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnHrMinus
            // 
            this.btnHrMinus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnHrMinus.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnHrMinus.Location = new System.Drawing.Point(4, 40);
            this.btnHrMinus.Margin = new System.Windows.Forms.Padding(4);
            this.btnHrMinus.Name = "btnHrMinus";
            this.btnHrMinus.Size = new System.Drawing.Size(27, 28);
            this.btnHrMinus.TabIndex = 18;
            this.btnHrMinus.Text = "-";
            this.btnHrMinus.UseVisualStyleBackColor = true;
            this.btnHrMinus.Click += new System.EventHandler(this.btnHrMinus_Click);
            // 
            // btnMinMinus
            // 
            this.btnMinMinus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnMinMinus.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnMinMinus.Location = new System.Drawing.Point(194, 40);
            this.btnMinMinus.Margin = new System.Windows.Forms.Padding(4);
            this.btnMinMinus.Name = "btnMinMinus";
            this.btnMinMinus.Size = new System.Drawing.Size(27, 28);
            this.btnMinMinus.TabIndex = 19;
            this.btnMinMinus.Text = "-";
            this.btnMinMinus.UseVisualStyleBackColor = true;
            this.btnMinMinus.Click += new System.EventHandler(this.btnMinMinus_Click);
            // 
            // lblMinutes
            // 
            this.lblMinutes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMinutes.Font = GlobalUI.Default.Controls;
            this.lblMinutes.Location = new System.Drawing.Point(101, 18);
            this.lblMinutes.Margin = new System.Windows.Forms.Padding(0);
            this.lblMinutes.Name = "lblMinutes";
            this.tableMain.SetRowSpan(this.lblMinutes, 2);
            this.lblMinutes.Size = new System.Drawing.Size(47, 36);
            this.lblMinutes.TabIndex = 7;
            this.lblMinutes.Text = "00";
            this.lblMinutes.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnMinPlus
            // 
            this.btnMinPlus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnMinPlus.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnMinPlus.Location = new System.Drawing.Point(194, 4);
            this.btnMinPlus.Margin = new System.Windows.Forms.Padding(4);
            this.btnMinPlus.Name = "btnMinPlus";
            this.btnMinPlus.Size = new System.Drawing.Size(27, 28);
            this.btnMinPlus.TabIndex = 16;
            this.btnMinPlus.Text = "+";
            this.btnMinPlus.UseVisualStyleBackColor = true;
            this.btnMinPlus.Click += new System.EventHandler(this.btnMinPlus_Click);
            // 
            // lblHours
            // 
            this.lblHours.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHours.Font = GlobalUI.Default.Controls;
            this.lblHours.Location = new System.Drawing.Point(35, 18);
            this.lblHours.Margin = new System.Windows.Forms.Padding(0);
            this.lblHours.Name = "lblHours";
            this.tableMain.SetRowSpan(this.lblHours, 2);
            this.lblHours.Size = new System.Drawing.Size(47, 36);
            this.lblHours.TabIndex = 6;
            this.lblHours.Text = "00";
            this.lblHours.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAmPm
            // 
            this.lblAmPm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAmPm.AutoSize = true;
            this.lblAmPm.Font = GlobalUI.Default.Controls;
            this.lblAmPm.Location = new System.Drawing.Point(151, 24);
            this.lblAmPm.Name = "lblAmPm";
            this.tableMain.SetRowSpan(this.lblAmPm, 2);
            this.lblAmPm.Size = new System.Drawing.Size(36, 23);
            this.lblAmPm.TabIndex = 21;
            this.lblAmPm.Text = "AM";
            // 
            // ExodusTimeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableMain);
            this.Font = new System.Drawing.Font("Arial", 12F);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ExodusTimeControl";
            this.Size = new System.Drawing.Size(225, 72);
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.Button btnHrMinus;
        private System.Windows.Forms.Button btnMinPlus;
        private System.Windows.Forms.Button btnHrPlus;
        private System.Windows.Forms.Button btnMinMinus;
        private System.Windows.Forms.Label lblMinutes;
        private System.Windows.Forms.Label lblHours;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblAmPm;

    }
}
