using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities.Commands;
using Zalvetor.UFEDPermissionManager;
using Zalvetor.UFEDPermissionManager.DAL;
using Zalvetor.UFEDPermissionManager.DataObjects;
using Exodus.Controls.ExtensionMethods;
using Exodus.UMETouch.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Exodus.UMETouch.Settings2.View
{
    /// <summary>
    /// Interaction logic for UsersPermissions.xaml
    /// </summary>
    public partial class UsersPermissions : UserControl, INotifyPropertyChanged
    {
        public bool EnabledUsersPermissions
        {
            get
            {
                return Settings.Default.EnabledUsersPermissions;
            }

            set
            {
                if (value)
                {
                    if (Settings.Default.EnabledUsersPermissions == false &&
                        !(Users != null && Users.Count() > 0))
                    {
                        this.Import(() =>
                        {
                            this.SetEnabledUsersPermissions(value);
                        });
                    }
                    else
                    { 
                        this.SetEnabledUsersPermissions(value);
                    }
                }
                else
                {
                    this.SetEnabledUsersPermissions(value);
                }
            }
        }

        private void SetEnabledUsersPermissions(bool value)
        {
            Settings.Default.EnabledUsersPermissions = value;
            PropertyChanged.Raise(this, "EnabledUsersPermissions");
            ImportCommand.RaiseCanExecuteChanged();
            ResetUserPasswordCommand.RaiseCanExecuteChanged();
        }

        public IEnumerable<User> Users { get; private set; }

        public DelegateCommand ImportCommand { get; private set; }
        public DelegateCommand<User> ResetUserPasswordCommand { get; private set; }

        public UsersPermissions()
        {
            this.ImportCommand = new DelegateCommand(() => this.Import(), () => this.EnabledUsersPermissions);
            this.ResetUserPasswordCommand = new DelegateCommand<User>(this.ResetUserPassword, (u) => u != null && this.EnabledUsersPermissions);
            this.Users = DataProvider.GetUsers();

            this.InitializeComponent();
            this.DataContext = this;
        }

        private void Import(Action onImportApproved = null)
        {
            ImportExportHelper.Import(null, onImportApproved);
            PropertyChanged.Raise(this, "Users");
        }

        private void ResetUserPassword(User user)
        {

        }


        public event PropertyChangedEventHandler PropertyChanged;
    }
}
