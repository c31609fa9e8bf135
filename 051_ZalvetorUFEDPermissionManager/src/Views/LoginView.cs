/*
 * The login form shown in the main window's popup: user name, password and a login button. A
 * successful login publishes LoginEvent on the application's event aggregator; a refused one
 * shows a message and clears the password.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.Unity;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.UFEDPermissionManager.Events;
using Zalvetor.UFEDPermissionManager.Managers;

namespace Zalvetor.UFEDPermissionManager.Views
{
    public class LoginView : UserControl
    {
        private readonly TextBox _userName = new TextBox { Margin = new Thickness(0, 0, 0, 8) };
        private readonly PasswordBox _password = new PasswordBox { Margin = new Thickness(0, 0, 0, 8) };
        private readonly TextBlock _error = new TextBlock { Foreground = Brushes.Red, Visibility = Visibility.Collapsed };

        public LoginView()
        {
            var login = new Button { Content = "Log in", IsDefault = true, Padding = new Thickness(16, 4, 16, 4), HorizontalAlignment = HorizontalAlignment.Right };
            login.Click += (sender, args) => TryLogin();

            var panel = new StackPanel { Margin = new Thickness(16), MinWidth = 300 };
            panel.Children.Add(new TextBlock { Text = "User name" });
            panel.Children.Add(_userName);
            panel.Children.Add(new TextBlock { Text = "Password" });
            panel.Children.Add(_password);
            panel.Children.Add(_error);
            panel.Children.Add(login);
            Content = panel;

            Loaded += (sender, args) => _userName.Focus();
        }

        private void TryLogin()
        {
            if (!UsersManager.Login(_userName.Text, _password.Password))
            {
                _error.Text = "Wrong user name or password.";
                _error.Visibility = Visibility.Visible;
                _password.Clear();
                return;
            }

            _error.Visibility = Visibility.Collapsed;
            _password.Clear();
            Zalvetor.Exodus.Utilities.Unity.Instance.Resolve<IEventAggregator>().GetEvent<LoginEvent>().Publish(UsersManager.Current);
        }
    }
}
