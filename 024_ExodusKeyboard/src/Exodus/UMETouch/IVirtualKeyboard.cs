/*
 * Declares the commands the main application can send to the touch keyboard.
 */
namespace Exodus.UMETouch
{
	public interface IVirtualKeyboard
	{
		void Clear();
		void Hide();
		void Minimize();
		void Toggle();
		void ExodusMinimized();
		void ExodusRestored();
		void SetLayout(string layoutName);
		void Close();
	}
}
