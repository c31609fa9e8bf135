/*
 * The software-update tab of the settings dialog: it hosts the Windows Forms SwUpdateControl and
 * binds it to a new SoftwareUpdateSettings model, which reads the web update watcher that App
 * injects at startup.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Controls.Settings
{
	/// <summary>
	/// Interaction logic for UpdateTab.xaml
	/// </summary>
	public partial class UpdateTab : UserControl
	{
		public UpdateTab()
		{
			InitializeComponent();

			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				swUpdateControl.Init(new SoftwareUpdateSettings());
			}
		}
	}
}
