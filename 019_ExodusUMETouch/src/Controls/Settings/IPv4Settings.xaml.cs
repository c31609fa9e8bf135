/*
 * The IPv4 editor that NetworkTab shows in each network's tab: the tab hands it a NetworkInterface
 * as DataContext, the editor reads that interface's NetworkSettings and binds its fields to them,
 * and NetworkTab.Save calls Save on every editor it finds.
 */
namespace Exodus.UMETouch.Controls.Settings
{
	using System.Net.NetworkInformation;
	using System.Windows;
	using System.Windows.Controls;
	using Exodus.Core.Configuration;

	/// <summary>
	/// Interaction logic for IPv4Settings.xaml
	/// </summary>
	public partial class IPv4Settings : UserControl
	{
		private NetworkSettings _settings;

		public IPv4Settings()
		{
			this.InitializeComponent();
			this.DataContextChanged += this.OnDataContextChanged;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var networkInterface = e.NewValue as NetworkInterface;
			_settings = networkInterface == null ? null : new NetworkSettings(networkInterface);
			this.panelSettings.DataContext = _settings;
		}

		/// <summary>
		/// Applies the edited settings to the network interface
		/// </summary>
		/// <returns>true on success (or with no interface), false otherwise</returns>
		internal bool Save()
		{
			return _settings == null || _settings.Save();
		}
	}
}
