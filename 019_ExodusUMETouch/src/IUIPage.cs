/*
 * A page as MainWindow drives it: created for a state, connected to and disconnected from it,
 * shown through its control, told of the navigation buttons, and asked for the keyboard.
 */
using System;
using System.Windows.Forms;
using Exodus.Controls.MetaData;
using Zalvetor.Exodus.Utilities.Events;

namespace Exodus.UMETouch
{
    public interface IUIPage : IDisposable
    {
        event OpenKeyboardDelegate OpenKeyboard;

        Control UIControl { get; }

        void ConnectToState();

        void DisconnectFromState();

        void DoAdaptResolutions();

        void PostPageActivation();

        void HandleNavigationButton(ButtonMetadata navigationButtonMetadata);
    }
}
