using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core;
using Exodus.Types;
using Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch
{
    public class TransactionsCounterDialog : LightboxDialog
    {
        private System.ComponentModel.IContainer components;
        private RoundedDialog roundedDialog1;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel1;
        private ExodusButton btnExport;
        private ExodusButton btnReset;
        private ExodusButton btnClose;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.RichTextBox richTextConters;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;

        public TransactionsCounterDialog()
        {
            InitializeComponent();
            
            ShowCounters();

            AdaptResolutions();
        }

        #region Data

        void AdaptResolutions()
        {
            LowResSupport.AdaptSizes(roundedDialog1);
            Invalidate();
        }

        void ShowCounters()
        {
            var transactionTypes = Enum.GetValues(typeof (TransferType)).OfType<TransferType>().Distinct();

            var list = new List<string>();
            var sb = new System.Text.StringBuilder();

            foreach (TransferType transType in transactionTypes)
            {
                TransactionsCounter.ITransactionCounterInfo info;
                if (!TransactionsCounter.GetTransactionCounter(transType, out info))
                    continue;

                sb.Clear();
                sb.AppendFormat("{0}: {1}", info.Title, info.Counter);

                list.Add(sb.ToString());
            }

            sb.Clear();
            sb.AppendFormat(Strings.TransferCounter_Total, TransactionsCounter.GetCauntersTotal().ToString());
            list.Add(sb.ToString());

            richTextConters.Lines = list.ToArray();
        }
        #endregion

        #region btnClose Clicked

        void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region btnReset Clicked

        void btnReset_Click(object sender, EventArgs e)
        {
            EnterPassword();
        }

        void EnterPassword()
        {
            var pwdDialog = new UserTextDialog
            {
                Caption = Strings.TransferCounter_ResetCounters,
                Message = Strings.TransferCounter_PleaseEnterPassword,
                Mask = (Int32)InputMask.Password, 
                MinLength = 0,
                MaxLength = 50, 
                MinLengthError = DataSource.GetString(StringId.SetDialog_PasswordNotMinLength), 
                MaxLengthError = DataSource.GetString(StringId.SetDialog_PasswordNotMaxLength), 
            };

            pwdDialog.Closed += PasswordEntered;
            pwdDialog.ShowContained(Parent);
        }

        void PasswordEntered(Control dialog, string input, DialogResult result)
        {
            if (result != DialogResult.OK)
                return;

            if (input == DeviceIdProvider.Instance.AsString)
            {
                TransactionsCounter.ResetAllCounters();
                ShowCounters();
            } 
            else
            {
                EnterPassword();
            }
        }

        #endregion

        #region btnExport Clicked

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (HardwareDescriptor.IsPc)
                ExportToUserSelectedLocation();
            else
                ExportToDOK();

        }

        void ExportToDOK()
        {
            Exception ex = null;
            try
            {
                var policy = new ActionSaveTransferCounters();
                DirectoryInfo defaultDir = policy.Execute(SelectDrive);

                if (defaultDir != null)
                    ShowMessage(Strings.TransferCounter_SuccessCaption, String.Format(Strings.TransferCounter_Success_Message_Format, defaultDir.FullName));
            }
            catch (NoRemovableVolumeFoundException noremo)
            {
                ex = noremo;
                ShowMessage(Strings.TransferCounter_NoUsbDrivesFound_Caption, Strings.TransferCounter_NoUsbDrivesFound_Message);
            }
            catch (Exception anyEx)
            {
                ex = anyEx;
                ShowMessage(Strings.TransferCounter_UnexpectedErrorOccured_Caption, Strings.TransferCounter_UnexpectedErrorOccured_Message);
            }

            if (ex != null)
                _log.ErrorFormat("SaveTransactionCounters2DOK: Exception thrown\r\n{0}", ex);
        }
        

        DriveInfo SelectDrive(IEnumerable<DriveInfo> allDrives)
        {
            var formatter = new UsbDrivesFormatter();
            var buttonsBoard = new ButtonsBoardDialog(allDrives, formatter, Strings.TransferCounter_SelectRemovableDrive_Caption);

            bool abort = false;
            DriveInfo selection = null;

            buttonsBoard.Closed += (d, result) =>
            {
                abort = true;

                if (result == DialogResult.OK)
                {
                    var bb = (ButtonsBoardDialog)d;
                    selection = (DriveInfo)bb.SelectedItems[0];
                }
            };

            buttonsBoard.ShowDialog(App.MainWindow.DialogContainer);

            while (!abort)
                Application.DoEvents();

            return selection;
        }

        private void ExportToUserSelectedLocation()
        {
            DialogResult dlgResult = folderBrowserDialog1.ShowDialog();
            if (dlgResult != DialogResult.OK)
                return;

            Exception ex = null;
            try
            {
                // Check that the selected folder is writable and display error otherwise
                PhoneDataLocationConfiguration.CheckFolder(folderBrowserDialog1.SelectedPath);

                var policy = new ActionSaveTransferCounters();
                bool result = policy.Execute(folderBrowserDialog1.SelectedPath);

                if(result)
                    ShowMessage (Strings.TransferCounter_SuccessCaption, string.Format(Strings.TransferCounter_Success_Message_Format, folderBrowserDialog1.SelectedPath));
            }
            catch (NoRemovableVolumeFoundException noremo)
            {
                ex = noremo;
                ShowMessage(Strings.TransferCounter_NoUsbDrivesFound_Caption, Strings.TransferCounter_NoUsbDrivesFound_Message);
            }
            catch (PhoneDataLocationConfiguration.LocalPathException localPathEx)
            {
                ex = localPathEx;
                string msg;
                switch (localPathEx.Error)
                {
                    case PhoneDataLocationConfiguration.Error.NotFixedAndNotNetwork:
                        msg = Strings.SettingsDialog_LocalBackupFolderWarning_NotFixedAndNotNetwork;
                        break;
                    case PhoneDataLocationConfiguration.Error.NotReady:
                        msg = Strings.SettingsDialog_LocalBackupFolderWarning_NotReady;
                        break;
                    case PhoneDataLocationConfiguration.Error.NotWritable:
                        msg = Strings.SettingsDialog_LocalBackupFolderWarning_NotWritable;
                        break;
                    case PhoneDataLocationConfiguration.Error.DoesNotExist:
                        msg = Strings.SettingsDialog_LocalBackupFolderWarning_DoesNotExist;
                        break;
                    default:
                        msg = Strings.TransferCounter_UnexpectedErrorOccured_Message;
                        break;
                }
                ShowMessage(Strings.TransferCounter_SelectDirectory_Caption, msg);
            }
            catch (Exception anyEx)
            {
                ex = anyEx;
                ShowMessage(Strings.TransferCounter_UnexpectedErrorOccured_Caption, Strings.TransferCounter_UnexpectedErrorOccured_Message);
            }
            finally
            {
                if (ex != null)
                    _log.ErrorFormat("SaveTransfercounters2PC: Exception thrown\r\n{0}", ex);
                else
                    _log.InfoFormat("SaveTransfercounters2PC: Folder to export application logs '{0}'", folderBrowserDialog1.SelectedPath);
            }
        }

        private void ShowMessage(string caption, string message)
        {
            MessageBoxDialog.ShowMessageBox(FindForm(), caption,  message);
        }

        #endregion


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransactionsCounterDialog));
            this.roundedDialog1 = new RoundedDialog();
            this.tableLayoutPanel1 = new DoubleBufferedTableLayoutPanel();
            this.btnExport = new ExodusButton();
            this.btnReset = new ExodusButton();
            this.btnClose = new ExodusButton();
            this.lblCaption = new System.Windows.Forms.Label();
            this.richTextConters = new System.Windows.Forms.RichTextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.roundedDialog1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog1
            // 
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.roundedDialog1, "roundedDialog1");
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.RoundedCornerRadius = 20;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.LightGray;
            this.roundedDialog1.TitleHeight = 40;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnExport, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnReset, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblCaption, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.richTextConters, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblCaption
            // 
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.tableLayoutPanel1.SetColumnSpan(this.lblCaption, 2);
            this.lblCaption.Name = "lblCaption";
            // 
            // richTextConters
            // 
            resources.ApplyResources(this.richTextConters, "richTextConters");
            this.richTextConters.BackColor = System.Drawing.Color.White;
            this.richTextConters.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.richTextConters, 3);
            this.richTextConters.Name = "richTextConters";
            this.richTextConters.ReadOnly = true;
            // 
            // TransactionsCounterDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog1);
            this.Name = "TransactionsCounterDialog";
            resources.ApplyResources(this, "$this");
            this.roundedDialog1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
