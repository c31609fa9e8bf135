using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Zalvetor.Exodus.Utilities.Commands;
using Exodus.Controls;
using log4net;
using System.Reflection;
using Exodus.Controls.ExtensionMethods;

namespace Exodus.UMETouch.Controls
{
    /// <summary>
    /// Control that hosts the settings tab items.
    /// </summary>
    public partial class SettingsTab : INotifyPropertyChanged
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly List<SettingsTabItem> _tabItems = new List<SettingsTabItem>();

        public SettingsTab()
        {
            InitializeComponent();
            // Once loaded, make sure a visible tab is selected.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Loaded -= OnLoaded;
            // If the selected tab is not visible (e.g. disabled because we don't have permissions)
            // We'll select the first visible tab.
            var selectedTabItem = SettingsTabCtl.ItemContainerGenerator.ContainerFromItem(SettingsTabCtl.SelectedItem) as TabItem;
            if (selectedTabItem != null)
            {
                if (!selectedTabItem.IsVisible)
                {
                    var firstVisibleTabItem = SettingsTabCtl
                        .Items
                        .Cast<TabItem>()
                        .FirstOrDefault(ti => ti.Visibility == Visibility.Visible);
                    if (firstVisibleTabItem != null)
                        SettingsTabCtl.SelectedItem = firstVisibleTabItem;
                }
                else
                {
                    OnSelectedTabIndexChanged(SelectedTabIndex);
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private string _saveText;
        /// <summary>
        /// Gets or sets the save text
        /// </summary>
        public string SaveText
        {
            get { return _saveText; }
            set
            {
                _saveText = value;
                PropertyChanged.Raise(this, "SaveText");
            }
        }

        public event EventHandler Save = delegate {};

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand(OnSave, CanSave)); }
        }

        private void OnSave()
        {
            try
            {
                Save(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error("OnSave: Failed to save settings.", ex);
                MessageBox.Show(ex.Message);
            }
        }

        private bool CanSave()
        {
            return true;
        }


        private string _cancelText;
        /// <summary>
        /// Gets or sets the cancel text
        /// </summary>
        public string CancelText
        {
            get { return _cancelText; }
            set
            {
                _cancelText = value;
                PropertyChanged.Raise(this, "CancelText");
            }
        }

        public event EventHandler Cancel = delegate {};

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel, CanCancel)); }
        }

        private void OnCancel()
        {
            try
            {
                Cancel(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error("OnCancel: Failed to cancel changes on settings.", ex);
            }
        }

        private bool CanCancel()
        {
            return true;
        }
        

        private int _selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                OnSelectedTabIndexChanged(value);
            }
        }

        private void OnSelectedTabIndexChanged(int tabIndex)
        {
        }

        public ICollectionView TabItems
        {
            get
            {
                var cvs = new CollectionViewSource() {Source = _tabItems};
                cvs.View.Filter = o => ( (SettingsTabItem)o).IsAllowed;
                return cvs.View;
            }
        }

        public void AddTabItem(SettingsTabItem tabItem)
        {
            _tabItems.Add(tabItem);
            PropertyChanged.Raise(this, "TabItems");
        }

        public void AddTabItems(IEnumerable<SettingsTabItem> tabItems)
        {
            _tabItems.AddRange(tabItems);
            PropertyChanged.Raise(this, "TabItems");
        }
    }


}
