/*
 * Shows one tab per network interface, each holding an IPv4Settings editor, and saves all the
 * editors together. The constructor fills the Networks dependency property, and the tab control's
 * ItemsSource binds to it. Save walks the tab control's visual tree for IPv4Settings instances and
 * stops at the first one that fails.
 */
namespace Exodus.UMETouch.Controls.Settings
{
	using System;
	using System.Collections.Generic;
	using System.Net.NetworkInformation;
	using System.Windows;
	using System.Windows.Controls;
	using Exodus.Core.Configuration;
	using System.Windows.Media;

	/// <summary>
	/// View for setting the Network settings
	/// </summary>
	public partial class NetworkTab : UserControl
	{
		/// <summary>
		/// Dependency property for all available network interfaces
		/// </summary>
		public static readonly DependencyProperty NetworksProperty =
			DependencyProperty.Register(
				"Networks", 
				typeof(IEnumerable<NetworkInterface>),
				typeof(NetworkTab), 
				new UIPropertyMetadata(null));

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkTab"/> class.
		/// </summary>
		public NetworkTab()
		{
			// Set before InitializeComponent, so the markup binding already has the list when it
			// is applied.
			this.Networks = NetworkSettings.GetAllNetworks();

			this.InitializeComponent();
		}

		/// <summary>
		/// Stores all available network interfaces
		/// </summary>
		public IEnumerable<NetworkInterface> Networks 
		{
			get
			{ 
				return (IEnumerable<NetworkInterface>)this.GetValue(NetworksProperty);
			}
			set
			{
				this.SetValue(NetworksProperty, value);
			}
		}

		/// <summary>
		/// Saves the settings of all network interfaces shown in the tabs
		/// </summary>
		/// <returns>saving result: true on success, false - otherwise
		/// </returns>
		internal bool Save()
		{
			// Finds only editors currently present in the visual tree below the tab control.
			IEnumerable<IPv4Settings> foundSettings = this.GetVisualChildren<IPv4Settings>(this.tabControlNetworks);

			foreach (IPv4Settings networkTab in foundSettings)
			{
				// Returns false at the first failure. Later editors are skipped, and earlier ones
				// stay saved.
				if (!networkTab.Save())
				{
					return false;
				}
			}

			// Also returns true when no editor was found.
			return true;
		}

		/// <summary>
		/// Utility method for finding all child items of a given type
		/// </summary>
		/// <typeparam name="T"> Type of the object to find </typeparam>
		/// <param name="parent">Dependency property Object of the given type </param> 
		/// <returns> All child items</returns>
		private IEnumerable<T> GetVisualChildren<T>(DependencyObject parent) where T : DependencyObject
		{
			// Null yields null rather than an empty list, which is why the recursive call's result
			// is checked below.
			if (parent == null)
			{
				return null;
			}

			List<T> children = new List<T>();

			int numberOfChildren = VisualTreeHelper.GetChildrenCount(parent);
			for (int childIndex = 0; childIndex < numberOfChildren; ++childIndex)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, childIndex);

				// A match is added without searching inside it, so a T nested in another T is not
				// returned. Example: tab control, then ContentPresenter, then IPv4Settings: the
				// presenter does not match and is searched, and the editor is added.
				if (child is T)
				{
					children.Add(child as T);
				}
				else
				{
					// Search for children of the expected control in the current child:
					IEnumerable<T> grandchildren = this.GetVisualChildren<T>(child);

					if (grandchildren != null)
					{
						children.AddRange(grandchildren);
					}
				}
			}

			// Results come in depth-first order, following the visual child order.
			return children;
		}
	}
}
