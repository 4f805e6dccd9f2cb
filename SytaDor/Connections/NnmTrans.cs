using System;
using MelderiaNetMsg = SytaDor.NtiNetMsg;
using System.Threading;
using System.Timers;
using System.Collections.Generic;

namespace SytaDor.Connections
{
    /// <summary>
    /// <para>
    /// This encapsulates sending an NNM to its counterpart and waiting on a matching response. The
    /// transaction has a Send method that returns when the matching NNM is received (back on its Recd property)
    /// or a timeout occurred.
    /// </para>
    /// <para>
    /// Because the message sent comes back with a matching master message id, we can do OOO transactions and
    /// not have the main event handlers done other than by the NnmTrans handler.
    /// </para>
    /// </summary>
    public class NnmTrans
    {
        /// <summary>
        /// A transaction pairs one sent message with its reply, resending up to MaxAttempts times
        /// after each timeout.
        /// </summary>
        public List<int> OverrideOpCodes = new List<int>();

        private int maxAttempts = 3;
        public int MaxAttempts { get { return maxAttempts;  } set { maxAttempts = value;  } }

        private NtiConnection c;
        private System.Timers.Timer transTimer = new System.Timers.Timer();

        public TransIsMsgMatchHandler IsMsgMatch;

        public NnmTrans(NtiConnection c)
        {
            this.c = c;

            transTimer.Interval = 1500; // default timeout interval (set via setTimeout() )

            // the timer doesn't really handle the max attempts - handled by send (see below). 
            transTimer.Elapsed += new ElapsedEventHandler(t_Elapsed);
        }

        #region some timeouts need to be bigger than others
        public void SetTimeout(int intval) {
            transTimer.Interval = intval;
        }
        #endregion

        void c_NnmSent( object sender, int sent ) {
            // if we're receiving or sending a lot of data we could increase the timer to keep it from timing out
            // when it shouldn't. The timer interval is in miliseconds.
            transTimer.Interval += (sent / 256);
            BumpTimeout();
        }

        void c_ProcessingMsg( object sender, ProcessingMsgEventArgs e ) {
            // Lets intermediate messages of a chosen opcode count as keep-alives during a long
            // reply.
            if (e.OpCode == SatisfyTimerOnMsgType)
                BumpTimeout();
        }

        public void BumpTimeout() {
            transTimer.Stop();
            transTimer.Start();
        }

        // one shot message transactions can be handled here, as well as the sending
        // part of the pair of async messages that we always have.
        public void Send( MelderiaNetMsg m ) {
            // Handlers are added on every Send. Any set left from an earlier Send is removed
            // first, so only one set stays subscribed.
            TearDownEvents();
            SetupEvents();

            sent = m;
            Received = null;
            // State is set to WAITING before the timer starts and the message is sent, so a fast
            // reply cannot be overwritten back to WAITING.
            ChangeState( NnmTransState.WAITING );
            transTimer.Start();
            c.Send( m );
        }

        private void SetupEvents() {
            c.NnmReceived += new NnmHandler( c_NnmReceived );
            c.NnmSent += new NnmTransferProgress( c_NnmSent );
            c.ProcessingMsg += new EventHandler<ProcessingMsgEventArgs>( c_ProcessingMsg );
        }

        /// <summary>
        /// Sends a message and waits until it's processed or times out, as a sync method.
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public MelderiaNetMsg SendWait( MelderiaNetMsg m ) {
            int tryCounter = 0;
            do {
                Send( m );
                while (State == NnmTransState.WAITING)
                    System.Threading.Thread.Sleep( 30 );
                // Only timeouts are retried. Any other end state stops the loop at once.
                if (State == NnmTransState.TIMEOUT)
                    tryCounter++;
    
            } while (State == NnmTransState.TIMEOUT && tryCounter < maxAttempts);

            TearDownEvents();
            // Null when every attempt timed out.
            return Received;
        } 

        private void TearDownEvents() {
            c.NnmReceived -= new NnmHandler( c_NnmReceived );
            c.NnmSent -= new NnmTransferProgress( c_NnmSent );
            c.ProcessingMsg -= new EventHandler<ProcessingMsgEventArgs>( c_ProcessingMsg );
        }

        void t_Elapsed( object sender, ElapsedEventArgs e ) {
            ChangeState( NnmTransState.TIMEOUT );
        }

        private void ChangeState( NnmTransState newState ) {
            // State is written before handlers run. A timeout and a reply racing each other can
            // each fire an event.
            State = newState;

            if (TransStateChange != null)
                TransStateChange( this, State );

            if (State == NnmTransState.RECEIVED || State == NnmTransState.TIMEOUT) {
                c.NnmReceived -= new NnmHandler( c_NnmReceived );
                transTimer.Stop();
            }
        }

        private void c_NnmReceived( object sender, MelderiaNetMsg msg ) {
            // It's possible that the transaction was not used (the one that's hooked to the NNM being
            // received). If this was NOT because it timed out it's hooked wrongly!
            if (sent != null) {
                bool match = false;
                if (IsMsgMatch != null)
                    match = IsMsgMatch( msg );
                else
                    match = msg.MessageId.Equals(sent.MessageId);
                
                if (match) {
                    transTimer.Stop();
                    Received = msg;
                    ChangeState( NnmTransState.RECEIVED );
                    TearDownEvents();
                }
            }
        }

        // m is the message to be sent..
        // timeoutMs milisecond timeout for this transaction
        public MelderiaNetMsg SendWait( MelderiaNetMsg msg, int timeoutMs ) {
            SetTimeout( timeoutMs );
            return SendWait( msg );
        }

        public void Stop() {
            transTimer.Stop();
            TearDownEvents();
        }

        #region members
        #region events
        public event TransStateHandler TransStateChange;
        #endregion

        public volatile NnmTransState State = NnmTransState.IDLE;

        private MelderiaNetMsg sent;
        public MelderiaNetMsg Received = null;
        #endregion

        // use this if we need to listen for individual sub-messages to satisfy timer requirements (treat like a keep alive).
        public int SatisfyTimerOnMsgType;

        /// <summary>
        /// Async form of SendWait with no retries. Returns the reply, or null on timeout or
        /// cancellation, and always unhooks its handlers.
        /// </summary>
        public MelderiaNetMsg DoTask( System.Threading.CancellationToken ct, MelderiaNetMsg msgToSend) {
            MelderiaNetMsg msgForEcho = null;

            System.Threading.ManualResetEventSlim mres = new ManualResetEventSlim(false);
            TransStateHandler tHandler = new TransStateHandler( ( NnmTrans sender, NnmTransState transState ) => {
                switch (transState) {
                    case NnmTransState.TIMEOUT: mres.Set();
                        break;
                    case NnmTransState.RECEIVED: mres.Set();
                        break;
                }
            } );
            TransStateChange += tHandler;

            try {
                Send(msgToSend);
                mres.Wait(ct);
                msgForEcho = Received;
            } catch (OperationCanceledException) {
                // They killed the task, the job is done.
            } finally {
                TransStateChange -= tHandler;
                Stop();
            }

            return msgForEcho;
        }
    }
}
