/*
 * Declares the keyboard's WCF service contract, in which every operation is one-way so callers get
 * no reply, and the Command enum of command names. The Command members are spelled exactly like
 * the lower-case text lines VirtualKeyboardProxy sends, such as clear, toggle and exodusminimized.
 */
using System.ServiceModel;

namespace ExodusKeyboard
{
    [ServiceContract]
    public interface IKeyboardService
    {
        [ OperationContract( IsOneWay = true ) ]
        void Minimize();
        
        [ OperationContract( IsOneWay = true ) ]
        void SetLanguage( string language );
        
        [ OperationContract( IsOneWay = true ) ]
        void Hide();
        
        [ OperationContract( IsOneWay = true ) ]
        void Hide_NoRestore();
        
        [ OperationContract( IsOneWay = true ) ]
        void Clear();
        
        [ OperationContract( IsOneWay = true ) ]
        void SetText( string text );
        
        [ OperationContract( IsOneWay = true ) ]
        void CloseKeyboard();

        [ OperationContract( IsOneWay = true ) ]
        void Toggle();

        [ OperationContract( IsOneWay = true ) ]
        void ExodusMinimized();

        [ OperationContract( IsOneWay = true ) ]
        void ExodusRestored();

        [ OperationContract( IsOneWay = true ) ]
        void Ping();
    }

    public enum Command
    {
        /// <summary>
        /// First member, so it is the enum's default value.
        /// </summary>
        unknown,
        minimize,
        english,
        french,
        german,
        spanish,
        russian,
        numeric,
        hide,
        clear,
        settext,
        close,
        toggle,
        exodusminimized,
        exodusrestored
    }
}
