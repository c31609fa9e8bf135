/*
 * Receives log4net events as UDP datagrams on a background thread and passes each decoded payload
 * to XmlLayoutSchemaLog4jEventReceived. Start sets the running flag and starts the thread. The
 * thread keeps one BeginReceive outstanding and polls until its callback has run before it issues
 * the next one. Stop clears the flag, joins the thread and builds a new Thread object, because a
 * Thread can only be started once; this lets Start follow Stop again.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using log4net;

namespace Utilities.DorveTo.Log4netUtilities
{
    public class UdpReceiver : LogReceiver
    {
        Thread _thread;
        /// <summary>
        /// Read by both the worker loop and the receive callback; Stop clears it to end both.
        /// </summary>
        bool _running;

        public string Hostname { get; set; }
        public int Port { get; set; }

        public UdpReceiver()
        {
            Hostname = "127.0.0.1";
            Port = 7071;

            CreateThread();
        }

        void CreateThread()
        {
            _thread = new Thread(ThreadFunc);
            _thread.IsBackground = true;
        }

        void ThreadFunc()
        {
            try
            {
                var threadId = _thread.ManagedThreadId;

                // The socket binds to Port on every local interface, and Hostname only seeds the
                // endpoint below, which EndReceive overwrites with each sender's address. If the
                // name resolves to no address, First throws, and the outer catch logs the error
                // and ends the thread.
                using (UdpClient listener = new UdpClient(Port))
                {
                    IPEndPoint groupEP = new IPEndPoint(Dns.GetHostEntry(Hostname).AddressList.First(), Port);

                    while (_running)
                    {
                        bool received = false;

                        listener.BeginReceive(delegate(IAsyncResult ar)
                        {
                            try
                            {
                                // A callback left over from an earlier run is ignored, because
                                // after Stop _thread is a new Thread with a different
                                // ManagedThreadId.
                                if (!_running || (_thread != null && _thread.ManagedThreadId != threadId))
                                    return;

                                // note that the async all has completed and we are free to receive new messages
                                // this should happen only after all other return paths from this function
                                // so an endless loop shouldn't be generated
                                byte[] bytes = listener.EndReceive(ar, ref groupEP);
                                // log4net's UdpAppender encodes with Encoding.Default unless configured otherwise.
                                string received_data = Encoding.Default.GetString(bytes, 0, bytes.Length);

                                XmlLayoutSchemaLog4jEventReceived(received_data);
                            }
                            catch (Exception ex)
                            {
                                log.Error("Error on UdpReceiver async return", ex);
                            }
                            finally
                            {
                                received = true;
                            }
                        }, null);

                        while (!received && _running)
                            Thread.Sleep(10);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Error on UdpReceiver thread", e);
            }
        }

        #region LogReceiver Members

        public override void Start()
        {
            if (_running)
                throw new ApplicationException("Already running, call stop before starting over");

            _running = true;

            _thread.Start();
        }

        public override void Stop()
        {
            _running = false;
            _thread.Join();
            CreateThread();
        }

        #endregion
    }
}
