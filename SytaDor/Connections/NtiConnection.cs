using System;
using MelderiaNetMsg = SytaDor.NtiNetMsg;
using MelderiaNetMsgBuilder = SytaDor.NtiNetMsgBuilder;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Diagnostics;

namespace SytaDor.Connections
{
    /// <summary>
    /// Base for a framed message link. Subclasses open the transport, run SendMsgs on a worker
    /// thread and feed received bytes into HandleRead.
    /// </summary>
    public abstract class NtiConnection
    {
        /// <summary>
        /// Measures the time since the last NetMsg was received.
        /// </summary>
        protected Stopwatch lastMsgReceived = new Stopwatch();

        /// <summary>
        /// Returns the name of the Comm device, so it's easier to determine if we're talking to
        /// a Comm Port or GPRS connection in debug messages.
        /// </summary>
        /// <returns></returns>
        public abstract string ConnectionName();

        public string ConnectedUser { get; set; } // the modem <-> modem authentication name.

        public long LastMsgReceivedMs { get { return lastMsgReceived.ElapsedMilliseconds; } }

        public bool IsVerified { get; set; } // whether we've done username/pass authentication or not

        /// <summary>
        /// <para>
        /// Establishes a connection to a NetMessaging service. The connection is established using the args
        /// supplied in the ConnectArgs.
        /// </para>
        /// <para>
        /// A Connection can be of type Serial Port or Socket at this time. The specific subclass
        /// used must know the ConnectArgs subclass appropriate to the connection type.  That is
        /// SerialPort -> SerialPortConnectArgs.
        /// </para>
        /// </summary>
        /// <param name="connectArgs">Args specific to a type of Connection.</param>
        /// <returns>True if successful, false on any error.</returns>
        public abstract bool Connect(NtiConnectionArgs connectArgs);

        public abstract bool IsConnected { get; }

        /// <summary>
        /// Disconnects from connection. Returns true if disconnected successfully.
        /// </summary>
        /// <returns></returns>
        public virtual bool Disconnect() { return Disconnected(); }

        /// <summary>
        /// Only the call that moves isRunning from true to false stops the timer and raises
        /// NnmConnectionLoss, so a timeout and an explicit disconnect racing each other report the
        /// loss once.
        /// </summary>
        public bool Disconnected() {
            bool disc = false;
            lock (isRunningLock) {
                // isRunning is null until SetupTimer runs, so a link that never armed the idle
                // timer returns false here and raises no loss event.
                if (isRunning == true) {
                    disc = true;
                    isRunning = false;
                }
            }
            if (disc) {
                t.Stop();

                if (NnmConnectionLoss != null)
                    NnmConnectionLoss(this);
            }
            return disc;
        }
        private readonly System.Timers.Timer t = new System.Timers.Timer();
        private bool? isRunning = null;
        private object isRunningLock = new object();

        /// <summary>
        /// Sets up a timer that disconnects if a message isn't processed withing the given milliSec timeout.
        /// </summary>
        /// <param name="timeoutIntervalMs"></param>
        protected void SetupTimer(int timeoutIntervalMs) {
            // Arms the idle timer only on the first call or after Disconnected cleared isRunning.
            // A second call while running keeps the first interval.
            bool yep = false;
            lock (isRunningLock) {
                if (isRunning == null || isRunning == false) {
                    isRunning = true;
                    yep = true;
                }
            }

            if (yep) {
                t.Interval = timeoutIntervalMs;
                // Each arming adds another Elapsed handler, so after a reconnect on the same
                // object one expiry calls Disconnect once per arming.
                t.Elapsed += new ElapsedEventHandler(t_Elapsed);
                t.Start();
            }
        }

        /// <summary>
        /// The timer fires on a thread-pool thread, so Disconnect here runs alongside the send and
        /// receive workers.
        /// </summary>
        private void t_Elapsed(object sender, ElapsedEventArgs e) {
            Disconnect();
        }

        /// <summary>
        /// Stop then Start restarts the full interval. Any traffic in either direction keeps the
        /// link alive.
        /// </summary>
        public void BumpTimeout() {
            t.Stop();
            t.Start();
        }

        /// <summary>
        /// Sends a message to the other side of the connection. The message gets encoded in the byte format
        /// this NNM implementation uses.
        /// </summary>
        /// <param name="m"></param>
        public abstract void Send(MelderiaNetMsg msg);

        public abstract void Send(byte[] msg, int start, int len);

        protected volatile bool running = false;
        protected MelderiaNetMsgBuilder msgBuilder;
        protected Queue<MelderiaNetMsg> sendMsgs;
        protected MelderiaNetMsg msgToCancel = null;

        public abstract uint FileBlockSize { get; }

        public NtiConnection() {
            lastMsgReceived.Start();
            msgBuilder = new MelderiaNetMsgBuilder();
        }

        public NtiConnection(MelderiaNetMsgBuilder msgBuilder) {
            lastMsgReceived.Start();
            this.msgBuilder = msgBuilder;
        }

        /// <summary>
        /// Takes the given data (buf) and appends it to any pending message data, and passes it to the
        /// msg builder.
        /// </summary>
        /// <param name="buf"></param>
        protected void HandleRead(byte[] buf, int startPos, int length) {
            // The builder is locked for the whole parse and dispatch, so the send worker cannot
            // encode while handlers for a received message are still running.
            IEnumerable<MelderiaNetMsg> msgs;

            lock (msgBuilder) {
                // Read returning false means no whole message is buffered yet. Partial frames stay
                // in the builder until later bytes complete them.
                if (msgBuilder.Read(buf, startPos, length)) {
                    msgs = msgBuilder.All();
                    if (msgs != null) {
                        lastMsgReceived.Restart();
                        foreach (MelderiaNetMsg m in msgs) {
                            // With no NnmReceived subscriber, the rest of this batch is dropped,
                            // not queued, because All has already taken it from the builder.
                            if (!CheckForMsgHandler())
                                break;

                            DoMsgReceived(this, m);
                        }
                    }
                }
            }

        }

        public void DoMsgReceived(object sender, MelderiaNetMsg m) {
            BumpTimeout();
            if (NnmReceived != null)
                NnmReceived(sender, m);
        }

        /// <summary>
        /// A handler can unsubscribe during dispatch, so this is checked again before each message.
        /// </summary>
        public bool CheckForMsgHandler() {
            return !(NnmReceived == null);
        }

        public void BytesReceived(int rec) {
            BumpTimeout();
            if (NnmRecd != null) {
                NnmRecd(this, rec);
            }
        }

        public void BytesSent(int sent) {
            BumpTimeout();
            if (NnmSent != null) {
                NnmSent(this, sent);
            }
        }

        /// <summary>
        /// Worker loop that drains sendMsgs until running is cleared. The one-second wait bounds
        /// how long the thread can outlive Disconnect.
        /// </summary>
        protected void SendMsgs() {
            MelderiaNetMsg nm;

            while (running) {
                nm = null;
                lock (sendMsgs) {
                    if (sendMsgs.Count == 0)
                        Monitor.Wait(sendMsgs, 1000);

                    if (sendMsgs.Count > 0)
                        nm = sendMsgs.Dequeue();
                }

                if (nm != null) {
                    try {
                        MemoryStream ms = null;
                        lock (msgBuilder) {
                            ms = new MemoryStream(msgBuilder.Encode(nm));
                        }

                        // Messages up to 10 KB go out in one write with no BytesSent report.
                        // Larger ones are chunked so progress can be reported and CancelMsg can
                        // stop them before their first chunk.
                        if (ms.Length <= 1024 * 10) {
                            Send(ms.ToArray(), 0, (int)ms.Length);
                        } else {
                            byte[] buf = new byte[1024 * 10];
                            int readCounter = 0;
                            ms.Position = 0;
                            while ((readCounter = ms.Read(buf, 0, buf.Length)) != 0) {
                                // Cancellation is only honoured before the first chunk is written.
                                // Once a frame has started it is sent whole, so the far end
                                // stays in step.
                                if (msgToCancel != null && nm == msgToCancel && ms.Position == readCounter) {
                                    msgToCancel = null;
                                    break;
                                }

                                Send(buf, 0, readCounter);
                                BytesSent(readCounter);
                            }
                        }
                    } catch (Exception x) {
                        Console.WriteLine(x.ToString());
                    }
                }
            }

        }

        public abstract void CancelMsg(MelderiaNetMsg msg);

        public event NnmHandler NnmReceived;
        public event NnmTransferProgress NnmSent;
        public event NnmTransferProgress NnmRecd;
        public event NnmConnectionStatus NnmConnectionLoss;

        /// <summary>
        /// Subscriptions go straight to the builder, so they follow whichever builder was passed to
        /// the constructor.
        /// </summary>
        public event EventHandler<ProcessingMsgEventArgs> ProcessingMsg {
            add { msgBuilder.ProcessingMsg += value; }
            remove { msgBuilder.ProcessingMsg -= value; }
        }

        public MelderiaNetMsgBuilder MsgBuilder { get { return msgBuilder; } }
        public DateTime TimeConnected { get; set; }
    }

}
