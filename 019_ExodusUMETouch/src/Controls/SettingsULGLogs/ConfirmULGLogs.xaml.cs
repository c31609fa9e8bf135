using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Zalvetor.Exodus.Utilities.Commands;
using Exodus.Controls.ExtensionMethods;

namespace Exodus.UMETouch.Controls.SettingsULGLogs
{
    /// <summary>
    /// Interaction logic for ConfirmULGLogs.xaml
    /// </summary>
    public partial class ConfirmULGLogs : INotifyPropertyChanged
    {        
        public ConfirmULGLogs()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };


        private ICommand _ok;
        public ICommand Ok
        {
            get { return _ok ?? (_ok = new DelegateCommand(ExecuteOk)); }
        }

        private void ExecuteOk()
        {
            DialogResult = true;
        }

        

        private string _okText;
        public string OkText
        {
            get { return _okText; }
            set
            {
                _okText = value;
                PropertyChanged.Raise(this,"OkText");
            }
        }

        

        private ICommand _cancel;
        public ICommand Cancel
        {
            get { return _cancel ?? (_cancel = new DelegateCommand(ExecuteCancel)); }      
        }

        private void ExecuteCancel()
        {
            DialogResult = false;
        }
        

        private string _cancelText;
        public string CancelText
        {
            get { return _cancelText; }
            set
            {
                _cancelText = value;
                PropertyChanged.Raise(this,"CancelText");
            }
        }
        

        private string _questionText;
        public string QuestionText
        {
            get { return _questionText; }
            set
            {
                _questionText = value;
                PropertyChanged.Raise(this,"QuestionText");
            }
        }
        
    }
}
