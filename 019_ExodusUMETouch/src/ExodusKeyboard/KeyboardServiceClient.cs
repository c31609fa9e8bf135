using System.ServiceModel;
using ExodusKeyboard;

namespace Exodus.UMETouch.ExodusKeyboard
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class KeyboardServiceClient : System.ServiceModel.ClientBase<IKeyboardService>, IKeyboardService
    {
        public KeyboardServiceClient()
        {
        }

        public KeyboardServiceClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public KeyboardServiceClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public KeyboardServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public KeyboardServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public void Minimize()
        {
            base.Channel.Minimize();
        }

        public void SetLanguage(string language)
        {
            base.Channel.SetLanguage(language);
        }

        public void Hide()
        {
            base.Channel.Hide();
        }

        public void Hide_NoRestore()
        {
            base.Channel.Hide_NoRestore();
        }

        public void Clear()
        {
            base.Channel.Clear();
        }

        public void SetText(string text)
        {
            base.Channel.SetText(text);
        }

        public void CloseKeyboard()
        {
            base.Channel.CloseKeyboard();
        }

        public void Toggle()
        {
            base.Channel.Toggle();
        }

        public void ExodusMinimized()
        {
            base.Channel.ExodusMinimized();
        }

        public void ExodusRestored()
        {
            base.Channel.ExodusRestored();
        }

        public void Ping()
        {
            base.Channel.Ping();
        }
    }
}
