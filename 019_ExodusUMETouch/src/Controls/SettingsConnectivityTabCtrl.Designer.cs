using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Controls
{
    partial class SettingsConnectivityTabCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnOpenWirelessManager = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnOpenBluetoothManager = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelWirelessLanStatusNotification = new System.Windows.Forms.Label();
            this.panelWirelessLan = new System.Windows.Forms.FlowLayoutPanel();
            this.panelBluetooth = new System.Windows.Forms.FlowLayoutPanel();
            this.panelWirelessLan.SuspendLayout();
            this.panelBluetooth.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOpenWirelessManager
            // 
            this.btnOpenWirelessManager.AutoSize = true;
            this.btnOpenWirelessManager.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnOpenWirelessManager.Enabled = false;
            this.btnOpenWirelessManager.Location = new System.Drawing.Point(28, 10);
            this.btnOpenWirelessManager.Name = "btnOpenWirelessManager";
            this.btnOpenWirelessManager.Size = new System.Drawing.Size(159, 53);
            this.btnOpenWirelessManager.TabIndex = 0;
            this.btnOpenWirelessManager.Text = "Wireless LAN";
            this.btnOpenWirelessManager.UseCompatibleTextRendering = true;
            this.btnOpenWirelessManager.Click += new System.EventHandler(this.btnOpenWirelessManager_Click);
            // 
            // btnOpenBluetoothManager
            // 
            this.btnOpenBluetoothManager.AutoSize = true;
            this.btnOpenBluetoothManager.Enabled = false;
            this.btnOpenBluetoothManager.Location = new System.Drawing.Point(28, 10);
            this.btnOpenBluetoothManager.Name = "btnOpenBluetoothManager";
            this.btnOpenBluetoothManager.Size = new System.Drawing.Size(217, 53);
            this.btnOpenBluetoothManager.TabIndex = 1;
            this.btnOpenBluetoothManager.Text = "Bluetooth Manager";
            this.btnOpenBluetoothManager.Visible = false;
            // 
            // labelWirelessLanStatusNotification
            // 
            this.labelWirelessLanStatusNotification.AutoSize = true;
            this.labelWirelessLanStatusNotification.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelWirelessLanStatusNotification.Font = TouchUI.Default.MessageText;
            this.labelWirelessLanStatusNotification.Location = new System.Drawing.Point(215, 10);
            this.labelWirelessLanStatusNotification.Margin = new System.Windows.Forms.Padding(25, 0, 3, 0);
            this.labelWirelessLanStatusNotification.Name = "labelWirelessLanStatusNotification";
            this.labelWirelessLanStatusNotification.Size = new System.Drawing.Size(227, 53);
            this.labelWirelessLanStatusNotification.TabIndex = 2;
            this.labelWirelessLanStatusNotification.Text = "Wireless status (set from code)";
            this.labelWirelessLanStatusNotification.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelWirelessLan
            // 
            this.panelWirelessLan.Controls.Add(this.btnOpenWirelessManager);
            this.panelWirelessLan.Controls.Add(this.labelWirelessLanStatusNotification);
            this.panelWirelessLan.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWirelessLan.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.panelWirelessLan.Location = new System.Drawing.Point(0, 0);
            this.panelWirelessLan.Margin = new System.Windows.Forms.Padding(0);
            this.panelWirelessLan.Name = "panelWirelessLan";
            this.panelWirelessLan.Padding = new System.Windows.Forms.Padding(25, 10, 0, 0);
            this.panelWirelessLan.Size = new System.Drawing.Size(770, 100);
            this.panelWirelessLan.TabIndex = 4;
            // 
            // panelBluetooth
            // 
            this.panelBluetooth.Controls.Add(this.btnOpenBluetoothManager);
            this.panelBluetooth.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBluetooth.Location = new System.Drawing.Point(0, 100);
            this.panelBluetooth.Name = "panelBluetooth";
            this.panelBluetooth.Padding = new System.Windows.Forms.Padding(25, 10, 0, 0);
            this.panelBluetooth.Size = new System.Drawing.Size(770, 100);
            this.panelBluetooth.TabIndex = 5;
            // 
            // SettingsConnectivityTabCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelBluetooth);
            this.Controls.Add(this.panelWirelessLan);
            this.Name = "SettingsConnectivityTabCtrl";
            this.Size = new System.Drawing.Size(770, 430);
            this.panelWirelessLan.ResumeLayout(false);
            this.panelWirelessLan.PerformLayout();
            this.panelBluetooth.ResumeLayout(false);
            this.panelBluetooth.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private Zalvetor.Exodus.UI.Controls.ExodusButton btnOpenWirelessManager;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnOpenBluetoothManager;
        private System.Windows.Forms.Label labelWirelessLanStatusNotification;
        private System.Windows.Forms.FlowLayoutPanel panelWirelessLan;
        private System.Windows.Forms.FlowLayoutPanel panelBluetooth;
    }
}
