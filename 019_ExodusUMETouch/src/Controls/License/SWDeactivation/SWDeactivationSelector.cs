/*
 * A modal form for deactivating the software licence. It shows the machine ID in dashed groups,
 * lets the user copy it or open the vendor page, then passes a chosen .dlic file and the device ID
 * provider to LicenseHandler. After a click on the select button the form always closes. On
 * success DialogResult is OK and DeactivationPath holds the confirmation file path; on failure
 * ErrorDialog holds a prepared dialog that has not been shown.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Exodus.Core;
using Exodus.UMETouch.Helpers;
using System.Resources;
using System.ServiceModel.Channels;
using log4net;

namespace Exodus.UMETouch.Controls.License.SWDeactivation
{
    public class SWDeactivationSelector : Form
    {
        /// <summary>
        /// Localized strings for GetStringFromResource are read from MultiLicenseForm's resources,
        /// not from this form's own resource set used in InitializeComponent.
        /// </summary>
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(MultiLicenseForm));
        private string mDeactivationPath;
        /// <summary>
        /// Holds the dialog built by ShowError; it is null until a failure and is reset to null
        /// after a successful deactivation.
        /// </summary>
        private MessageBoxDialog mErrorDialog;
        private ILog mLog = LogManager.GetLogger(typeof(SWDeactivationSelector));
        private Label label1;
        private LinkLabel linkLabel_Zalvetor;
        private Label label2;
        private IContainer components;
        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog1;
        private Zalvetor.Exodus.UI.Controls.ExodusButton exodusButton1;
        private LinkLabel linkLabel_Copy;
        private Label label_CompID;
        private Label label3;
        private Zalvetor.Exodus.UI.Controls.ExodusButton exodusButton2;
        private OpenFileDialog openFileDialog1;
        private Label label4;

        public SWDeactivationSelector()
        {
            this.InitializeComponent();

            this.label_CompID.Text = this.FormattedPCIDString();
            // The filter is display text and pattern separated by '|', so only .dlic files are
            // listed.
            this.openFileDialog1.Filter = GetStringFromResource("Deactivationfiles") + "(*.dlic)|*.dlic";
        }

        private void linkLabel_Zalvetor_LinkClicked(object sender ,LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(@"https://portal.example/deactivation");
        }

        private void linkLabel_Copy_LinkClicked(object sender ,LinkLabelLinkClickedEventArgs e)
        {
            // Copies the dashed text exactly as it is shown, not the raw ID.
            Clipboard.SetText(this.label_CompID.Text);
        }

        public string DeactivationPath
        {
            get
            {
                return this.mDeactivationPath;
            }
            set
            {
                this.mDeactivationPath = value;
            }
        }

        /// <summary>
        /// Each Insert shifts the characters after it, so the indices step by four: a 21-character
        /// ID ABCDEFGHIJKLMNOPQRSTU becomes ABC-DEF-GHI-JKL-MNO-PQR-STU. The last Insert at 23
        /// needs at least 18 characters, or String.Insert throws ArgumentOutOfRangeException out of
        /// the constructor.
        /// </summary>
        private string FormattedPCIDString()
        {
            string s = DeviceIdProvider.GetPcIdProvider().AsString;
            // format the string with dashes
            s = s.Insert(3, "-");
            s = s.Insert(7, "-");
            s = s.Insert(11, "-");
            s = s.Insert(15, "-");
            s = s.Insert(19, "-");
            s = s.Insert(23, "-");

            return s;
        }

        private void exodusButton2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void exodusButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // Returning here still runs the finally block, so cancelling the file picker also
                // closes this form.
                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                    return;

                var licenseData = new LicenseDeactivationData(openFileDialog1.FileName);
                // If this call throws, both assignments below are skipped, so DialogResult becomes
                // OK only after a deactivation that completes.
                LicenseHandler.DeactivateSoftwareLicense(licenseData, DeviceIdProvider.GetPcIdProvider());
                DialogResult = DialogResult.OK;
                mDeactivationPath = licenseData.DeactivationConfirmationFilePath;
                mErrorDialog = null;
            }
            catch (LicenseFileFormatException ex)
            {
                // The specific licence exceptions come before the general one so each gets its own
                // message; every branch only builds the dialog and logs, and none of them shows
                // it.
                this.ShowError(Strings.License_Caption_Error, this.GetStringFromResource("FileFormatError"));
                mLog.Error("File Format Error", ex);
            }
            catch (LicenseDeviceIDMismatchException ex)
            {
                this.ShowError(Strings.License_Caption_Error, this.GetStringFromResource("LicenseMismatch"));
                mLog.Error("License Mismatch Error", ex);
            }
            catch (Exception ex)
            {
                this.ShowError(Strings.License_Caption_Error, this.GetStringFromResource("ErrorInLicense"));
                mLog.Error("Error In License", ex);
            }
            finally
            {
                this.Close();
            }
        }

        public MessageBoxDialog ErrorDialog
        {
            get { return mErrorDialog; }
        }

        /// <summary>
        /// Displays nothing: it only configures a docked dialog and stores it for ErrorDialog.
        /// </summary>
        private void ShowError(string caption, string message)
        {
            MessageBoxDialog errorDialog = new MessageBoxDialog();

            errorDialog.Caption = caption;
            errorDialog.Message = message;
            errorDialog.Dock = DockStyle.Fill;
            mErrorDialog = errorDialog;
        }

        private string GetStringFromResource(string pResourceKey)
        {
            return resources.GetString(pResourceKey, System.Globalization.CultureInfo.CurrentUICulture);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SWDeactivationSelector));
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabel_Zalvetor = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.roundedDialog1 = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.label4 = new System.Windows.Forms.Label();
            this.linkLabel_Copy = new System.Windows.Forms.LinkLabel();
            this.label_CompID = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.exodusButton2 = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.exodusButton1 = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.roundedDialog1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = TouchUI.Default.MessageText;
            this.label1.Location = new System.Drawing.Point(12, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(493, 19);
            this.label1.TabIndex = 1;
            this.label1.Text = "To deactivate your current license, copy the Computer ID and go to:";
            // 
            // linkLabel_Zalvetor
            // 
            this.linkLabel_Zalvetor.AutoSize = true;
            this.linkLabel_Zalvetor.Font = TouchUI.Default.MessageText;
            this.linkLabel_Zalvetor.Location = new System.Drawing.Point(511, 46);
            this.linkLabel_Zalvetor.Name = "linkLabel_Zalvetor";
            this.linkLabel_Zalvetor.Size = new System.Drawing.Size(224, 19);
            this.linkLabel_Zalvetor.TabIndex = 2;
            this.linkLabel_Zalvetor.TabStop = true;
            this.linkLabel_Zalvetor.Text = "portal.example/deactivation";
            this.linkLabel_Zalvetor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Zalvetor_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = TouchUI.Default.MessageText;
            this.label2.Location = new System.Drawing.Point(12, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(817, 19);
            this.label2.TabIndex = 3;
            this.label2.Text = "After downloading the deactivation file from MyZalvetor, click Select deactivat" +
                "ion file and choose the relevant file.";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Title = "Choose deactivation file";
            // 
            // roundedDialog1
            // 
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.linkLabel_Zalvetor);
            this.roundedDialog1.Controls.Add(this.label4);
            this.roundedDialog1.Controls.Add(this.linkLabel_Copy);
            this.roundedDialog1.Controls.Add(this.label_CompID);
            this.roundedDialog1.Controls.Add(this.label3);
            this.roundedDialog1.Controls.Add(this.exodusButton2);
            this.roundedDialog1.Controls.Add(this.exodusButton1);
            this.roundedDialog1.Controls.Add(this.label1);
            this.roundedDialog1.Controls.Add(this.label2);
            this.roundedDialog1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.roundedDialog1.Location = new System.Drawing.Point(0, 0);
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.RoundedCornerRadius = 1;
            this.roundedDialog1.Size = new System.Drawing.Size(838, 216);
            this.roundedDialog1.TabIndex = 5;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.LightGray;
            this.roundedDialog1.TitleHeight = 30;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = TouchUI.Default.Titles;
            this.label4.Location = new System.Drawing.Point(3, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(259, 23);
            this.label4.TabIndex = 10;
            this.label4.Text = "Software License Deactivation";
            // 
            // linkLabel_Copy
            // 
            this.linkLabel_Copy.AutoSize = true;
            this.linkLabel_Copy.Font = TouchUI.Default.MessageText;
            this.linkLabel_Copy.Location = new System.Drawing.Point(379, 109);
            this.linkLabel_Copy.Name = "linkLabel_Copy";
            this.linkLabel_Copy.Size = new System.Drawing.Size(45, 19);
            this.linkLabel_Copy.TabIndex = 9;
            this.linkLabel_Copy.TabStop = true;
            this.linkLabel_Copy.Text = "Copy";
            this.linkLabel_Copy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Copy_LinkClicked);
            // 
            // label_CompID
            // 
            this.label_CompID.AutoSize = true;
            this.label_CompID.Font = TouchUI.Default.MessageText;
            this.label_CompID.Location = new System.Drawing.Point(116, 109);
            this.label_CompID.Name = "label_CompID";
            this.label_CompID.Size = new System.Drawing.Size(234, 19);
            this.label_CompID.TabIndex = 8;
            this.label_CompID.Text = "XXX-XXX-XXX-XXX-XXX-XXX-XXX";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = TouchUI.Default.MessageText;
            this.label3.Location = new System.Drawing.Point(12, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 19);
            this.label3.TabIndex = 7;
            this.label3.Text = "Computer ID:";
            // 
            // exodusButton2
            // 
            this.exodusButton2.AutoSize = true;
            this.exodusButton2.Location = new System.Drawing.Point(727, 150);
            this.exodusButton2.Name = "exodusButton2";
            this.exodusButton2.Size = new System.Drawing.Size(98, 53);
            this.exodusButton2.TabIndex = 6;
            this.exodusButton2.Text = "Cancel";
            this.exodusButton2.Click += new System.EventHandler(this.exodusButton2_Click);
            // 
            // exodusButton1
            // 
            this.exodusButton1.Location = new System.Drawing.Point(11, 150);
            this.exodusButton1.Name = "exodusButton1";
            this.exodusButton1.Size = new System.Drawing.Size(253, 53);
            this.exodusButton1.TabIndex = 5;
            this.exodusButton1.Text = "Select deactivation file";
            this.exodusButton1.Click += new System.EventHandler(this.exodusButton1_Click);
            // 
            // SWDeactivationSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(838, 216);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Controls.Add(this.roundedDialog1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SWDeactivationSelector";
            this.roundedDialog1.ResumeLayout(false);
            this.roundedDialog1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
