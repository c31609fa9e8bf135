/*
 * Lets the user pick one item or none. Every binding resolves against the window's own properties.
 * The item-selected command stores its parameter in Selected and closes the window. The button
 * clears Selected and closes, so a null Selected afterwards means nothing was picked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Exodus.Types;

namespace Exodus.UMETouch
{
    public partial class PhonesMatchesDialog : Window
    {
        #region members
        #endregion

        #region properties
        public string Header { get; set; }
        public string Message1 { get; set;  }
        public string Message2 { get; set; }
        public IEnumerable<IPhoneModelsContainer> Matches { get; set; }
        public string ButtonCaption { get; set;  }
        public object Selected { get; private set;  }
        #endregion

        #region life & death
        public PhonesMatchesDialog()
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
            DataContext = this;
            // Setting the owner gives the markup's CenterOwner startup location a window to centre
            // on.
            Owner = App.MainWindow;
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Selected = null;
            Close();
        }

        private void ItemSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ItemSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Whatever the invoking element passed as the command parameter becomes the result,
            // including null if it passed none.
            Selected = e.Parameter;
            Close();
        }
    }
}
