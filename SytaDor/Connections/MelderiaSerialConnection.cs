using System;
using MelderiaNetMsg = SytaDor.NtiNetMsg;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.IO.Ports;
using System.Threading;
using System.Collections.Concurrent;

namespace SytaDor.Connections
{
    /// <summary>
    /// Serial port transport. The DataReceived event only copies bytes, and a separate thread
    /// parses them so the port's event thread is never held up by long message handling.
    /// </summary>
    public class MelderiaSerialConnection : NtiConnection
    {
        protected SerialPort sp;
        /// <summary>
        /// One shared 4096-byte buffer is used only under lockSerialRead. Each chunk is copied out
        /// before it is queued.
        /// </summary>
        private readonly byte[] buf = new byte[4096];

        /// <summary>
        /// Holds the data read from the serial port, to be processed in a task in a 
        /// background thread(s). The processing of the data that comes in from the serial port
        /// can become very lengthy when migration is on because big messages that are sent by the
        /// migrator are received as messages to print.  We do not want to block the DataReceived
        /// event in such a way so it can't get out fast enough to get the bytes in the buffer.
        /// </summary>
        readonly BlockingCollection<byte[]> incomingData = new BlockingCollection<byte[]>();

        /// <summary>
        /// A thread that runs forever waiting on incomingData to process new data.
        /// </summary>
        Thread sendWorkerThread;
        Thread receiveWorkerThread;

        CancellationTokenSource cancellationSource = new CancellationTokenSource();

        public MelderiaSerialConnection() {
            // Only the parameterless constructor forces protocol version 14. A supplied builder
            // keeps its own versions.
            msgBuilder.Encoder.ProtocolVersion = 14;
            msgBuilder.Decoder.ProtocolVersion = 14;
        }

        public MelderiaSerialConnection(NtiNetMsgBuilder msgBuilder)
            : base(msgBuilder) {
        }

        public override string ConnectionName() {
            return sp.PortName;
        }

        #region Connection implementation
        public override bool Connect(NtiConnectionArgs connectArgs) {
            bool c = false;

            // A timeout of -1 leaves the idle timer off.
            if (connectArgs.TimeoutIntervalMs != -1) {
                SetupTimer(connectArgs.TimeoutIntervalMs);
            }

            NtiSerialConnectionArgs args = connectArgs as NtiSerialConnectionArgs;
            if (args != null) {

                try {
                    sp = new SerialPort(args.PortName);
                    if (sp != null) {
                        sp.BaudRate = args.BaudRate;
                        // A threshold of 1 raises DataReceived for every byte that arrives, so
                        // short replies are not held in the driver.
                        sp.ReceivedBytesThreshold = 1;
                        sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
                        // DTR is raised before Open. Disconnect drops it first to signal the far
                        // end.
                        sp.DtrEnable = true;
                        sp.DataBits = 8;
                        sp.StopBits = StopBits.One;
                        sp.Parity = Parity.None;

                        sp.Open();

                        // The queue is made only after Open succeeds, so calling Send before a
                        // successful Connect finds sendMsgs still null.
                        sendMsgs = new Queue<MelderiaNetMsg>();

                        if (sp.IsOpen) {
                            c = true;
                            cancellationSource = new CancellationTokenSource();
                            running = true;

                            // separate thread to deal with sending messages (to, for example, handle future slow comm ports).
                            sendWorkerThread = new Thread(this.SendMsgs);
                            sendWorkerThread.Start();

                            // separate thread handles putting incoming port activity into msg objects.
                            receiveWorkerThread = new Thread(this.MessageHandler);
                            receiveWorkerThread.IsBackground = true;    // shutsdown with main thread if it's still running after the app was closed.
                            receiveWorkerThread.Start();
                        }
                    }
                } catch (Exception) {
                    // Any failure to open is reported as false, not thrown. Wrong args are the
                    // only throw.
                    c = false;
                }
            } else {
                throw new Exception("Incorrect connection args.");
            }

            return c;
        }

        // An object to lock on while the rx handler reads the port and seeds incomingData.
        public object lockSerialRead = new object();

        // this event method should only take the data off the serial port into a byte[] - something can't handle the data fast
        // enough from the serial port and we have to process things in a task (separate thread).
        private void sp_DataReceived(object sender, SerialDataReceivedEventArgs e) {
            int recd;
            byte[] msg;

            // The lock serialises overlapping DataReceived callbacks so reads into the shared buf
            // do not interleave.
            lock (lockSerialRead) {
                while (running && sp.BytesToRead > 0) {
                    // when we're initializing the modem we don't even want to look at the stream, 
                    // just suck it into a buffer for later use by the initializer: it's sending and
                    // receiving line oriented text instead of "binary"(ish) data.
                    if (initModem) {
                        try {
                            inTextBuf.Append(sp.ReadLine());
                        } catch (Exception) { }
                    } else {
                        // Reads at most what is buffered right now, and never more than 4096
                        // bytes, because buf is that size.
                        recd = sp.Read(buf, 0, Math.Min(sp.BytesToRead, buf.Length));
                        msg = new byte[recd];
                        Array.Copy(buf, msg, recd);
                        incomingData.Add(msg);
                    }
                }
            }
        }

        // this runs in a continuous background thread.
        private void MessageHandler() {
            // Take blocks until data or cancel. After Disconnect cancels the token, every later
            // Take throws at once, so the loop ends only because running is already false.
            while (running) { // the program was closed..
                try {
                    byte[] d = incomingData.Take(cancellationSource.Token);
                    // Messages coming from remote end can be quite large and take a while to process.
                    HandleRead(d, 0, d.Length);
                } catch (OperationCanceledException) {
                    // normal behavior. Just need to gracefully exit the loop.
                }
            }
        }

        public void WriteToPort( byte[] buf, int offSet ) {
            try {
                // Writes from offSet to the end of buf. A write timeout is swallowed silently.
                sp.Write(buf, offSet, buf.Length - offSet);
            } catch (TimeoutException) {
                // the upper level apps query the port via the Send method (that takes a msg).
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Every exception is swallowed here, so modem command writes fail quietly.
        /// </summary>
        public void WriteToPort( string text ) {
            try {
                byte[] buf = Encoding.ASCII.GetBytes(text);
                WriteToPort(buf, 0);
            } catch (TimeoutException) {
                // the upper level apps query the port via the Send method (that takes a msg).
            } catch (Exception) {
            }
        }

        public void WriteLineToPort( string text ) {
            WriteToPort(text);
            // Modem commands end with a carriage return only.
            WriteToPort("\r");
        }

        /// <summary>
        /// Order matters: clearing running first stops the read and send loops before the port
        /// closes beneath them. The receive thread is cancelled only after the base raises
        /// NnmConnectionLoss.
        /// </summary>
        public override bool Disconnect() {
            sp.DtrEnable = false;

            running = false;

            if (sp.IsOpen)
                sp.Close();

            base.Disconnect();

            cancellationSource.Cancel();

            return true;
        }

        public override uint FileBlockSize {
            get { return 1024; }
        }

        public override void Send(MelderiaNetMsg msg) {
            lock (sendMsgs) {
                sendMsgs.Enqueue(msg);
                // Wakes SendMsgs from its wait so the message goes out without waiting out the
                // one-second poll.
                Monitor.PulseAll(sendMsgs);
            }
        }

        public override void CancelMsg(MelderiaNetMsg msg) {
            // Only one pending cancel is held. A second CancelMsg before the first takes effect
            // replaces it.
            msgToCancel = msg;
        }

        public override void Send(byte[] msg, int start, int len) {
            sp.Write(msg, start, len);
        }

        public override bool IsConnected {
            get { return sp.IsOpen; }
        }
        #endregion

        #region serialPort methods, enums, and stuff
        // When we're dialing/hanging-up we want to control the input/output of the port.
        protected bool initModem = false;
        public StringBuilder inTextBuf = new StringBuilder(2048);

        #endregion
    }
}
