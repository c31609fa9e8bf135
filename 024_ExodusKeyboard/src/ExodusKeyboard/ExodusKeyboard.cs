/*
 * Provides Windows Forms helpers for a keyboard window: a Win32 key-state check, dragging a
 * borderless window from any control, and a painted button that runs inside another control's
 * events instead of being a control itself. A TCP listener on the loopback address runs on its own
 * thread, reads text lines from one client at a time, turns each into a Command value with
 * optional text, and raises CommandReceived. A logger appends lines to a file from Open until
 * Dispose. KeyboardService passes each call straight to MainForm.Instance.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;


namespace ExodusKeyboard
{
	internal static class AsyncKeyboard
	{
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern short GetAsyncKeyState(Keys vKey);

		public static bool IsKeyPushedDown(Keys vKey)
		{
			// GetAsyncKeyState sets the high bit of its result while the key is held, so masking
			// with 0x8000 ignores the low bit that only records a press since the last call.
			return (0 != (GetAsyncKeyState(vKey) & 0x8000));
		}
	}
	public static class BackgroundMover
	{
		public const int WM_NCLBUTTONDOWN = 0xA1;
		public const int HT_CAPTION = 0x2;
		[System.Runtime.InteropServices.DllImportAttribute("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
		[System.Runtime.InteropServices.DllImportAttribute("user32.dll")]
		public static extern bool ReleaseCapture();

		/// <summary>
		/// Releasing mouse capture and sending a non-client left-button-down on the caption hands
		/// the drag to Windows' own move loop, so a borderless form moves from any control passed
		/// in; only the left button starts a drag.
		/// </summary>
		public static void MouseDown(Control control, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ReleaseCapture();
				SendMessage(control.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
			}
		}
	}

	#region NoneCtrlButton
	/// <summary>
	/// Hit-tests and draws a button inside a parent control by hooking its MouseDown, MouseUp and
	/// Paint events; Rectangle is in the parent's client coordinates, and every handler returns at
	/// once while Show is false.
	/// </summary>
	internal class NoneCtrlButton : IDisposable
	{
		public Rectangle Rectangle { get; set; }
		public NoneCtrlButtonState State { get; set; }
		public event EventHandler Click;
		public event EventHandler NeedToDraw;
		public bool Show { get; set; }

		private readonly Control _parentControl;
		private bool mMouseDownInButton;
		private bool _disposed;

		public NoneCtrlButton(Control parentControl)
		{
			_parentControl = parentControl;
			_parentControl.MouseDown += _parentControl_MouseDown;
			_parentControl.MouseUp += _parentControl_MouseUp;
			_parentControl.Paint += _parentControl_Paint;
		}

		private void _parentControl_Paint(object sender, PaintEventArgs e)
		{
			OnDraw(e.Graphics);
		}

		private void _parentControl_MouseUp(object sender, MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		private void _parentControl_MouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		/// <summary>
		/// Unhooks the parent's events on the first call only; later calls do nothing.
		/// </summary>
		public void Dispose()
		{
			if (!_disposed)
			{
				_disposed = true;
				_parentControl.MouseDown -= _parentControl_MouseDown;
				_parentControl.MouseUp -= _parentControl_MouseUp;
				_parentControl.Paint -= _parentControl_Paint;
			}
		}

		public virtual void OnMouseDown(MouseEventArgs e)
		{
			if (!Show) return;

			// Remembers whether the press began inside Rectangle, because a release only counts as
			// a click when both press and release land inside it.
			mMouseDownInButton = Rectangle.Contains(e.Location);
			if (mMouseDownInButton)
			{
				State = NoneCtrlButtonState.Down;
				// NeedToDraw only asks listeners to repaint; the button never invalidates the
				// parent itself.
				if (NeedToDraw != null)
					NeedToDraw(this, EventArgs.Empty);
			}
		}
		public virtual void OnMouseUp(MouseEventArgs e)
		{
			if (!Show) return;

			// State returns to Up on every release, even one that began outside the button.
			State = NoneCtrlButtonState.Up;

			if (mMouseDownInButton)
			{
				if (NeedToDraw != null)
					NeedToDraw(this, EventArgs.Empty);

				// Pressing inside, dragging out and releasing repaints to Up but raises no Click.
				if (Click != null && Rectangle.Contains(e.Location))
					Click(this, EventArgs.Empty);
			}

			mMouseDownInButton = false;
		}
		public virtual void OnDraw(Graphics gfx)
		{
			if (!Show) return;

			if (State == NoneCtrlButtonState.Up) //Normal
			{
				OnDrawUp(gfx);
			}
			else if (State == NoneCtrlButtonState.Down)
			{
				OnDrawDown(gfx);
			}
			else
			{
				// Only Up and Down can be drawn; any other State makes Paint throw.
				throw new InvalidOperationException("Invalid button state:" + State);
			}
		}
		protected virtual void OnDrawDown(Graphics gfx)
		{
		}
		protected virtual void OnDrawUp(Graphics gfx)
		{
		}
	}
	#endregion

	#region CloseButton
	internal class CloseButton : NoneCtrlButton
	{
		public CloseButton(Control parent)
			: base(parent)
		{
		}

		protected override void OnDrawUp(Graphics gfx)
		{
			using (var image = global::ExodusKeyboard.Properties.Resources.keyboard_closing_x)
				gfx.DrawImage(image, Rectangle.Left, Rectangle.Top, image.Width, image.Height);
		}
		protected override void OnDrawDown(Graphics gfx)
		{
			// The pressed look reuses the normal image, so pressing shows no change.
			OnDrawUp(gfx);
		}


	}
	#endregion

	#region CommandReceivedEventArgs
	public class CommandReceivedEventArgs : EventArgs
	{
		public Command Command { get; set; }
	}
	public class SetTextCommandReceivedEventArgs : CommandReceivedEventArgs
	{
		public string Text { get; set; }
	}
	#endregion

	#region CommandReceiver
	internal class CommandReceiver
	{
		public event EventHandler<CommandReceivedEventArgs> CommandReceived;
		public void Open(int port)
		{
			// Binding to the loopback address means only connections from the same machine are
			// accepted.
			_listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port);
			_listener.Start();
			_keepRunning = true;
			_thread = new System.Threading.Thread(CommandReceivingThread);
			_thread.Start();
		}

		public void Close()
		{
			try
			{
				// The flag is cleared first so the reading thread treats exceptions caused by
				// stopping the listener and closing the stream as shutdown; any exception in these
				// steps is swallowed.
				_keepRunning = false;
				_listener.Stop();
				_client.GetStream().Close();
				_thread.Join();
			}
			catch { }
		}
		private void CommandReceivingThread()
		{
			if (!AcceptClient())
				return;

			var reader = new System.IO.StreamReader(_client.GetStream(), System.Text.Encoding.UTF8);
			while (_keepRunning)
			{
				string line = null;
				try
				{
					line = reader.ReadLine();
				}
				catch (System.IO.IOException)
				{
					if (!_keepRunning)
						return;
				}
				if (line != null && _keepRunning)
				{
					var args = ParseLine(line);
					// Raised on the receiver's own thread, so handlers that touch forms must
					// marshal to the UI thread.
					if (CommandReceived != null)
						CommandReceived(this, args);
				}
				else
				{
					// A null line means the client closed its end; while still running, the loop
					// waits for the next client, so only one client is served at a time.
					if (_keepRunning)
					{
						reader.Close();
						_client.Close();
						if (!AcceptClient())
							return;

						reader = new System.IO.StreamReader(_client.GetStream());
					}
				}
			}

			_client.Close();
		}

		private bool AcceptClient()
		{
			try
			{
				_client = _listener.AcceptTcpClient();
				return true;
			}
			catch (Exception ex)
			{
				if (!_keepRunning)
					return false;
				Trace.Fail(ex.GetType().Name + " Message:" + ex.Message);
			}
			return false;
		}

		/// <summary>
		/// For example "settext hello world" gives SetTextCommandReceivedEventArgs with Text "hello
		/// world", while a first word that Enum.Parse rejects, including an empty line, yields
		/// Command.unknown.
		/// </summary>
		private CommandReceivedEventArgs ParseLine(string line)
		{
			var res = new CommandReceivedEventArgs();

			try
			{
				string commandStr, arguments;
				Slice(line, out commandStr, out arguments);

				var command = (Command) Enum.Parse(typeof(Command), commandStr);

				switch (command)
				{
					case Command.settext:
						var textArg = new SetTextCommandReceivedEventArgs();
						textArg.Command = command;
						textArg.Text = arguments;
						return textArg;
					default:
						res.Command = command;
						break;
				}
			}
			catch
			{
				res.Command = Command.unknown;
			}
			return res;
		}

		private void Slice(string line, out string commandStr, out string arguments)
		{
			// Splits at the first space only: "settext a b" gives "settext" and "a b"; with no
			// space the whole line is the command and arguments is null.
			var indexOfFirstSpace = line.IndexOf(' ');
			if (indexOfFirstSpace > -1)
			{
				commandStr = line.Substring(0, indexOfFirstSpace);
				arguments = line.Substring(indexOfFirstSpace + 1);
			}
			else
			{
				commandStr = line;
				arguments = null;
			}
		}

		private System.Net.Sockets.TcpListener _listener;
		private System.Threading.Thread _thread;
		/// <summary>
		/// Read by the receiving thread and written by Close from another thread, it decides
		/// whether socket errors are treated as shutdown.
		/// </summary>
		private bool _keepRunning;
		private System.Net.Sockets.TcpClient _client;
	}
	#endregion

	#region FileLogger
	/// <summary>
	/// Holds one appending writer; WriteLine and Flush do nothing before Open, and a second Open
	/// throws rather than replacing the file.
	/// </summary>
	internal class FileLogger : IDisposable
	{
		private System.IO.StreamWriter mWriter;

		#region IDisposable Members

		public void Dispose()
		{
			if (mWriter != null)
				mWriter.Close();
		}

		#endregion

		public void Open(string filename)
		{
			if (mWriter != null)
				throw new InvalidOperationException("Logger allready opened a file");
			// AppendText keeps existing content and creates the file if it is absent.
			mWriter = System.IO.File.AppendText(filename);
		}

		public void WriteLine(string text)
		{
			if (mWriter != null)
				mWriter.WriteLine(text);
		}
		public void Flush()
		{
			if (mWriter != null)
				mWriter.Flush();
		}
	}
	#endregion

	/// <summary>
	/// Each member forwards to the matching method on MainForm.Instance; SetLanguage passes its
	/// language to DoShow.
	/// </summary>
	public class KeyboardService : IKeyboardService
	{
		public void Minimize()
		{
			MainForm.Instance.DoMinimize();
		}

		public void SetLanguage(string language)
		{
			MainForm.Instance.DoShow(language);
		}

		public void Hide()
		{
			MainForm.Instance.DoHide();
		}

		public void Clear()
		{
			MainForm.Instance.DoClearInput();
		}

		public void SetText(string text)
		{
			MainForm.Instance.DoSetText(text);
		}

		public void CloseKeyboard()
		{
			MainForm.Instance.DoKill();
		}

		public void Toggle()
		{
			MainForm.Instance.DoToggle();
		}

		public void ExodusMinimized()
		{
			MainForm.Instance.DoExodusMinimized();
		}

		public void ExodusRestored()
		{
			MainForm.Instance.DoExodusRestored();
		}

		public void Hide_NoRestore()
		{
			MainForm.Instance.DoHide_NoRestore();
		}
		
		public void Ping()
		{
			MainForm.Instance.DoPing();
		}
	}

}
