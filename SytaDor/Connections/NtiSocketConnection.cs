/*
 * Wraps a TCP socket as an NtiConnection. Connect resolves a host to its first IPv4 address and
 * connects with a 10-second wait; on success it builds and starts a receive thread and a send
 * thread. The socket-taking constructor instead wraps a given socket and waits for Start.
 * SocketReader passes received bytes to HandleRead until the socket fails or closes.
 * Send(NtiNetMsg) queues messages under a lock on sendMsgs and pulses that queue's monitor. The
 * running flag is shared by both threads; Disconnect or the reader itself clears it to stop the
 * loops.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
namespace SytaDor.Connections
{
    public class NtiSocketConnection : NtiConnection
    {
        /// <summary>
        /// Only Connect sets this, to the first IPv4 address from DNS; ConnectionName prefers it
        /// over the socket's remote end point.
        /// </summary>
        public IPAddress address = null;
        public Socket sock;
        /// <summary>
        /// Default port; Connect overwrites it with the port from its arguments.
        /// </summary>
        public int port = 4444;
        /// <summary>
        /// Both threads are created by Setup, and a Thread object can be started only once, so each
        /// new start needs a fresh Setup.
        /// </summary>
        Thread workerThread = null;
        Thread sendWorkerThread = null;
        /// <summary>
        /// Constructor for a backend that connects to our repeater socket.
        /// </summary>
        public NtiSocketConnection()
            : base()
        {
            // Creates the threads and queue up front so Start can be called. The constructor
            // taking only a message builder skips this, leaving them null until Connect succeeds.
            Setup();
        }

        public NtiSocketConnection(NtiNetMsgBuilder msgBuilder) : base(msgBuilder)
        {
        }

        public NtiSocketConnection(Socket sock, NtiNetMsgBuilder msgBuilder) : base(msgBuilder)
        {
            this.sock = sock;
            Setup();
        }

        /// <summary>
        /// Precondition: Setup must have run, via the parameterless or socket constructor, or the
        /// thread fields are null. A second call throws because the threads are already started.
        /// </summary>
        public void Start()
        {
            running = true;
            workerThread.Start();
            sendWorkerThread.Start();
        }

        void Setup()
        {
            workerThread = new Thread(new ThreadStart(SocketReader));
            // Background threads do not keep the process alive once the foreground threads end.
            workerThread.IsBackground = true;
            // A new queue replaces any earlier one, so messages queued before a reconnect are
            // discarded.
            sendMsgs = new Queue<NtiNetMsg>();
            sendWorkerThread = new Thread(new ThreadStart(SendMsgs));
            sendWorkerThread.IsBackground = true;
        }

        /// <summary>
        /// Return the host address as the connection name.
        /// </summary>
        public override string ConnectionName()
        {
            if (address != null)
            {
                return address.ToString();
            }
            if (sock != null && sock.RemoteEndPoint != null)
            {
                // Assume it is IP address.
                return sock.RemoteEndPoint.ToString().Split(':')[0];
            }
            return null;
        }

        /// <summary>
        /// Disconnect the connection.
        /// </summary>
        public override bool Disconnect()
        {
            if (sock != null)
            {
                // Clearing running first lets the reader loop stop once the closed socket makes
                // Receive fail. The method acts only when a socket exists, yet always returns
                // true.
                running = false;
                sock.Close();
                base.Disconnect();
            }
            return true;
        }

        public override bool Connect(NtiConnectionArgs connectArgs)
        {
            bool ret = false;
            // The timer uses the caller's timeout, while the socket connect wait below is fixed at
            // 10 seconds.
            SetupTimer(connectArgs.TimeoutIntervalMs);
            // Arguments of any other type end in an exception rather than a false return.
            if (connectArgs as NtiSocketConnectionArgs != null)
            {
                // Conversion succeeded.
                var socketConnectArgs = connectArgs as NtiSocketConnectionArgs;
                // This lookup sits outside the try block below, so its exceptions reach the
                // caller.
                IPAddress[] addresses = Dns.GetHostAddresses(socketConnectArgs.Host);
                if (addresses != null)
                {
                    for (int i = 0; i < addresses.Length; i++)
                    {
                        // Try to use the first IP4 address found.
                        if (addresses[i].AddressFamily == AddressFamily.InterNetwork)
                        {
                            this.address = addresses[i];
                            break;
                        }
                    }
                }
                // Only IPv4 is kept because the socket below is created for InterNetwork.
                if (address == null)
                {
                    throw new Exception("Host not found.");
                }
                port = socketConnectArgs.Port;
                sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {                    
                    IPEndPoint ep = new IPEndPoint(address, port);
                    // Attempt an async connect.
                    IAsyncResult result = sock.BeginConnect(ep, null, null);
                    // Waits up to 10 seconds. If the connect is still pending after that,
                    // Connected stays false, so the method returns false and starts no threads.
                    result.AsyncWaitHandle.WaitOne(10000/* 10 second wait on async connect.*/, true);
                    if (sock.Connected)
                    {
                        // Successful connection...
                        ret = running = true;
                        // Fresh threads and a fresh queue are built here because threads from an
                        // earlier connection cannot be restarted.
                        Setup();

                        workerThread.Start();
                        sendWorkerThread.Start();
                    }
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    // Socket errors during connect are only logged; the caller sees them as a
                    // false return.
                    System.Console.WriteLine("NtiSocketConnection-Connect : " + e.ToString());
                }
            }
            else
            {
                // We were passed an incompatible connection arguments argument.
                throw new Exception("Incorrect connection args for NtiSocketConnection");
            }
            return ret;
        }
        /// <summary>
        /// Static, so one event is shared by all instances; CallBackMethod sets it whether the
        /// connect succeeded or failed.
        /// </summary>
        private static ManualResetEvent connectDone =
           new ManualResetEvent(false);

        /// <summary>
        /// Expects the Socket as the async state. It completes the connect and, on success, marks
        /// the connection and starts both threads, which needs Setup to have run first. Any
        /// exception marks the connection unsuccessful.
        /// </summary>
        private void CallBackMethod(IAsyncResult asyncresult)
        {
            try
            {
                Socket s = (Socket)asyncresult.AsyncState;
                s.EndConnect(asyncresult);
                if (s.Connected)
                {
                    IsConnectionSuccessful = true;
                    running = true;

                    workerThread.Start();
                    sendWorkerThread.Start();
                }
            }
            catch (Exception)
            {
                IsConnectionSuccessful = false;
            }
            finally
            {
                connectDone.Set();
            }
        }
        public bool IsConnectionSuccessful;

        public override uint FileBlockSize
        {
            // 16384 / 4 = 4096 bytes, a quarter of the receive buffer used in SocketReader.
            get { return 16384 / 4; }
        }

        /// <summary>
        /// Queue a message to be send to the server via this connection.
        /// 
        ///  The msg data content is fully encoded..
        /// </summary>
        public override void Send(NtiNetMsg msg)
        {
            // Locking needs Setup to have run, since lock on a null sendMsgs throws. Messages sent
            // while the socket is not connected are dropped without notice. PulseAll wakes any
            // thread waiting on this queue's monitor.
            lock (sendMsgs)
            {
                if (sock.Connected)
                {
                    sendMsgs.Enqueue(msg);
                    Monitor.PulseAll(sendMsgs);
                }
            }
        }

        public override void CancelMsg(NtiNetMsg msg)
        {
            // Only records the message; this method does not touch sendMsgs.
            msgToCancel = msg;
        }

        /// <summary>
        /// Send the given buffer range to the configured socket.
        /// </summary>
        public override void Send(byte[] msg, int start, int len)
        {
            try
            {
                // Copies the range into its own array; for example, start 2 and len 3 send msg[2],
                // msg[3] and msg[4]. An out-of-range pair throws inside the try and is only
                // logged.
                byte[] sendBuffer = new byte[len];
                for (int i = 0; i < len; i++)
                {
                    sendBuffer[i] = msg[start + i];
                }
                sock.Send(sendBuffer);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
            }
        }

        private void SocketReader()
        {
            // One 16384-byte buffer is reused for every receive, so HandleRead must use or copy
            // the bytes before the next Receive overwrites them.
            byte[] msgBuffer = new byte[16384];
            int bytesRead = 0;
            while (running)
            {
                try
                {
                    bytesRead = sock.Receive(msgBuffer);
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("SocketReader : " + e.ToString());
                    bytesRead = 0;
                    // Disconnect clears running and closes the socket; the zero count then also
                    // reaches the last branch below.
                    Disconnect();
                }
                if (bytesRead > 0)
                {
                    // Each chunk holds only what this Receive returned, which need not line up
                    // with message boundaries on a TCP stream.
                    HandleRead(msgBuffer, 0, bytesRead);
                    BytesReceived(bytesRead);
                }
                else if (bytesRead == -1)
                {
                    // close socket, end worker thread
                    running = false;
                    sock.Close();
                }
                else
                {
                    // A zero count means the peer closed the connection or the read failed, so the
                    // loop ends and the socket is closed.
                    running = false;
                    sock.Close();
                }
            }
        }

        public override bool IsConnected
        {
            get
            {
                // Needs a socket to exist; reports the state seen at the socket's last operation
                // rather than probing the link.
                return sock.Connected;
            }
        }
    }
}
