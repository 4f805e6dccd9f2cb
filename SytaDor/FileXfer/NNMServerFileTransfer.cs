/*
 * Base class for a server-side file transfer tied to one network connection. Construction
 * subscribes to the connection's loss and receive events. Start sets the state to Transfering and
 * launches a background thread that calls OnTimer every 100 ms while that state holds. A received
 * message with op code 0x86 or 0x87 restarts a stopwatch, and OnTimer ends the transfer with a
 * timeout result once the stopwatch reaches FileTransferTimeoutMs. Setting the state to Done
 * removes the subscriptions, and every state change raises OnFileTransferState.
 */
using System.Threading;
using System.Diagnostics;
using SytaDor.Connections;
using System.IO;
using SytaDor.Util;

namespace SytaDor.FileXfer
{
    public delegate void OnFileTransferStateHandler(object sender, OnFileTransferStateArgs e);

    /// <summary>
    /// Base class for Server file object.
    /// </summary>
    public abstract class NtiServerFileTransfer
    {
        public NtiNetMsg OrigReq { get; set; }

        public FileTransferResult TransferResult { get; set; }

        public long BlockSize = 1024;
        public Tuuid FileTransferId { get; protected set; }

        /// <summary>
        /// Must be set before Start: at the default of 0, the first OnTimer call finds the elapsed
        /// time at or above it and ends the transfer with ErrorTimeout.
        /// </summary>
        public int FileTransferTimeoutMs { get; set; }
        public const long DEFAULT_BLOCK_SIZE = 1024;

        /// <summary>
        /// The timer thread polls this value to decide whether to keep running.
        /// </summary>
        StateStopwatch<FileTransferState> transferState = new StateStopwatch<FileTransferState>(FileTransferState.Idle);

        const int TRANSFER_TIMER_THREAD_FREQUENCY_MS = 100;

        protected NtiNetConnection connection;
        protected Stream buffer;

        /// <summary>
        /// Also serves as the lock shared by OnTimer and OnNnmReceived, so a restart cannot
        /// interleave with a timeout check.
        /// </summary>
        protected Stopwatch LastRequestTimer = new Stopwatch();

        protected NtiServerFileTransfer(NtiNetConnection connection, Stream buffer)
        {
            SetBuffer(buffer);
            SetConnection(connection);

            TransferResult = FileTransferResult.Unset;

            FileTransferId = new Tuuid();
        }

        /// <summary>
        /// Leaves buffer unset; SetBuffer supplies it later.
        /// </summary>
        protected NtiServerFileTransfer(NtiNetConnection connection)
        {
            SetConnection(connection);

            TransferResult = FileTransferResult.Unset;

            FileTransferId = new Tuuid();
        }

        // set normally by subclass to create a buffer
        public void SetBuffer(Stream file)
        {
            buffer = file;
        }

        private void SetConnection(NtiNetConnection connection)
        {
            this.connection = connection;
            // These subscriptions are removed only when TransferState is set to Done.
            connection.Con.NnmConnectionLoss += OnNnmConnectionLoss;
            connection.Con.NnmReceived += OnNnmReceived;
        }

        public event OnFileTransferStateHandler OnFileTransferState;

        public virtual void Start()
        {
            this.TransferState = FileTransferState.Transfering;

            this.LastRequestTimer.Start();

            // Start Timer
            Thread t1 = new Thread(
                delegate()
                {
                    Thread.Sleep(TRANSFER_TIMER_THREAD_FREQUENCY_MS);
                    // The loop ends once the state leaves Transfering, for example after a timeout
                    // or a connection loss sets Done.
                    while (transferState.Value == FileTransferState.Transfering)
                    {
                        Thread.Sleep(TRANSFER_TIMER_THREAD_FREQUENCY_MS);
                        OnTimer();
                    }
                }
                );

            t1.IsBackground = true;
            t1.Start();
        }

        public virtual void OnTimer()
        {
            if (TransferState == FileTransferState.Transfering)
            {
                lock (LastRequestTimer)
                {
                    // With a timeout of 5000, if no 0x86 or 0x87 message has restarted the
                    // stopwatch for 5000 ms, the result becomes ErrorTimeout and the state Done,
                    // which also stops the timer loop.
                    if (LastRequestTimer.ElapsedMilliseconds >= this.FileTransferTimeoutMs)
                    {
                        // Timed out
                        this.TransferResult = FileTransferResult.ErrorTimeout;
                        this.TransferState = FileTransferState.Done;
                    }
                }
            }
        }

        public virtual FileTransferState TransferState
        {
            get { return transferState.Value; }

            set
            {
                // When state is done, detach the connection handlers
                if (value == FileTransferState.Done)
                {
                    // After this, later loss or receive events from the connection no longer reach
                    // this transfer.
                    connection.Con.NnmConnectionLoss -= OnNnmConnectionLoss;
                    connection.Con.NnmReceived -= OnNnmReceived;
                }			
                

                transferState.Value = value;

                // Copied to a local so the null check and the call use the same delegate.
                OnFileTransferStateHandler handler = OnFileTransferState;

                // Call event handler
                if (handler != null)
                {
                    OnFileTransferStateArgs args = new OnFileTransferStateArgs();
                    args.State = value;
                    args.Transfer = this;

                    handler(this, args);

                }
            }
        }

        protected virtual void OnNnmReceived(object sender, NtiNetMsg msg)
        {
            // Only these two op codes count as activity for the timeout; other messages leave the
            // stopwatch running.
            if ((msg.OpCode == 0x86) ||
                (msg.OpCode == 0x87))
            {
                lock (LastRequestTimer)
                {
                    LastRequestTimer.Restart();
                }
            }
        }

        // put a break point here to track connection errors
        protected virtual void OnNnmConnectionLoss(object sender)
        {
            // Sets Done without changing TransferResult, which keeps whatever value it already
            // had.
            TransferState = FileTransferState.Done;
        }
    }
}
