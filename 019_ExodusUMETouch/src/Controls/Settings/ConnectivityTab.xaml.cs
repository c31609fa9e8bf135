/*
 * The connectivity tab of the settings dialog: the Windows Forms wireless panel
 * (SettingsConnectivityTabCtrl, which opens the wireless manager) above the network adapters'
 * IPv4 editors (NetworkTab). The tab takes no part in the dialog's OK and Cancel; its Apply button
 * saves the adapters' settings.
 */
using System.Windows;
using System.Windows.Controls;

namespace Exodus.UMETouch.Controls.Settings
{
	/// <summary>
	/// Interaction logic for ConnectivityTab.xaml
	/// </summary>
	public partial class ConnectivityTab : UserControl
	{
		public ConnectivityTab()
		{
			InitializeComponent();
		}

		private void buttonApplyNetworks_Click(object sender, RoutedEventArgs e)
		{
			networkTab.Save();
		}
	}
}
