/*
 * Drives the separate keyboard process from the main application. The constructor starts
 * ExodusKeyboard.exe with /hide, waits half a second, then enables sending. Each interface call
 * becomes one ASCII text line, sent over a new TCP connection to localhost port 4987 that is
 * closed after the command. After the first failed connect or send, sending stays off for the rest
 * of this object's life.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Exodus.UMETouch
{
	public class VirtualKeyboardProxy : IVirtualKeyboard
	{
		private int _port;
        private Process mKeyboardProcess;
        private bool mDoSend;

		public VirtualKeyboardProxy()
		{
			_port = 4987;
			StartServer();
		}


        public void StartServer()
        {
            mKeyboardProcess = Process.Start( "ExodusKeyboard.exe", "/hide" );

            // Waits 500 ms before enabling sends so the new process has time to start listening. A
            // command sent too early would fail and turn sending off.
            Thread.Sleep( 500 );

            mDoSend = true;
        }

		public void SetLayout( string layoutName )
		{
			// The layout name itself is the command text, so it must be spelled as the keyboard
			// process expects.
			SendCommand(layoutName);
		}

		public void Minimize()
		{
			SendCommand("minimize");
		}

		public void Hide()
		{
			SendCommand("hide");
		}

		public void Clear()
		{
			SendCommand("clear");
		}

        public void Toggle()
        {
            SendCommand("toggle");
        }

        public void ExodusMinimized()
        {
            SendCommand("exodusminimized");
        }

        public void ExodusRestored()
        {
            SendCommand("exodusrestored");
        }

		public void Close()
		{
			SendCommand("close");
		}


		private void SendCommand(string command)
		{
            try
            {
                if ( !mDoSend )
                {
                    return;
                }

                // When the connection fails, ConnectSocket returns null. The write on that null
                // client then throws, and the catch below handles it.
                TcpClient socket = Connect();

                try
                {
                    SendData( socket, command );
                }
                finally
                {
                    if ( socket != null )
                    {
                        socket.Close();
                    }
                }
            }
            catch 
            {
                // mDoSend stays false after this, so later commands are dropped silently and never
                // retried.
                mDoSend = false;
            }
		}

		private void SendData(TcpClient socket, string command)
		{
			// The newline ends the command, e.g. "clear" is sent as 7 bytes: the five letters plus
			// CR LF.
			Byte[] data = System.Text.Encoding.ASCII.GetBytes(command + Environment.NewLine);
			socket.GetStream().Write(data, 0, data.Length);
		}

		private TcpClient Connect()
		{
			try
			{
				return ConnectSocket();
			}
			catch (Exception x)
			{
				Trace.Fail(x.GetType().Name + " " + x.Message);
			}

			Trace.Fail("Sould never get here");

			return null;
		}

		private TcpClient ConnectSocket()
		{
			try
			{
				TcpClient c = new TcpClient();
				c.Connect("localhost", _port);
				return c;
			}
			catch
			{ }

			return null;
		}
	}
}
