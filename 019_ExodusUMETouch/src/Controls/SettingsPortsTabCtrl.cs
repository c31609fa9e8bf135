/*
 * Shows which USB ports are assigned to the source and target phones, and lets the user reassign
 * them. The four port labels are filled from UsbPortsConfiguration when the tab is built, and
 * again each time the reassignment dialog closes. When PortConfigHelpers.IsIgnoreTargetPorts is
 * set, the target labels are hidden and the button opens the dialog variant that has no target
 * ports. PrettyFormatUsbPortId turns a parsed or string port id into display text.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.Core.Configuration.Ports;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.UMETouch.Controls
{
	/// <summary>
	/// This control is a tab in the settings dialog, it shows which USB ports are selected
	///  for source and target devices, and which lets the user change this assignment.
	/// </summary>
	public class SettingsPortsTabCtrl : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label4;
		private Label labelTargetUsb2Port;
		private Label labelTargetUsb2Caption;
		private Label labelTargetUsb1Port;
		private Label labelTargetUsb1Caption;
		private ExodusButton buttonChangeUsbPorts;
		private Label labelSourceUsb2Caption;
		private RoundedPanel roundedPanel4;
		private Label labelSourceUsb2Port;
		private Label labelSourceUsb1Port;
		private Label labelSourceUsb1Caption;
		private Label labelInstruction;
		
		/// <summary>
		/// Create a new USB ports settings tab.
		/// </summary>
		public SettingsPortsTabCtrl()
		{
            // This must run first, because the port and caption labels written below are created
            // here.
            InitializeComponent();
			
			//Don't Update ports if we are design mode, could crash UI Designer
			if ( Process.GetCurrentProcess().ProcessName.IndexOf( "devenv" ) == -1 )
				UpdateUsbPortInformation();
			
			// This runs outside the design-mode check, so the target labels are hidden whenever
			// IsIgnoreTargetPorts is true, even in the designer.
			HideTargetPortsOnUfed();
		}
				
		
		private void buttonChangeUsbPorts_Click(object sender, EventArgs e)
		{   
			//Do not show target ports when running over UFED
			var configDlg = (PortConfigHelpers.IsIgnoreTargetPorts)
			    ? new ConfigureUsbPortsDialogUFED ()
			        : new ConfigureUsbPortsDialog();

			// The handler is attached before the dialog is shown, so the labels are reread from
			// configuration after any close.
			configDlg.Closed += configDlg_Closed;
			
			configDlg.ShowDialog( App.MainWindow.DialogContainer );
		}
		
		/// <summary>
		/// The dialog result is ignored, so the labels are refreshed even after a cancel; that is
		/// harmless because they only mirror stored configuration.
		/// </summary>
		private void configDlg_Closed( LightboxDialog dialog, DialogResult result )
		{
			UpdateUsbPortInformation();
		}
		

		private void UpdateUsbPortInformation()
		{
			labelSourceUsb1Port.Text = PrettyFormatUsbPortId( UsbPortsConfiguration.SourceUsb1 );
			labelSourceUsb2Port.Text = PrettyFormatUsbPortId( UsbPortsConfiguration.SourceUsb2 );

			labelTargetUsb1Port.Text = PrettyFormatUsbPortId( UsbPortsConfiguration.TargetUsb1 );
			labelTargetUsb2Port.Text = PrettyFormatUsbPortId( UsbPortsConfiguration.TargetUsb2 );
		}


		/// <summary>
		/// The hub name is the controller location when it is not null; otherwise it is the vendor
		/// and device ids as four uppercase hex digits each (vendor 0x1A2B, device 0x0C3D gives
		/// "1A2B:0C3D"). The port path joins its numbers with colons ([2,1] gives "2:1"). The path
		/// fills {0} and the hub fills {1} of the resource format.
		/// </summary>
		public static string PrettyFormatUsbPortId( UsbPortId portId )
		{
			// Use hardware controller location string if available, otherwise use just the PCI device ID.
			var hubName = portId.hc.location ?? String.Format( "{0:X4}:{1:X4}", portId.hc.pciVendorId, portId.hc.pciDeviceId );
			// Port path looks like 2:1
			var portPath = String.Join( ":", portId.portPath.ConvertAll( x => x.ToString() ).ToArray() );
			return String.Format( Strings.SettingsDialog_UsbPortFormat, portPath, hubName );
		}

		/// <summary>
		/// Only FormatException from parsing is caught; it yields the invalid-port resource text
		/// instead of throwing.
		/// </summary>
		public static string PrettyFormatUsbPortId( string portIdStr )
		{
			try
			{
				return PrettyFormatUsbPortId( UsbPortId.Parse( portIdStr ) );
			}
			catch ( System.FormatException )
			{
				return Strings.SettingsDialog_UsbPortFormatInvalid;
			}
		}
		
		/// <summary>
		/// Labels are only ever hidden, never shown again, because the flag is checked once, at
		/// construction.
		/// </summary>
		private void HideTargetPortsOnUfed ()
		{
			if (PortConfigHelpers.IsIgnoreTargetPorts)
			{
				labelTargetUsb2Port.Visible = false;
				labelTargetUsb2Caption.Visible = false;
				labelTargetUsb1Port.Visible = false;
				labelTargetUsb1Caption.Visible = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsPortsTabCtrl));
			this.label4 = new System.Windows.Forms.Label();
			this.labelTargetUsb2Port = new System.Windows.Forms.Label();
			this.labelTargetUsb2Caption = new System.Windows.Forms.Label();
			this.labelTargetUsb1Port = new System.Windows.Forms.Label();
			this.labelTargetUsb1Caption = new System.Windows.Forms.Label();
			this.buttonChangeUsbPorts = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.labelSourceUsb2Caption = new System.Windows.Forms.Label();
			this.roundedPanel4 = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
			this.labelSourceUsb2Port = new System.Windows.Forms.Label();
			this.labelSourceUsb1Port = new System.Windows.Forms.Label();
			this.labelSourceUsb1Caption = new System.Windows.Forms.Label();
			this.labelInstruction = new System.Windows.Forms.Label();
			this.roundedPanel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Font = TouchUI.Default.Titles;
			this.label4.Name = "label4";
			// 
			// labelTargetUsb2Port
			// 
			resources.ApplyResources(this.labelTargetUsb2Port, "labelTargetUsb2Port");
			this.labelTargetUsb2Port.Font = TouchUI.Default.MessageText;
			this.labelTargetUsb2Port.Name = "labelTargetUsb2Port";
			// 
			// labelTargetUsb2Caption
			// 
			resources.ApplyResources(this.labelTargetUsb2Caption, "labelTargetUsb2Caption");
			this.labelTargetUsb2Caption.Font = TouchUI.Default.MessageText;
			this.labelTargetUsb2Caption.Name = "labelTargetUsb2Caption";
			// 
			// labelTargetUsb1Port
			// 
			resources.ApplyResources(this.labelTargetUsb1Port, "labelTargetUsb1Port");
			this.labelTargetUsb1Port.Font = TouchUI.Default.MessageText;
			this.labelTargetUsb1Port.Name = "labelTargetUsb1Port";
			// 
			// labelTargetUsb1Caption
			// 
			resources.ApplyResources(this.labelTargetUsb1Caption, "labelTargetUsb1Caption");
			this.labelTargetUsb1Caption.Font = TouchUI.Default.MessageText;
			this.labelTargetUsb1Caption.Name = "labelTargetUsb1Caption";
			// 
			// buttonChangeUsbPorts
			// 
			resources.ApplyResources(this.buttonChangeUsbPorts, "buttonChangeUsbPorts");
			this.buttonChangeUsbPorts.Name = "buttonChangeUsbPorts";
			this.buttonChangeUsbPorts.Click += new System.EventHandler(this.buttonChangeUsbPorts_Click);
			// 
			// labelSourceUsb2Caption
			// 
			resources.ApplyResources(this.labelSourceUsb2Caption, "labelSourceUsb2Caption");
			this.labelSourceUsb2Caption.Font = TouchUI.Default.MessageText;
			this.labelSourceUsb2Caption.Name = "labelSourceUsb2Caption";
			// 
			// roundedPanel4
			// 
			resources.ApplyResources(this.roundedPanel4, "roundedPanel4");
			this.roundedPanel4.Controls.Add(this.labelTargetUsb2Port);
			this.roundedPanel4.Controls.Add(this.labelTargetUsb2Caption);
			this.roundedPanel4.Controls.Add(this.labelTargetUsb1Port);
			this.roundedPanel4.Controls.Add(this.labelTargetUsb1Caption);
			this.roundedPanel4.Controls.Add(this.labelSourceUsb2Port);
			this.roundedPanel4.Controls.Add(this.labelSourceUsb2Caption);
			this.roundedPanel4.Controls.Add(this.labelSourceUsb1Port);
			this.roundedPanel4.Controls.Add(this.labelSourceUsb1Caption);
			this.roundedPanel4.Name = "roundedPanel4";
			this.roundedPanel4.RoundedCornerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.roundedPanel4.RoundedCornerRadius = 20;
			// 
			// labelSourceUsb2Port
			// 
			resources.ApplyResources(this.labelSourceUsb2Port, "labelSourceUsb2Port");
			this.labelSourceUsb2Port.Font = TouchUI.Default.MessageText;
			this.labelSourceUsb2Port.Name = "labelSourceUsb2Port";
			// 
			// labelSourceUsb1Port
			// 
			resources.ApplyResources(this.labelSourceUsb1Port, "labelSourceUsb1Port");
			this.labelSourceUsb1Port.Font = TouchUI.Default.MessageText;
			this.labelSourceUsb1Port.Name = "labelSourceUsb1Port";
			// 
			// labelSourceUsb1Caption
			// 
			resources.ApplyResources(this.labelSourceUsb1Caption, "labelSourceUsb1Caption");
			this.labelSourceUsb1Caption.Font = TouchUI.Default.MessageText;
			this.labelSourceUsb1Caption.Name = "labelSourceUsb1Caption";
			// 
			// labelInstruction
			// 
			resources.ApplyResources(this.labelInstruction, "labelInstruction");
			this.labelInstruction.Font = TouchUI.Default.MessageText;
			this.labelInstruction.Name = "labelInstruction";
			// 
			// SettingsPortsTabCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label4);
			this.Controls.Add(this.buttonChangeUsbPorts);
			this.Controls.Add(this.roundedPanel4);
			this.Controls.Add(this.labelInstruction);
			this.Name = "SettingsPortsTabCtrl";
			this.roundedPanel4.ResumeLayout(false);
			this.roundedPanel4.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
