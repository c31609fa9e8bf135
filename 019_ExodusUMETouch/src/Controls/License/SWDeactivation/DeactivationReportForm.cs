/*
 * Windows Forms dialog that shows the path of a saved deactivation file. CopyPath sets the path
 * label. The two links copy that text to the clipboard or open the folder that holds it, and the
 * button closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Exodus.UMETouch.Controls.License.SWDeactivation
{
    public partial class DeactivationReportForm : Form
    {
        public string CopyPath { get => this.label_path.Text; set => this.label_path.Text = value; }


        public DeactivationReportForm()
        {
            InitializeComponent();
        }

        private void linkLabel_CopyPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if(null != label_path.Text)
            {
                Clipboard.SetText(label_path.Text);
            }
        }

        private void linkLabel_Folder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // GetDirectoryName drops the last path segment. For example, C:\a\b.txt gives C:\a,
            // and Process.Start then opens that folder.
            string dirPath = System.IO.Path.GetDirectoryName(label_path.Text);

            System.Diagnostics.Process.Start(dirPath);
        }

        private void exodusButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
