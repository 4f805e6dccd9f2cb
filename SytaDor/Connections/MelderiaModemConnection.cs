using System;
using System.Text;
using System.Threading;
using System.Timers;

namespace SytaDor.Connections
{
	/// <summary>
	/// Serial link that dials through a Hayes-style modem. Connect blocks until DialWorker reports
	/// a result.
	/// </summary>
	public class MelderiaModemConnection : MelderiaSerialConnection
	{
        Thread dialThread;
        volatile bool timeOut = false;
        string dialNumber;
        bool isSp;
        string spSend;
        string spExpect;
        int spDelay;
        NtiModemConnectionArgs smca;

        #region dail event support
		private DialEventHandler dialEvent;
		public event DialEventHandler DialEvent
		{
			add
			{
				dialEvent += value;
			}
			remove
			{
				dialEvent -= value;
			}
		}
        #endregion

        public DialEventStatus dialStatus;

        /// <summary>
        /// Ask's limit is 10 s for the first "at" check. DialWorker raises it to 60 s before
        /// dialing, and it stays at 60 s for later Asks.
        /// </summary>
        System.Timers.Timer askTimeout = new System.Timers.Timer(10000);
        string dialCommand = "ATDT";

        string[] dialExpect = new string[4]{
			"CONNECT",
			"NO CARRIER",
			"BUSY",
			"ERROR"
		};

        public MelderiaModemConnection() {
            Setup();
        }

        public MelderiaModemConnection(NtiNetMsgBuilder msgBuilder) : base(msgBuilder) {
            Setup();
        }

        private void Setup()
        {
            // this is used by our version of the Ask method when we're supposed to wait/listen for a certain
            // expected response (like "connect") on the modem's reply.
            askTimeout.Elapsed += new ElapsedEventHandler(askTimeout_Elapsed);
        }

        void askTimeout_Elapsed( object sender, ElapsedEventArgs e ) {
            timeOut = true;
        }

        #region Connect to the remoteEnd
        /// <summary>
        /// This version assumes that the remote end end is at so-and-so number and we expect such-and-such 
        /// response from it.
        /// 
        /// To establish a connection we send an at command to see if modem handshaking is ok.
        /// We then send an atdt &lt;nameOrNumber&gt; &lt;connectTests&gt; to dial the remote machine and see if
        /// we connected to the remote's modem ok. If we get the connection we then see if it's the
        /// remote end of our connection (business process-wise).
        /// </summary>
		public override bool Connect( NtiConnectionArgs args )
        {
            bool c = false;

            // setup the timeout before making the connection.
			SetupTimer( args.TimeoutIntervalMs );

            smca = args as NtiModemConnectionArgs;
            if (smca != null) {
                dialNumber = smca.DialNumber;

                // A switch port is used only when there is text to send for it. With no expected
                // reply, the text is sent once without waiting.
                isSp = smca.IsSwitchPort;
                if (isSp) {
                    if (smca.SwitchPortSend != null) {
                        spSend = smca.SwitchPortSend;
                        spExpect = smca.SwitchPortExpect;
                    } else
                        isSp = false;
                }

                c = base.Connect( args );         // this opens up the port and does simple sanity checking..
          
               
                // Gives the modem time after the port opens before the first command goes out.
                Thread.Sleep( 500 );		// some people need this between connecting and sending commands

                if (sp.IsOpen) {
                    dialStatus = DialEventStatus.Dialing;
                    dialThread = new Thread(new ThreadStart(DialWorker));
                    dialThread.Start();
                } else
                    dialStatus = DialEventStatus.NoModem;

                // Waits with no limit for DialWorker to set a status. If the port failed to open,
                // no dial thread runs and the status is already NoModem.
                while (dialStatus == DialEventStatus.Dialing)
                    Thread.Sleep(50);


                if (dialStatus == DialEventStatus.Connect)
                    c = true;
                else
                    c = false;
            } else {
                c = false;
                throw new ArgumentException("SerialModem received the wrong connection arguments.");
            }
            return c;
        }

        public override bool Disconnect()
        {
            // Any state other than Dialing makes a Connect still polling return false.
            dialStatus = DialEventStatus.NoModem;

            if (dialThread != null) {
                dialThread.Abort(); // just in case it's still running
            }

            return base.Disconnect();
        }

        // gets ran in a separate thread, fires message received event unless the "at" fails.
		private void DialWorker()
		{
            // Routes incoming port data into inTextBuf as text lines until dialing ends.
            initModem = true;

            // Sends three empty lines so the modem's command parser is flushed before "at".
            for (int x = 0; x < 3; x++) // seemed to help some modems to connect more times.
                WriteLineToPort( "" );
            Thread.Sleep( 100 );

            // check modem is alive
            string r;
            if ( (r = Ask( "at", "OK" )) != null ) {
                askTimeout.Interval = 60000;

                // see if the modem can dial the remote end and get the OK string returned from that dial
                if ((r = Ask(DialCommand + dialNumber, dialExpect)) != null) {
                    switch ( r ) {
                        // After the CONNECT text, carrier detect must be up before anything is
                        // sent. There is no time limit on this wait.
                        case "CONNECT": while ( !sp.CDHolding )		// wait for modem connected to mdm
                                            Thread.Sleep( 50 );                                     


                                        if ( isSp ) {
                                            if ( spExpect != null ) {
                                                // Tries the switch port exchange up to 5 times, each
                                                // waiting for askTimeout.
                                                for ( int y = 0; y < 5; y++ ) {
                                                    if ( Ask( spSend, spExpect ) != null )
                                                        break;
                                                }
                                            } else
                                                WriteToPort( spSend );

                                            if ( spDelay != 0 )
                                                System.Threading.Thread.Sleep( spDelay );
                                        }

                                     
                                        FireDialEvent( DialEventStatus.Connect );
                                        initModem = false;
                                        break;
                        case "ERROR":   FireDialEvent( DialEventStatus.Error );
                                        break;
                        case "NO CARRIER":  FireDialEvent( DialEventStatus.NoCarrier );
                                            break;

                        case "BUSY":    FireDialEvent( DialEventStatus.Busy );
                                        break;
                    }
                } else
                    FireDialEvent( DialEventStatus.Error );
			} else
                FireDialEvent( DialEventStatus.NoModem );


            initModem = false;

		}

		/// <summary>
		/// Returns the matched expect string, or null if nothing matched before askTimeout fired.
		/// </summary>
		private string Ask(string send, string expect)
		{
            return Ask(send, new string[] { expect });
		}

        // Used during the connection process to look for particular responses from the modem, or to force the modem to connect, etc.
        private string Ask(string send, string[] expect)
        {
            string ret = null;
            // A fresh buffer per command, so earlier replies such as "OK" cannot satisfy this one.
            inTextBuf = new StringBuilder(2048);

            WriteLineToPort(send);

            timeOut = false;		// accessed here and in timer proc only
            askTimeout.Start();
            while (!timeOut) {
                lock (inTextBuf) {
                    for (int x = 0; x < expect.Length; x++) {
                        // Matching ignores case and searches the whole buffer, so "CONNECT" also
                        // matches "CONNECT 9600".
                        if (inTextBuf.ToString().ToUpper().Contains( expect[x].ToUpper() )) {
                            ret = expect[x];
                            break;
                        }
                    }

                    if (ret != null)
                        break;

                    // Rechecks at least every 100 ms, since nothing pulses inTextBuf when lines
                    // arrive.
                    Monitor.Wait(inTextBuf, 100);
                }
            }
            askTimeout.Stop();

            return ret;
        }

        /// <summary>
        /// This ignores the timeout timer and determines if we're connected to another modem.
        /// </summary>
        /// <returns></returns>
        public bool isConnected()
        {
            return dialStatus == DialEventStatus.Connect && sp.IsOpen;
        }

		protected void FireDialEvent( DialEventStatus status )
		{
			// Stored before handlers run, so Connect's poll and isConnected see the result at
			// once.
			dialStatus = status; // store state (for check-ins)

			DialEventArgs x = new DialEventArgs();
			x.FromModem = inTextBuf.ToString();
			x.Status = status;

			if (dialEvent != null)
				dialEvent( this, x );
		}
        #endregion

        public string DialCommand
        {
            get { return dialCommand; }
            set { dialCommand = value; }
        }
	}

	public class DialEventArgs : EventArgs
	{
        public DialEventArgs() { }

		public DialEventStatus Status;
		public string FromModem;
	}
}
