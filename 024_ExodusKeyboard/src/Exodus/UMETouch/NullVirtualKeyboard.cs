/*
 * Implements IVirtualKeyboard with methods that do nothing, so callers can use the interface with
 * no keyboard process behind it.
 */
namespace Exodus.UMETouch
{
	public class NullVirtualKeyboard : IVirtualKeyboard
	{
		public void Clear() { }
		public void Hide() { }
		public void Minimize() { }
		public void Toggle() { }
		public void ExodusMinimized() { }
		public void ExodusRestored() { }
		public void SetLayout( string layoutName ) { }
		public void Close() { }
	}
}
