/*
 * Runs the server side of the link. It listens on a TCP port and, if ComPort is set, opens a
 * serial connection. Each accepted socket must answer an encrypted challenge before its other
 * messages are handled. After an outside handler approves a user name and password it issues a
 * token, and each token can be redeemed once by an access request. Background threads expire
 * tokens and ping idle verified connections. The connections and accessTokens lists are shared by
 * socket callbacks, the serial handlers and both threads, and are touched only under locks on
 * themselves. Events let the owner authorize users, alter tokens, report reboots, fill pings and
 * learn of connection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using SytaDor.FileXfer;
using SytaDor.auth;
using SytaDor.Encryption;
using System.Security.Cryptography;
using System.Net;
using System.Net.Sockets;

namespace SytaDor.Connections
{
    public class NtiServerNetManager
    {
        #region Constructors

        #endregion

        #region Public Properties

        /// <summary>
        /// The default is 4444. The value is read only when ResetAcceptSocket binds, so it must be
        /// set before Start; a later change takes effect only on a rebind after a SocketException.
        /// </summary>
        public int AcceptSocketPort
        {
            get
            {
                return acceptSocketPort;
            }
            set
            {
                acceptSocketPort = value;
            }
        }

        /// <summary>
        /// When null, StartSerial opens no serial connection.
        /// </summary>
        public string ComPort { get; set; }

        /// <summary>
        /// Makes the message builder of each accepted socket connection. A device whose requests
        /// share an op code with a message it sends (NnmResetConfiguration and
        /// NnmRtdControlChannelChange are both 176) gives one that builds its requests.
        /// </summary>
        public Func<NtiNetMsgBuilder> MsgBuilderFactory { get; set; } = () => new NtiNetMsgBuilder();

        /// <summary>
        /// The ping sent to idle connections. The device fills in what it reports in it, such as
        /// the fingerprint of its unit registry (SuFingerprint).
        /// </summary>
        public NnmPing Ping { get; private set; } = new NnmPing();

        #endregion

        #region Events

        /// <summary>
        /// Raised with true when a socket passes the challenge and again when it redeems an access
        /// token, and with false when a socket connection is lost.
        /// </summary>
        public event NtiConnectionEventHandler OnNtiConnection;

        /// <summary>
        /// A handler must set IsAuthorized; with no handler, every token request is refused.
        /// </summary>
        public event NtiAuthRequestHandler OnAuthRequest;

        /// <summary>
        /// A handler may replace the token string and set the NetworkManagerVersion sent back in
        /// the response.
        /// </summary>
        public event NtiOnBeforeTokenHandler OnBeforeTokenIssued;

        /// <summary>
        /// Queried once a challenge answer arrives; if a handler reports IsRebooting, the
        /// connection is dropped before it is verified.
        /// </summary>
        public event NtiRebootStatusRequestHandler OnRebootStatusRequest;

        /// <summary>
        /// Raised before a ping goes to a connection, with a copy of Ping of its own, so the owner
        /// can put the device's state for that connection in it (reboot state and whether this
        /// connection holds it). Without a handler every connection gets Ping itself.
        /// </summary>
        public event Action<NtiConnection, NnmPing> OnBeforePing;
        #endregion

        #region Public Methods

        /// <summary>
        /// Serial errors are only logged, so a bad port does not stop the socket server, but a
        /// failed bind on the listener propagates. The running flag is set before the workers start
        /// because their loops exit as soon as it is false. Each worker start returns early if its
        /// thread already exists.
        /// </summary>
        public void Start()
        {
            try
            {
                StartSerial();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error opening the serial port. {0}", e);
            }

            AutoResetEvent autoEvent = new AutoResetEvent(false);
            ResetAcceptSocket();
            running = true;
            StartAccessTokenWorker();
            StartPingWorker();
        }



        #endregion

        #region Private Methods

        /// <summary>
        /// Closes any previous listener, ignoring errors, then binds all IPv4 interfaces on
        /// acceptSocketPort with a backlog of 10 and posts the first accept. Bind throws if the
        /// port is already in use.
        /// </summary>
        private void ResetAcceptSocket()
        {
            if (acceptSocket != null)
            {
                try
                {
                    acceptSocket.Close();
                    acceptSocket = null;
                }
                catch (Exception)
                {

                }
            }

            acceptSocket = new Socket(
                AddressFamily.InterNetwork,
                SocketType.Stream,
                ProtocolType.Tcp);

            acceptSocket.Bind(new IPEndPoint(IPAddress.Any, acceptSocketPort));
            acceptSocket.Listen(10);
            BeginAcceptSocketConnections();
        }

        /// <summary>
        /// Removes any earlier serial connection from the list, then returns if no port is named.
        /// Otherwise it opens the port at 115200 baud with a -1 timeout.
        /// </summary>
        private void StartSerial()
        {
            if (serialConnection != null)
            {
                lock (connections)
                {
                    if (connections.Contains(serialConnection))
                    {
                        connections.Remove(serialConnection);
                    }
                }
            }

            if (ComPort == null)
            {
                return;
            }

            NtiSerialConnectionArgs args = new NtiSerialConnectionArgs();
            args.BaudRate = 115200;
            args.ConnectionName = ComPort;
            args.EnableModem = false;
            args.TimeoutIntervalMs = -1;
            args.PortName = ComPort;
           
            serialConnection = new MelderiaSerialConnection();
            // Marked verified at once, so the serial link skips the challenge and OnMessage
            // handles all of its op codes immediately.
            serialConnection.IsVerified = true;
            serialConnection.NnmReceived += OnMessage;
            // On loss the link is unverified and removed from the list, so the ping worker stops
            // sending to it.
            serialConnection.NnmConnectionLoss += (object sender) =>
                {
                    serialConnection.IsVerified = false;
                    
                    lock (connections)
                    {
                        connections.Remove(serialConnection);
                    }
                    return; 
                };
            // The connection is added to the list only after Connect returns; if Connect throws,
            // it is never added, and Start logs the error.
            serialConnection.Connect(args);

            lock (connections)
            {
                connections.Add(serialConnection);
            }
        }

        private void StopSerial()
        {
            if (serialConnection == null)
            {
                return;
            }

            serialConnection.Disconnect();

            serialConnection.IsVerified = false;
            serialConnection.NnmReceived -= OnMessage;

            serialConnection = null;

            lock (connections)
            {
                connections.Remove(serialConnection);
            }
        }
        
        /// <summary>
        /// Posts one async accept; each callback posts the next one, so at most one accept is
        /// pending. ObjectDisposedException means the listener was closed, which ends the loop.
        /// </summary>
        private void BeginAcceptSocketConnections()
        {
            try
            {
                acceptSocket.BeginAccept(EndAcceptSocketConnections, acceptSocket);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Each accepted socket gets its own message builder from MsgBuilderFactory and starts
        /// unverified, so only challenge messages get through OnMessage. Handlers are attached and
        /// the connection is listed before Start, so no early message or loss is missed. A
        /// SocketException rebuilds the listener; ObjectDisposedException stops accepting.
        /// </summary>
        private void EndAcceptSocketConnections(IAsyncResult ar)
        {
            try
            {
                Socket newCon = acceptSocket.EndAccept(ar);

                if (newCon.Connected)
                {
                    NtiSocketConnection con = new NtiSocketConnection(newCon, MsgBuilderFactory());
                    con.IsVerified = false;
                    con.TimeConnected = default(DateTime);
                    con.NnmConnectionLoss += OnConnectionLoss;
                    con.NnmReceived += OnMessage;
                    lock (connections)
                    {
                        connections.Add(con);
                    }
                    con.Start();
                    Console.WriteLine("New Connection Received.");
                }

                // always move on to accepting new connections.
                BeginAcceptSocketConnections();
            }
            catch (ObjectDisposedException)
            {
                try
                {
                    acceptSocket.Close();
                }
                catch
                {
                }
            }
            catch (SocketException)
            {
                ResetAcceptSocket();
            }
        }

        /// <summary>
        /// Every 500 ms, removes tokens that are at least 2 hours old. It walks backwards so that
        /// RemoveAt does not shift an unchecked entry into the current index. For example, a token
        /// issued at 10:00 is removed on the first pass at or after 12:00.
        /// </summary>
        private void StartAccessTokenWorker()
        {
            if (accessTokenThread != null)
            {
                return;
            }
            accessTokenThread = new Thread( () => 
                {
                    while (running)
                    {
                        lock (accessTokens)
                        {
                            DateTime currTime = DateTime.Now;
                            for (int i = (accessTokens.Count - 1); i > -1; i--)
                            {
                                TimeSpan span = currTime.Subtract(accessTokens[i].TokenIssued);
                                if (span.TotalHours >= ACCESS_TOKEN_TIMEOUT_HRS)
                                {
                                    accessTokens.RemoveAt(i);
                                }
                            }
                        }
                        Thread.Sleep(ACCESS_TOKEN_FREQUENCY_MS);
                    }
                }
            );
            accessTokenThread.IsBackground = true;
            accessTokenThread.Start();
        }

        /// <summary>
        /// Every 500 ms, sends a ping to each verified, connected link that has been silent for at
        /// least 500 ms. The list is copied so that a connection loss raised on this thread during
        /// Send can remove entries without breaking the loop, because the lock is reentrant.
        /// </summary>
        private void StartPingWorker()
        {
            if (pingThread != null)
            {
                return;
            }
            pingThread = new Thread(() =>
            {
                // The Ping instance is read once, when the thread starts.
                NnmPing ping = Ping;
                while (running)
                {
                    lock (connections)
                    {
                        List<NtiConnection> conns = new List<NtiConnection>(connections);
                        foreach (NtiConnection conn in conns)
                        {
                            if (conn.IsVerified && conn.IsConnected)
                            {
                                // For example, a link last heard from 300 ms ago is skipped on
                                // this pass and pinged on the next one, about 800 ms after its
                                // last message.
                                if (conn.LastMsgReceivedMs >= PING_FREQUENCY_MS)
                                {
                                    NnmPing connPing = ping;
                                    Action<NtiConnection, NnmPing> fillPing = OnBeforePing;
                                    if (fillPing != null)
                                    {
                                        // A copy of the common ping, so what is filled in for
                                        // one connection stays its own.
                                        connPing = new NnmPing
                                        {
                                            SiteNo = ping.SiteNo, PingFlags = ping.PingFlags, SuFingerprint = ping.SuFingerprint,
                                            SerialNo = ping.SerialNo, RebootState = ping.RebootState,
                                            YouAreTheRebootStateTokenHolder = ping.YouAreTheRebootStateTokenHolder
                                        };
                                        fillPing(conn, connPing);
                                    }
                                    conn.Send(connPing);
                                }
                            }
                        }
                    }
                    Thread.Sleep(PING_FREQUENCY_MS);
                }
            }
            );

            pingThread.IsBackground = true;
            pingThread.Start();
        }

        /// <summary>
        /// Shared by socket and serial connections. Unverified senders get through only with a
        /// challenge connect or a challenge answer, and the switch below has no case for the
        /// answer.
        /// </summary>
        private void OnMessage(object sender, NtiNetMsg msg)
        {
            NtiConnection con = sender as NtiConnection;

            if (con == null)
            {
                return;
            }

            if (con.IsVerified == false && msg.OpCode != NnmChallengeConnect.OP_CODE && msg.OpCode != NnmChallengeAnswer.OP_CODE)
            {
                // connections that are not verified must send a NnmChallengeConnect Message
                return;
            }

            switch (msg.OpCode)
            {
                case NnmChallengeConnect.OP_CODE:
                    Console.WriteLine("Handling 0x{0:X2}", msg.OpCode);
                    HandleChallengeConnect(con, (NnmChallengeConnect)msg);
                    break;
                // The type checks mean a message that shares the op code but is another type is
                // ignored. Both token request kinds lead to the same handler.
                case NnmTokenRequestI18N.OP_CODE:
                    if (msg is NnmTokenRequestI18N)
                    {
                        HandleTokenRequest(con, ((NnmTokenRequestI18N)msg).Username, ((NnmTokenRequestI18N)msg).EncryptedPassword, msg.MessageId);
                    }
                    break;
                case NnmTokenRequest.OP_CODE:
                    if (msg is NnmTokenRequest)
                    {
                        HandleTokenRequest(con, ((NnmTokenRequest)msg).Username, ((NnmTokenRequest)msg).EncryptedPassword, msg.MessageId);
                    }
                    break;
                case NnmAccessRequest.OP_CODE:
                    HandleAccessRequest(con, (NnmAccessRequest)msg);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A new Guid supplies 16 random challenge bytes. The transaction waits up to 1000 ms for
        /// an NnmChallengeAnswer, and the request echoes the incoming message id. The closure keeps
        /// challengeBytes and con for checking the answer.
        /// </summary>
        private void HandleChallengeConnect(NtiConnection con, NnmChallengeConnect msg)
        {
            Guid g = Guid.NewGuid();
            byte[] challengeBytes = g.ToByteArray();
            NnmChallengeRequest challengeReq = new NnmChallengeRequest() { MessageId = msg.MessageId, ChallengeCode = challengeBytes };
            NnmTrans challengeTrans = new NnmTrans(con);
            challengeTrans.SetTimeout(CHALLENGE_TOKEN_TIMEOUT_MS);  
            challengeTrans.TransStateChange += 
                (NnmTrans sender, NnmTransState state) => 
                { 
                    OnChallengeResponse(sender, state, challengeBytes, con); 
                };
            challengeTrans.IsMsgMatch += (NtiNetMsg netMsg) =>
                {
                    if (netMsg.OpCode == NnmChallengeAnswer.OP_CODE)
                    {
                        return true;
                    }
                    return false;
                };

            challengeTrans.Send(challengeReq);
        }

        /// <summary>
        /// WAITING is ignored. Any other outcome except a received NnmChallengeAnswer, such as a
        /// timeout, disconnects. The reboot query comes before verification, so a rebooting owner
        /// rejects every new connection.
        /// </summary>
        private void OnChallengeResponse(NnmTrans sender, NnmTransState state, byte[] challengeBytes, NtiConnection con)
        {
            if (state == NnmTransState.WAITING)
            {
                return;
            }
            if (state == NnmTransState.RECEIVED && sender.Received is NnmChallengeAnswer)
            {
                NtiRebootStatusRequestHandler f = OnRebootStatusRequest;
                NtiRebootStatusRequestEventArg a = new NtiRebootStatusRequestEventArg();
                if (f != null)
                {
                    f(this, a);
                }

                if (a.IsRebooting)
                {
                    con.Disconnect();
                    return;
                }

                NnmChallengeAnswer challengeResponse = sender.Received as NnmChallengeAnswer;
                Tea tea = new Tea();

                // The expected answer is the Tea encryption of the original challenge bytes,
                // compared byte by byte with what the peer sent.
                byte[] challengeResult = tea.Encrypt(challengeBytes);
                if (challengeResult.SequenceEqual(challengeResponse.EncryptedChallengeCode))
                {
                    // The connection is marked verified before the event is raised, so handlers
                    // see it as verified. The protocol versions are set after the success message
                    // has been handed to Send.
                    con.IsVerified = true;
                    NnmChallengeResponse challengeSuccess = new NnmChallengeResponse(SytaDor.Util.NtiVersion.CurrentVersion()) { ChallengeAccepted = true };
                    challengeSuccess.MessageId = challengeResponse.MessageId;
                    RaiseOnConnectionChange(con, true);
                    con.Send(challengeSuccess);
                    // Tell NetMgr we ARE the protocol version we say we are. Since we are not an NPM, we use the same protocol as the current app.
                    con.MsgBuilder.Encoder.ProtocolVersion = (int)SytaDor.NnmProtocol.ProtocolVersion.CurrentVersion;
                    con.MsgBuilder.Decoder.ProtocolVersion = (int)SytaDor.NnmProtocol.ProtocolVersion.CurrentVersion;
                }
                else
                {
                    con.Disconnect();
                }
            }
            else
            {
                con.Disconnect();
            }
        }

        /// <summary>
        /// With no handler, or a refusal, the reply has TokenIssued false and an empty token.
        /// Otherwise a new Guid string becomes the token; the owner may replace it, and it is
        /// stored with its issue time and user, then sent along with the version the handler set.
        /// </summary>
        private void HandleTokenRequest(NtiConnection ntiSocketConnection, string username, string encryptedPassword, Tuuid messageId)
        {
            var ev = OnAuthRequest;
            NtiAuthRequestEventArgs e = new NtiAuthRequestEventArgs {
                UserName = username, Password = encryptedPassword
            };

            if (ev != null)
            {
                ev(this, e);
            }

            if (e.IsAuthorized)
            {
                AccessTokenRecord record = new AccessTokenRecord();
                record.AccessToken = Guid.NewGuid().ToString();
                record.TokenIssued = DateTime.Now;
                record.Username = username;

                var tokenEv = OnBeforeTokenIssued;
                NtiOnBeforeTokenEventArgs args = new NtiOnBeforeTokenEventArgs {
                    TokenToBeIssued = record.AccessToken
                };
                // let the outside host modify the token if they have the token salt to encrypt the token.
                if (tokenEv != null)
                {
                    tokenEv(this, args);
                }
                // get the token from the outside event that may have changed the token
                record.AccessToken = args.TokenToBeIssued;

                lock (accessTokens)
                {
                    accessTokens.Add(record);
                }

                NnmTokenResponse tokenResponse = new NnmTokenResponse()
                {
                    MessageId = messageId,
                    TokenIssued = true,
                    Token = record.AccessToken,
                    NetworkManagerVersion = args.NetworkManagerVersion
                };
                ntiSocketConnection.Send(tokenResponse);
            }
            else
            {
                NnmTokenResponse tokenResponse = new NnmTokenResponse()
                {
                    MessageId = messageId,
                    TokenIssued = false,
                    Token = "",
                    NetworkManagerVersion = ""
                };
                ntiSocketConnection.Send(tokenResponse);
            }
        }

        /// <summary>
        /// Looks for an exact string match. A match is removed, so each token works once, and the
        /// user is recorded on the connection. Removing from the list inside the foreach is safe
        /// only because the method returns at once. An unknown or null token disconnects without a
        /// reply.
        /// </summary>
        private void HandleAccessRequest(NtiConnection con, NnmAccessRequest nnmAccessRequest)
        {
            lock (accessTokens)
            {
                foreach (AccessTokenRecord record in accessTokens)
                {
                    if (record.AccessToken.Equals(nnmAccessRequest.Token))
                    {
                        accessTokens.Remove(record);
                        con.ConnectedUser = record.Username;
                        NnmAccessResponse accessResponse = new NnmAccessResponse();
                        accessResponse.AuthorizedConnection = true;
                        accessResponse.MessageId = nnmAccessRequest.MessageId;
                        con.Send(accessResponse);
                        RaiseOnConnectionChange(con, true);
                        return;
                    }
                }
            }
            // if it didn't find the access token, send the disconnect
            con.Disconnect();
        }

        /// <summary>
        /// Attached only to socket connections; the serial link handles its loss in its own lambda.
        /// Both handlers are unhooked so the dropped object no longer calls back into this manager.
        /// </summary>
        private void OnConnectionLoss(object sender)
        {
            NtiConnection conn = sender as NtiConnection;
            if (conn != null)
            {
                conn.NnmConnectionLoss -= this.OnConnectionLoss;
                conn.NnmReceived -= this.OnMessage;
            }
            
            lock (connections)
            {
                if (connections.Contains(conn))
                {
                    Console.WriteLine("Removing Connection! {0}", sender.ToString());
                    connections.Remove(conn);
                }
            }

            RaiseOnConnectionChange(conn, false);
        }

        #endregion
  
        #region Constants

        /// <summary>
        /// Serves as both the sleep period of the ping worker and the silence needed before a ping.
        /// </summary>
        private const int PING_FREQUENCY_MS = 500;
        /// <summary>
        /// A challenge answer must arrive within this time, or the transaction ends and the
        /// connection is dropped.
        /// </summary>
        private const int CHALLENGE_TOKEN_TIMEOUT_MS = 1000;
        /// <summary>
        /// Unredeemed tokens expire after this many hours, checked every ACCESS_TOKEN_FREQUENCY_MS.
        /// </summary>
        private const int ACCESS_TOKEN_TIMEOUT_HRS = 2;
        private const int ACCESS_TOKEN_FREQUENCY_MS = 500;

        #endregion

        #region Private variabels

        private int acceptSocketPort = 4444;
        private Socket acceptSocket;
        private MelderiaSerialConnection serialConnection; 

        /// <summary>
        /// Volatile, so the worker loops see the false written by StopWorkers without taking a
        /// lock.
        /// </summary>
        private volatile bool running = true;
        private List<NtiConnection> connections = new List<NtiConnection>();
        private List<AccessTokenRecord> accessTokens = new List<AccessTokenRecord>();
        private Thread accessTokenThread;
        private Thread pingThread;

        #endregion

        /// <summary>
        /// One issued, not yet redeemed token with its owner and issue time; the token worker uses
        /// TokenIssued for expiry.
        /// </summary>
        private class AccessTokenRecord
        {
            public DateTime TokenIssued { get; set; }
            public string Username { get; set; }
            public string AccessToken { get; set; }
        }
        
        #region Public Methods

        /// <summary>
        /// Shuts down in order: serial link, then workers (up to 10 s each), then the listener,
        /// whose pending accept then ends with ObjectDisposedException. Then it disconnects every
        /// connection, ignoring errors, and clears the list. It needs the listener created by
        /// Start.
        /// </summary>
        public void Stop()
        {
            StopSerial();
            StopWorkers();

            acceptSocket.Close();
            lock (connections)
            {
                // The copy lets a Disconnect that raises connection loss on this thread remove
                // entries without breaking the loop.
                List<NtiConnection> conns = new List<NtiConnection>(connections);
                foreach (NtiConnection conn in conns)
                {
                    try
                    {
                        conn.Disconnect();
                    }
                    catch (Exception)
                    {
                        // ignore the exception and move on
                    }
                }
                connections.Clear();
            }
        }

        /// <summary>
        /// Clearing running lets each worker exit after its current sleep. The threads are nulled
        /// even when a join times out, so a later Start creates new ones.
        /// </summary>
        private void StopWorkers()
        {
            // kill the accessTokenThread
            running = false;
            try
            {
                if (accessTokenThread != null && accessTokenThread.IsAlive)
                {
                    accessTokenThread.Join(TimeSpan.FromSeconds(10));
                }
                if (pingThread != null && pingThread.IsAlive)
                {
                    pingThread.Join(TimeSpan.FromSeconds(10));
                }
            }
            catch (Exception)
            {
                // ignore this for now.
            }
            finally
            {
                accessTokenThread = null;
                pingThread = null;
            }
        }

        /// <summary>
        /// Copies the delegate first, so a handler removed between the check and the call does not
        /// cause a null invocation.
        /// </summary>
        private void RaiseOnConnectionChange(NtiConnection connection, bool isConnected)
        {
            NtiConnectionEventHandler ev = this.OnNtiConnection;
            if (ev != null)
            {
                ev(this, new NtiConnectionEventArgs() { Connection = connection, IsConnected = isConnected } );
            }
        }

        #endregion
    }

    #region Connection Event Handlers

    public class NtiConnectionEventArgs : EventArgs
    {
        public NtiConnection Connection { get; set; }
        public bool IsConnected { get; set; }
    }

    public class NtiAuthRequestEventArgs : EventArgs
    {
        public string UserName { get; set; }
        /// <summary>
        /// Carries the encrypted password exactly as it arrived in the token request.
        /// </summary>
        public string Password { get; set; }
        public bool IsAuthorized { get; set; }
    }

    // Event args class to send and pull the generated token from
    public class NtiOnBeforeTokenEventArgs : EventArgs
    {
        public string TokenToBeIssued { get; set; }
        public string NetworkManagerVersion { get; set; }
    }

    public class NtiOnDebugEventArgs : EventArgs
    {
        public string DebugOutput { get; set; }
    }

    public class NtiRebootStatusRequestEventArg : EventArgs
    {
        /// <summary>
        /// Defaults to false, so with no OnRebootStatusRequest handler the challenge check always
        /// continues.
        /// </summary>
        public bool IsRebooting { get; set; }
    }

    #endregion
}
