/*
 * Wraps a single device connection and drives its login handshake, keeping the results so the rest
 * of the app can query them. Connect attaches a transport (created from Args by MakeConnection
 * when none was injected), subscribes to its message and loss events and sends a challenge
 * connect. Incoming messages are dispatched by opcode to handlers that answer the challenge,
 * present or request a security token, and move the status through ChangeStatus, which raises
 * ConnStatusChanged. Once authenticated, DoInitialDownloads fills the site info cache, the last
 * known user role and the alerts and alarms under monitor locks. Args and UserLoginArgs must be
 * set before Connect, and authentication must finish before the downloads return anything.
 */
using System;
using System.Collections.Generic;
using SytaDor;
using SytaDor.auth;
using SytaDor.Encryption;
using SytaDor.Configuration;
using SytaDor.Util;
using SytaDor.Compression;
using SytaDor.AlertsAlarms;
using SytaDor.UserRole;
using DeviceTypeEnum = SytaDor.Util.ComEnum.DeviceTypeEnum;

namespace SytaDor.Connections
{
    /// <summary>
    /// Handshake flags are volatile and the downloaded role, alerts and alarms sit behind monitor
    /// locks, so a property read from another thread sees the latest value that the message
    /// handlers or the download methods wrote.
    /// </summary>
    public class NtiNetConnection
    {
        #region Events
        /// <summary>
        /// Event sent when the underlying network connection status changes.
        /// </summary>
        public event NetConStatusChangedHandler ConnStatusChanged;

        /// <summary>
        /// Event fired when the last known controller alerts or repeater alarms are updated.
        /// </summary>
        public event EventHandler AlertsAlarmsUpdated;

        /// <summary>
        /// Event fired after initial downloads attempt has been made.
        /// </summary>
        public event EventHandler InitialDownloadsAttempted;
        #endregion
        #region Member Variables
        /// <summary>
        /// Minimum NTI version that supports alerts and alarms.
        /// </summary>
        private const long DRARIZA_MINIMUM_VERISON_SUPPORTING_ALERTS_ALARMS = 1103890743398;
        /// <summary>
        /// Compared with SiteInfoCache.NtiVersion only when DeviceType is XRT; the constant above
        /// is used only for DRARIZA.
        /// </summary>
        private const long XRT_MINIMUM_VERISON_SUPPORTING_ALERTS_ALARMS = 72344583759331328;
        /// <summary>
        /// An empty string means no token is held: HandleNnmChallengeResponse then asks for one
        /// with SendTokenRequest instead of sending an access request. It is filled from an issued
        /// token response and emptied again by ResetConnectionVars.
        /// </summary>
        public string SecurityToken = "";
        /// <summary>
        /// Filled from the token response; while it is empty, IsNmUpdateRequired always returns
        /// false.
        /// </summary>
        public string NmVersion = "";
        public string BuildVersion = String.Empty;
        public string BuildBranch = String.Empty;
        /// <summary>
        /// Case-sensitive substring that IsCorrectControllerType looks for inside a received token.
        /// </summary>
        private const string strTORRIRIX = "TORRIRIX";
        #endregion
        #region internal vars
        /// <summary>
        /// Changed only through ChangeStatus, except in the constructor that takes an NncStatus,
        /// which assigns it directly and raises no event.
        /// </summary>
        private NncStatus status = NncStatus.Idle;
        /// <summary>
        /// DateTime.MinValue marks "not yet set". It is set once by the first Connect that has a
        /// transport and is never cleared by ResetConnectionVars, while connectionStartTime goes
        /// back to MinValue on every reset or successful Disconnect.
        /// </summary>
        private DateTime firstConnectionAttempt = DateTime.MinValue;
        private DateTime connectionStartTime = DateTime.MinValue;
        /// <summary>
        /// Incremented on every Connect call, including those made by DoRetry and those that fail
        /// to create a transport. It is not reset anywhere in this class.
        /// </summary>
        private int attemptCount;

        /// <summary>
        /// While true, HandleNnmTokenResponse ignores every token response; ResetConnectionVars
        /// sets it back to false.
        /// </summary>
        private volatile bool isTokenRenewal;
        private volatile bool isAuthenticated;
        private volatile bool isConnectionAttempted;
        private volatile bool isDownloadsAttempted;
        private volatile bool isOutOfNetwork;
        /// <summary>
        /// Set by PrepareForReconnect and not cleared by ResetConnectionVars. While true, a newly
        /// issued token is followed by an access request instead of marking the connection
        /// authenticated directly.
        /// </summary>
        private volatile bool isReconnect;

        private object lockCachedSiteConfig = new object();
        private object lockLastKnownNtiInfo = new object();
        private object lockLastKnownXrtInfo = new object();

        /// <summary>
        /// Allows access to cached NTI site information, like mode and firmware.
        /// </summary>
        public NtiSiteInfoCache SiteInfoCache;

        /// <summary>
        /// Cached reboot state as reported by the NTI device pings.
        /// </summary>
        public NtiSiteRebootState CachedRebootState;

        /// <summary>
        /// Arguments describing how to reach the NTI device.
        /// </summary>
        public NtiSingleConnectionArgs Args;

        /// <summary>
        /// Either injected through a constructor or created by MakeConnection. Connect adds this
        /// object's handlers to its events, and ResetConnectionVars and DoRetry remove them so that
        /// repeated connects do not stack duplicate handlers.
        /// </summary>
        private NtiConnection connection;

        /// <summary>
        /// Credentials of the user logging in.
        /// </summary>
        public UserArgs UserLoginArgs;
        #endregion
        #region NEW STUFF
        #region Public Properties
        /// <summary>
        /// Hold a reference to the app's (DRARIZA/XRT) configuration manager
        /// so the app can call SaveChanges when it's done/destroyed.
        /// </summary>
        /// <see cref="SytaDor.Configuration.ConfigMgr"/>
        public virtual ConfigMgr ConfigurationManager { get; private set; }

        /// <summary>
        /// The device type backing this connection. Defaults to DRARIZA.
        /// </summary>
        public DeviceTypeEnum DeviceType {
            get;
            private set;
        }

        /// <summary>
        /// The last known user role as known at the time of the initial downloads.
        /// We will not recieve any user role updates until the reconnect occurs
        /// and the new connection's downloads are complete.
        /// </summary>
        private SytaDor.UserRole.UserRolesEnum lastKnownUserRole = UserRolesEnum.Monitor;
        /// <summary>
        /// Guards lastKnownUserRole for the getter below, for UpdateUserRole and for
        /// ResetConnectionVars.
        /// </summary>
        private object lockLastKnowUserRole = new object();
        /// <summary>
        /// Monitor.Enter with a lockTaken flag lets the finally block release the lock only if it
        /// was really acquired. The value stays Monitor after construction or reset until
        /// UpdateUserRole gets a signed role response.
        /// </summary>
        public SytaDor.UserRole.UserRolesEnum LastKnowUserRole {
            get {
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(lockLastKnowUserRole, ref lockTaken);
                    return lastKnownUserRole;
                }
                finally {
                    if (lockTaken) System.Threading.Monitor.Exit(lockLastKnowUserRole);
                }
            }
        }

        /// <summary>
        /// The last known controller alerts as known at the time of the initial
        /// downloads.
        /// We will not recieve any updates until the reconnect occurs and the
        /// downloads are complete.
        /// </summary>
        private NtiAlarmsAlertsContainer lastKnownControllerAlerts = null;
        /// <summary>
        /// Also guards lastKnownRepeaterAlarms, so the controller alerts and the repeater alarms
        /// are always replaced together and a reader never sees one new and one old.
        /// </summary>
        private object lockLastKnownControllerAlerts = new object();
        /// <summary>
        /// Null until UpdateAlertsAlarms stores a response, and null again after any failed or
        /// gated update or a reset.
        /// </summary>
        public NtiAlarmsAlertsContainer LastKnownControllerAlerts {
            get {
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(lockLastKnownControllerAlerts, ref lockTaken);
                    return lastKnownControllerAlerts;
                }
                finally {
                    if (lockTaken) System.Threading.Monitor.Exit(lockLastKnownControllerAlerts);
                }
            }
        }

        /// <summary>
        /// The last known repeater alarms as known at the time of the initial
        /// downloads.
        /// We will not recieve any updates until the reconnect occurs and the
        /// downloads are complete.
        /// </summary>
        private List<NtiRepeaterAlarm> lastKnownRepeaterAlarms = new List<NtiRepeaterAlarm>();
        /// <summary>
        /// Takes the same lock as the controller alerts. Every write in this class stores either a
        /// response list or a new empty list here. Only the reading of the reference is locked: the
        /// caller gets the stored list instance itself, and later use of it is not protected.
        /// </summary>
        public List<NtiRepeaterAlarm> LastKnownRepeaterAlarms {
            get {
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(lockLastKnownControllerAlerts, ref lockTaken);
                    return lastKnownRepeaterAlarms;
                }
                finally {
                    if (lockTaken) System.Threading.Monitor.Exit(lockLastKnownControllerAlerts);
                }
            }
        }

        /// <summary>
        /// Allows access to the current networked status.
        /// </summary>
        public NncStatus Status { get { return status; } }

        /// <summary>
        /// Timestamp when we first attemped to connect to the current NTI device.
        /// </summary>
        public DateTime FirstConnectionAttempt { get { return firstConnectionAttempt; } }

        /// <summary>
        /// Timestamp of when the current connection attempt was started.
        /// </summary>
        public DateTime ConnectionStartTime { get { return connectionStartTime; } }

        /// <summary>
        /// The number of times we attemped to connect and then reconnect to the
        /// current NTI device.
        /// </summary>
        public int AttemptCount { get { return attemptCount; } }

        /// <summary>
        /// Protocol Version reported by the NTI device.
        /// </summary>
        public int ProtocolVersion;
        /// <summary>
        /// Build number reported by the NTI device will be registered here.
        /// </summary>
        public int BuildNumber;

        /// <summary>
        /// Whether we've been authenticated for the first time with the current network device.
        /// </summary>
        public bool IsAuthenticated { 
            get { return isAuthenticated; } 
            set { isAuthenticated = value; } 
        }

        /// <summary>
        /// Whether we've made at least one connection attempt to the NTI device.
        /// </summary>
        public bool IsConnectionAttempted {
            get { return isConnectionAttempted; }
        }

        /// <summary>
        /// Whether we've made at least one attempt to download the initial set of data
        /// after connecting to the NTI device.
        /// </summary>
        public bool IsDownloadsAttempted {
            get { return isDownloadsAttempted; }
        }

        /// <summary>
        /// Whether the connected controller supports alerts and alarms
        /// </summary>
        public bool IsSupportsAlertsAlarms {
            // Alerts and alarms depend on the device family. XRT needs only its own minimum
            // version; DRARIZA also needs a Primary role or a Normal state. TORRIRIX and any other type
            // always get false.
            get { 
                bool isSupportAlertsAlarms = false;
                
                if (this.DeviceType == DeviceTypeEnum.XRT) {
                    if (SiteInfoCache.NtiVersion >= XRT_MINIMUM_VERISON_SUPPORTING_ALERTS_ALARMS) {
                        isSupportAlertsAlarms = true;
                    }
                }
                else if (this.DeviceType == DeviceTypeEnum.DRARIZA) {
                    // The version must be at least the DRARIZA minimum. After that, either a
                    // Primary failover role or a FailoverState.Active state is enough, so a Backup
                    // controller that is Active also qualifies.
                    if (SiteInfoCache.NtiVersion >= DRARIZA_MINIMUM_VERISON_SUPPORTING_ALERTS_ALARMS) {
                        // ACM 2594 Allow conditional running of TORRIRIX connection
                        if (SiteInfoCache.Role == Failover.FailoverRole.Primary || SiteInfoCache.State == Failover.FailoverState.Active) {
                            isSupportAlertsAlarms = true;
                        }
                    }
                }

                return isSupportAlertsAlarms;
            }
        }

        /// <summary>
        /// Indicates network device is out of network.
        /// </summary>
        public bool IsOutOfNetwork {
            get { return isOutOfNetwork; } 
            set { isOutOfNetwork = value; } 
        }
        /// <summary>
        /// check recommended software version
        /// </summary>
        /// <param name="localNmVersion"></param>
        /// <returns></returns>
        public bool IsNmUpdateRequired(NtiVersion localNmVersion)
        {
            // Forwards only the buildVersion field of the local version to the string overload.
            return IsNmUpdateRequired(localNmVersion.buildVersion);
        }
        /// <summary>
        ///  check  recommended software version
        /// </summary>
        /// <param name="localNmVersion"></param>
        /// <returns></returns>
        public bool IsNmUpdateRequired(String localNmVersion)
        {
            // Returns true only when the device has reported an NmVersion and NmComparer finds the
            // local version neither equal to nor greater than it. With NmVersion empty, for
            // example before a token arrives or after a reset, the answer is always false.
            bool IsUpdateRequired = false;
            NmComparer comp = new NmComparer();
            if ((!String.IsNullOrEmpty(this.NmVersion)) && !comp.IsVersionEqualOrGreater(localNmVersion, this.NmVersion))
                IsUpdateRequired = true;
            return IsUpdateRequired;
        }
        /// <summary>
        /// Networked product is authenticated and configured, but
        /// not  necessarily in network
        /// </summary>
        public bool IsAuthenticatedAndConfigured {
            get {
                // UpdateAlertsAlarms uses this as one of its gates for non-XRT devices, so
                // clearing the site cache or marking the device out of network also stops alert
                // downloads.
                bool bret = false;
                // The second branch holds the same test plus an TORRIRIX check, so it only ever repeats
                // the first result.
                if (IsAuthenticated && SiteInfoCache.IsCached && !isOutOfNetwork)
                    bret = true;
                else if ((this.Args.Device == DeviceTypeEnum.TORRIRIX) && IsAuthenticated && SiteInfoCache.IsCached && !isOutOfNetwork)
                    bret = true ;
                return bret;
            }
        }
        /// <summary>
        /// The underlying networking connection object.
        /// </summary>
        public NtiConnection Con {
            get { return connection; }
        }
        #endregion
        #endregion
        #region Public Methods
        /// <summary>
        /// Starts with no transport, so the first Connect creates one from Args through
        /// MakeConnection.
        /// </summary>
        public NtiNetConnection(DeviceTypeEnum deviceType) :
            this(null, deviceType) { }
        /// <summary>
        /// The NTI network connection. Encapsulates connection handling,
        /// authentication and data access.
        /// </summary>
        /// <param name="ntiCon">
        /// NTI device connection to be wrapped.
        /// This is an indirect way to support in-memory connections without 
        /// excessive high-level refactoring.
        /// </param>
        public NtiNetConnection(NtiConnection ntiCon, DeviceTypeEnum deviceType) {
            // Both caches receive this instance. The XRT status change below runs during
            // construction, so no ConnStatusChanged handler can be attached yet and status simply
            // starts at Connected. Because ChangeStatus refuses WaitFor states once Connected, the
            // later WaitForChallenge in Connect has no effect for XRT.
            this.SiteInfoCache = new NtiSiteInfoCache(this);
            CachedRebootState = new NtiSiteRebootState(this);
            this.DeviceType = deviceType;
            // no extra handshake needed with an XRT device
            if (deviceType == DeviceTypeEnum.XRT) {
                ChangeStatus(NncStatus.Connected);
            }
                     
            // Assigns and tests in one expression. The device type is copied into both the decoder
            // and the encoder so that messages are built and parsed for this device family.
            if ((connection = ntiCon) != null) {
                connection.MsgBuilder.Decoder.DeviceType = DeviceType;
                connection.MsgBuilder.Encoder.DeviceType = DeviceType;
            }

            this.ConfigurationManager = new ConfigMgr(this);
        }

        /// <summary>
        /// Builds an instance in a chosen status with no transport, for example one that only
        /// reports a state. Disconnected or Unauthorized also mark a connection as already
        /// attempted, so IsConnectionAttempted reads true at once.
        /// </summary>
        public NtiNetConnection(NncStatus status, DeviceTypeEnum deviceType) {
            this.SiteInfoCache = new NtiSiteInfoCache(this);
            CachedRebootState = new NtiSiteRebootState(this);
            this.DeviceType = deviceType;
            this.status = status;
            if (status == NncStatus.Disconnected || status == NncStatus.Unauthorized) {
                isConnectionAttempted = true;
            }
            this.ConfigurationManager = new ConfigMgr(this);
        }

        /// <summary>
        /// This constructor creates neither SiteInfoCache nor ConfigurationManager. DeviceType
        /// keeps its default enum value, and that value is what the encoder and decoder receive.
        /// </summary>
        public NtiNetConnection(NtiConnection con) {
            connection = con;
            CachedRebootState = new NtiSiteRebootState(this);
            if (connection != null) {
                connection.MsgBuilder.Decoder.DeviceType = DeviceType;
                connection.MsgBuilder.Encoder.DeviceType = DeviceType;
            }
        }

        // NOTE:  target MUST be set and non-null, before calling!
        public bool Connect() {
            // Returns true only when the transport's Connect succeeds. Authentication itself
            // finishes later, in the message handlers.
            bool connected = false;

            attemptCount++;
            // A transport is created only when none exists. When Args is null, MakeConnection
            // returns false and connection stays null, so the attempt is counted and flagged but
            // nothing is sent.
            if (connection == null && MakeConnection()) {
                connection.BumpTimeout();
            }

            if (connection != null) {
                if (firstConnectionAttempt == DateTime.MinValue) {
                    firstConnectionAttempt = DateTime.Now;
                }
                connectionStartTime = DateTime.Now;
                // Set before the handlers are attached and the challenge is sent, so that any
                // status change raised by a reply comes after this one.
                ChangeStatus(NncStatus.WaitForChallenge);
                // Added on every call. A handler added twice would run twice per message, which is
                // why DoRetry and ResetConnectionVars remove it first. Removing with a new
                // delegate works because delegates to the same method on the same target compare
                // equal.
                connection.NnmReceived += new NnmHandler(con_NnmReceived);
                connection.NnmConnectionLoss += new NnmConnectionStatus(con_NnmConnectionLoss);
                try {
                    // On failure or an exception, only the transport is disconnected. This
                    // object's status stays WaitForChallenge unless the transport raises its
                    // connection-loss event, and the exception is swallowed, so the caller just
                    // sees false.
                    connected = connection.Connect(Args);
                    if (connected) {
                        SendChallengeConnect();
                    }
                    else {
                        connection.Disconnect();
                    }
                }
                catch (Exception) {
                    connection.Disconnect();
                }
            }
            // Set whatever the outcome, including when no transport could be created.
            isConnectionAttempted = true;
            return connected;
        }

        /// <summary>
        /// Resets all member values that pertain to a particular connection attempt.
        /// Allows an existing NtiNetConnection object to be reused for
        /// a fresh NtiNetConnection.Connect() attempt.
        /// Clears:
        /// ConnectionStartTime, SiteInfoCache, isTokenRenewal, isAuthenticated,
        /// isConnectionAttempted, isDownloadsAttempted.
        /// </summary>
        public void PrepareForReconnect() {
            // Afterwards, the next issued token response leads to an access request, and only an
            // authorized access response marks the connection authenticated.
            ResetConnectionVars();
            isReconnect = true;
        }

        /// <summary>
        /// Leaves status, attemptCount, firstConnectionAttempt, ProtocolVersion and the build
        /// fields untouched. Only the per-attempt state is cleared, and the cached role, alerts and
        /// alarms are cleared under the same locks their getters use.
        /// </summary>
        private void ResetConnectionVars() {
            if (connection != null) {
                connection.NnmReceived -= new NnmHandler(con_NnmReceived);
                connection.NnmConnectionLoss -= new NnmConnectionStatus(con_NnmConnectionLoss);
            }
            connectionStartTime = DateTime.MinValue;
            SiteInfoCache.Clear();
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(lockLastKnowUserRole, ref lockTaken);
                lastKnownUserRole = UserRolesEnum.Monitor;
            }
            finally {
                if (lockTaken) System.Threading.Monitor.Exit(lockLastKnowUserRole);
            }
            lockTaken = false;
            try {
                System.Threading.Monitor.Enter(lockLastKnownControllerAlerts, ref lockTaken);
                lastKnownControllerAlerts = null;
                lastKnownRepeaterAlarms = new List<NtiRepeaterAlarm>();
            }
            finally {
                if (lockTaken) System.Threading.Monitor.Exit(lockLastKnownControllerAlerts);
            }
            isTokenRenewal = false;
            isAuthenticated = false;
            isConnectionAttempted = false;
            isDownloadsAttempted = false;
            isOutOfNetwork = false;
            SecurityToken = "";
            NmVersion = "";
        }

        /// <summary>
        /// Clears the reboot state and isAuthenticated, so the Update methods stop downloading. The
        /// change to Disconnected is ignored when the status is already Unauthorized.
        /// </summary>
        private void con_NnmConnectionLoss(object sender) {
            CachedRebootState.Clear();
            ChangeStatus(NncStatus.Disconnected);
            isAuthenticated = false;
        }

        /// <summary>
        /// Picks the transport class from the runtime type of Args. It returns false only when Args
        /// is null; an Args of another type leaves connection unchanged and still returns true.
        /// </summary>
        public bool MakeConnection() {
            bool success = true;

            if (Args != null) {
                if (Args is NtiModemConnectionArgs) {
                    connection = new MelderiaModemConnection();
                }
                else if (Args is NtiSerialConnectionArgs) {
                    connection = new MelderiaSerialConnection();
                }
                else if (Args is NtiSocketConnectionArgs) {
                    connection = new NtiSocketConnection();
                }

                // The device type must be set on a new transport's encoder and decoder before any
                // message is sent through it.
                if (connection != null) {
                    connection.MsgBuilder.Decoder.DeviceType = DeviceType;
                    connection.MsgBuilder.Encoder.DeviceType = DeviceType;
                }
            }
            else {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Keeps the transitions in order and raises ConnStatusChanged only for a change that is
        /// accepted. Example: after an unauthorized token, HandleNnmTokenResponse sets Unauthorized
        /// and then calls Disconnect, whose Disconnected request is dropped here, so listeners see
        /// Unauthorized as the final state.
        /// </summary>
        private void ChangeStatus(NncStatus updatedStatus) {
            if (status == updatedStatus) {
                return;
            }

            // Cannot be changed to disconnected once unauthorized
            if (status == NncStatus.Unauthorized && updatedStatus == NncStatus.Disconnected) {
                return;
            }

            // Cannot be changed to in the middle of authorization once connected
            if (status == NncStatus.Connected && (updatedStatus == NncStatus.WaitForAccessResponse ||
                                                  updatedStatus == NncStatus.WaitForChallenge ||
                                                  updatedStatus == NncStatus.WaitForChallengeResponse ||
                                                  updatedStatus == NncStatus.WaitForTokenResponse)) {

                return;
            }

            // The field is updated before the event is raised, so a handler that reads Status sees
            // the new value.
            status = updatedStatus;
 
            if (ConnStatusChanged != null) {
                this.ConnStatusChanged(this, new NetConStatusChangedEventArgs(updatedStatus));
            }
        }

        private void con_NnmReceived(object sender, NtiNetMsg msg) {
         
            // Each opcode is cast to its message class, and a message whose object type does not
            // match its opcode would throw InvalidCastException here. Opcodes not listed are
            // ignored.
            switch (msg.OpCode) {
                case 40:
                    HandleNnmPing((NnmPing)msg);
                    break;

                case 112:
                    HandleNnmChallengeRequest((NnmChallengeRequest)msg);
                    break;

                case 114:
                    HandleNnmChallengeResponse((NnmChallengeResponse)msg);
                    break;

                case 116:
                    HandleNnmTokenResponse((NnmTokenResponse)msg);
                    break;

                case 120:
                    HandleNnmAccessResponse((NnmAccessResponse)msg);
                    break;
            }
        }

        private void SendChallengeConnect() {
            // XRT devices get their own challenge connect message; every other device type gets
            // the common one.
            if (DeviceType == DeviceTypeEnum.XRT) {
                NnmXrtChallengeConnect xrtConnect = new NnmXrtChallengeConnect();
                connection.Send(xrtConnect);
            }
            else {
                NnmChallengeConnect connect = new NnmChallengeConnect();
                connection.Send(connect);
            }
        }

        private void HandleNnmPing(NnmPing msg) {
            
            NnmPong pong = new NnmPong(msg);
            
            // The pong carries a cloned copy of the ping's message id, so the two messages do not
            // share one array.
            pong.MessageId.val = (byte[])msg.MessageId.val.Clone();
            if (connection != null) {
                connection.Send(pong);
                // Each ping that is answered also extends the transport's timeout.
                connection.BumpTimeout();
            }
            
            // ProtocolVersion stays 0 until ApplyVersion runs after an accepted challenge, so
            // pings received before that never update the reboot state.
            if (ProtocolVersion >=3) {
                this.CachedRebootState.SetState(msg.RebootState, msg.YouAreTheRebootStateTokenHolder);
            }           
        }

        // Controller is prompting us to encrypt a challenge code with our key.
        // We respond with the encrypted challenge code.

        private void HandleNnmChallengeRequest(NnmChallengeRequest msg) {
            // The challenge code is encrypted with a new Tea instance and sent back. The
            // connection must already exist, which Connect guarantees before any message can
            // arrive.
            byte[] code = msg.ChallengeCode;

            NnmChallengeAnswer answer = new NnmChallengeAnswer();

            Tea tea = new Tea();
            answer.EncryptedChallengeCode = tea.Encrypt(code);

            connection.Send(answer);
        }

        // If the controller refuses the challenge, then we have the wrong key.
        // If our network manager doesn't have a security token, then we
        // will ask for one.  Otherwise we will simply respond with the
        // security token.


        private void HandleNnmChallengeResponse(NnmChallengeResponse msg) {
            // A rejected challenge sends nothing, and the status stays at WaitForChallenge. An
            // accepted one on an unauthenticated connection sends an access request when a token
            // is held, or a token request otherwise. ApplyVersion runs in both accepted cases,
            // even when already authenticated.
            if (msg.ChallengeAccepted) {
                if (!isAuthenticated) {
                    if (!"".Equals(SecurityToken)) {
                        SendAccessRequest();
                    }
                    else {
                        ChangeStatus(NncStatus.WaitForTokenResponse);
                        SendTokenRequest();
                    }
                }
                ApplyVersion(msg);
            }
        }
        /// <summary>
        /// Stores the version and build data reported by the device and hands the protocol version
        /// to both the decoder and the encoder, so later messages follow the version the device
        /// reported. The connection must be non-null.
        /// </summary>
        public void ApplyVersion(NnmChallengeResponse msg)
        {
            ProtocolVersion = msg.ProtocolVersion;
            BuildVersion = msg.BuildVersion;
            BuildNumber = msg.BuildNumber;
            BuildBranch = msg.BuildBranch;
            connection.MsgBuilder.Decoder.ProtocolVersion = ProtocolVersion;
            connection.MsgBuilder.Encoder.ProtocolVersion = ProtocolVersion;
        }
        private void SendAccessRequest() {
            // Moves to WaitForAccessResponse and then sends the held token. The reply is handled
            // by HandleNnmAccessResponse.
            ChangeStatus(NncStatus.WaitForAccessResponse);

            NnmAccessRequest access = new NnmAccessRequest();
            access.Token = SecurityToken;
            connection.Send(access);
        }

        private void HandleNnmTokenResponse(NnmTokenResponse tr) {
            // Example: with Args.Device set to TORRIRIX and an issued token that does not contain
            // that text, the token is rejected, so the status becomes Unauthorized and Disconnect
            // runs. A matching issued token on a first connect authenticates directly, without an
            // access request. On a reconnect, the new token is sent in an access request instead.
            if (!isTokenRenewal) {
                // only accept TORRIRIX tokens when the user selects TORRIRIX, and other tokens otherwise
                if (IsCorrectControllerType(tr.Token)) {
                    if (tr.TokenIssued) {
                        NmVersion = tr.NetworkManagerVersion;
                        SecurityToken = tr.Token;

                        if (!isReconnect) {
                            isAuthenticated = true;
                            ChangeStatus(NncStatus.Connected);
                        }
                        else {
                            SendAccessRequest();
                        }
                    }
                    else {
                        ChangeStatus(NncStatus.Unauthorized);
                        Disconnect();
                    }
                }
                else {
                    ChangeStatus(NncStatus.Unauthorized);
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// A token containing "TORRIRIX" is accepted only when Args.Device is TORRIRIX, and any other token
        /// only when it is not. Args must be set, and a null token would throw.
        /// </summary>
        private bool IsCorrectControllerType(string prmToken) {
            // Example: a token containing the text while Args.Device is DRARIZA returns false, and
            // the same token with Args.Device TORRIRIX returns true.
            if (prmToken.Contains(strTORRIRIX)) {
                return this.Args.Device == Util.ComEnum.DeviceTypeEnum.TORRIRIX;
            }
            else {
                return this.Args.Device != Util.ComEnum.DeviceTypeEnum.TORRIRIX;
            }
        }

        private void HandleNnmAccessResponse(NnmAccessResponse msg) {
            // A refusal ends in Unauthorized followed by Disconnect, and ChangeStatus keeps
            // Unauthorized as the reported status.
            if (!msg.AuthorizedConnection) {
                ChangeStatus(NncStatus.Unauthorized);
                Disconnect();
            }
            else {
                isAuthenticated = true;
                ChangeStatus(NncStatus.Connected);
            }
        }

        /// <summary>
        /// Returns the transport's result, or false when there is no transport, even though the
        /// status is then still set to Disconnected. Exceptions are written to the console and
        /// swallowed. isAuthenticated is cleared in every case.
        /// </summary>
        public bool Disconnect() {
            bool disconnected = false;
            try {
                if (connection != null) {

                    disconnected = connection.Disconnect();
                    if (disconnected) {
                        ChangeStatus(NncStatus.Disconnected);
                        connectionStartTime = DateTime.MinValue;
                    }
                }
                else {
                    ChangeStatus(NncStatus.Disconnected);
                    connectionStartTime = DateTime.MinValue;
                }
            }
            catch (Exception e) {
                Console.WriteLine("disconnect - ex : " + e.ToString());
            }

            isAuthenticated = false;
            return disconnected;
        }

        public bool DoRetry() {
            bool connected = false;
            if (connection != null) {
                // The handlers are removed first because Connect adds them again. Connect reuses
                // this existing transport instead of creating a new one, and the cached data and
                // flags are not reset here.
                connection.NnmReceived -= new NnmHandler(con_NnmReceived);
                connection.NnmConnectionLoss -= new NnmConnectionStatus(con_NnmConnectionLoss);
            }
            connected = Connect();
            return connected;
        }

        public bool DoInitialDownloads() {
            // Exceptions from any download are swallowed and lead to false. The attempted flag and
            // the InitialDownloadsAttempted event are set and raised on every call, whether the
            // downloads worked or not.
            bool retVal = false;
            // XRT has no user role download. TORRIRIX gets site info and user role but no alerts and
            // alarms, and the other types get all three. Success depends on the site info alone.
            if (this.DeviceType == Util.ComEnum.DeviceTypeEnum.XRT) {
                try {
                    if (UpdateNtiInfo()) {
                        retVal = true;
                        // The result of the alerts download does not affect the return value.
                        UpdateAlertsAlarms();
                    }
                }
                catch (Exception) { }
            }
            else {
                try {
                    // The TORRIRIX branch reads Args.Device rather than DeviceType. With Args null
                    // this throws inside the try, so the result is false.
                    if (this.Args.Device == Util.ComEnum.DeviceTypeEnum.TORRIRIX) {
                        if (UpdateNtiInfo()) {
                            UpdateUserRole(); // for DRARIZAConfigurator timeout
                            retVal = true;
                        }
                    }
                    else if (UpdateNtiInfo()){
                        retVal = true;
                        UpdateUserRole();
                        UpdateAlertsAlarms();
                    }
                }
                catch (Exception) { }
            }
            isDownloadsAttempted = true;
            if (InitialDownloadsAttempted != null)
                InitialDownloadsAttempted(this, EventArgs.Empty);
            return retVal;
        }

        /// <summary>
        /// Does nothing unless authenticated. A failed update clears the cache, so IsCached and the
        /// version-based properties do not keep serving data from before.
        /// </summary>
        public bool UpdateNtiInfo() {
            bool success = false;
            if (IsAuthenticated) {
                success = SiteInfoCache.Update();
                if (!success) {
                    SiteInfoCache.Clear();
                }
            }

            return success;
        }

        /// <summary>
        /// Sends a signed role request for UserLoginArgs.Username and waits for the reply through
        /// NnmTrans.SendWait. A missing reply or a reply of another type returns false and leaves
        /// the last known role unchanged.
        /// </summary>
        public bool UpdateUserRole() {
            bool success = false;
            if (IsAuthenticated) {
                NnmTrans ct = new NnmTrans(connection);
                NnmSignedUserRoleReq req = new NnmSignedUserRoleReq();
                req.userName = this.UserLoginArgs.Username;
                NtiNetMsg msg = ct.SendWait(req);
                if (msg != null) {
                    NnmSignedUserRoleResp resp = msg as NnmSignedUserRoleResp;
                    if (resp != null) {
                        bool lockTaken = false;
                        try {
                            System.Threading.Monitor.Enter(lockLastKnowUserRole, ref lockTaken);
                            lastKnownUserRole = resp.AccessUserRole;
                        }
                        finally {
                            if (lockTaken) System.Threading.Monitor.Exit(lockLastKnowUserRole);
                        }
                        success = true;
                    }
                }
            }
            return success;
        }
        public bool UpdateAlertsAlarms() {
            bool success = false;
            // XRT skips the authentication, configuration and version gates. For other devices,
            // failing a gate clears the stored alerts and alarms. AlertsAlarmsUpdated is raised on
            // every path, including the clearing ones.
            if (this.DeviceType == Util.ComEnum.DeviceTypeEnum.XRT || (IsAuthenticatedAndConfigured && IsSupportsAlertsAlarms)) { // ACM 2594 
                NnmTrans ct = new NnmTrans(connection);
                SytaDor.AlertsAlarms.NnmAlertsAlarmsRequest request = new SytaDor.AlertsAlarms.NnmAlertsAlarmsRequest();
                SytaDor.AlertsAlarms.NnmAlertsAlarmsResponse resp = ct.SendWait(request) as SytaDor.AlertsAlarms.NnmAlertsAlarmsResponse;
                if (resp != null) {
                    bool lockTaken = false;
                    try {
                        System.Threading.Monitor.Enter(lockLastKnownControllerAlerts, ref lockTaken);
                        // The lists from the response are stored as references, not copied.
                        lastKnownControllerAlerts = resp.ControllerFaults;
                        lastKnownRepeaterAlarms = resp.RepeaterAlarms;
                    }
                    finally {
                        if (lockTaken) System.Threading.Monitor.Exit(lockLastKnownControllerAlerts);
                    }
                    success = true;
                }
                else {
                    bool lockTaken = false;
                    try {
                        System.Threading.Monitor.Enter(lockLastKnownControllerAlerts, ref lockTaken);
                        lastKnownControllerAlerts = null;
                        lastKnownRepeaterAlarms = new List<NtiRepeaterAlarm>();
                    }
                    finally {
                        if (lockTaken) System.Threading.Monitor.Exit(lockLastKnownControllerAlerts);
                    }
                }
            }
            else {
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(lockLastKnownControllerAlerts, ref lockTaken);
                    lastKnownControllerAlerts = null;
                    lastKnownRepeaterAlarms = new List<NtiRepeaterAlarm>();
                }
                finally {
                    if (lockTaken) System.Threading.Monitor.Exit(lockLastKnownControllerAlerts);
                }
            }
            if (this.AlertsAlarmsUpdated != null)
                AlertsAlarmsUpdated(this, EventArgs.Empty);
            return success;
        }
        /// <summary>
        /// A cancellable form of the update: a single attempt with a timeout value of 3000, waiting
        /// on an event that the transaction handler sets on either TIMEOUT or RECEIVED. When the
        /// gates fail, nothing is cleared and no event is raised, unlike the overload above.
        /// </summary>
        public bool UpdateAlertsAlarms(System.Threading.CancellationToken ct) {
            bool success = false;
            if (this.DeviceType == Util.ComEnum.DeviceTypeEnum.XRT || (IsAuthenticatedAndConfigured && IsSupportsAlertsAlarms)) { //ACM 2594
                try {
                    System.Threading.ManualResetEventSlim mres = new System.Threading.ManualResetEventSlim(false);
                    NnmTrans transTrans = new NnmTrans(connection);
                    transTrans.MaxAttempts = 1;
                    transTrans.SetTimeout(3000);
                    SytaDor.AlertsAlarms.NnmAlertsAlarmsRequest request = new SytaDor.AlertsAlarms.NnmAlertsAlarmsRequest();
                    TransStateHandler tsh = ((NnmTrans sender, NnmTransState transState) => {
                        switch (transState) {
                            case NnmTransState.TIMEOUT:
                                mres.Set();
                                break;
                            case NnmTransState.RECEIVED:
                                mres.Set();
                                break;
                        }
                    });
                    transTrans.TransStateChange += tsh;
                    transTrans.Send(new SytaDor.AlertsAlarms.NnmAlertsAlarmsRequest());
                    // Cancellation during the wait throws OperationCanceledException, which is
                    // caught at the end, so the method returns false without touching the cache or
                    // raising AlertsAlarmsUpdated.
                    mres.Wait(ct);
                    if (!ct.IsCancellationRequested) {
                        // After a timeout or an unexpected reply, Received is not an
                        // NnmAlertsAlarmsResponse, so the stored alerts and alarms are cleared.
                        SytaDor.AlertsAlarms.NnmAlertsAlarmsResponse resp = transTrans.Received as SytaDor.AlertsAlarms.NnmAlertsAlarmsResponse;
                        if (resp != null) {
                            bool lockTaken = false;
                            try {
                                System.Threading.Monitor.Enter(lockLastKnownControllerAlerts, ref lockTaken);
                                lastKnownControllerAlerts = resp.ControllerFaults;
                                lastKnownRepeaterAlarms = resp.RepeaterAlarms;
                            }
                            finally {
                                if (lockTaken) System.Threading.Monitor.Exit(lockLastKnownControllerAlerts);
                            }
                            success = true;
                        }
                        else {
                            bool lockTaken = false;
                            try {
                                System.Threading.Monitor.Enter(lockLastKnownControllerAlerts, ref lockTaken);
                                lastKnownControllerAlerts = null;
                                lastKnownRepeaterAlarms = new List<NtiRepeaterAlarm>();
                            }
                            finally {
                                if (lockTaken) System.Threading.Monitor.Exit(lockLastKnownControllerAlerts);
                            }
                        }
                    }
                    // The handler is removed and the transaction stopped before
                    // AlertsAlarmsUpdated is raised.
                    transTrans.TransStateChange -= tsh;
                    transTrans.Stop();
                    if (this.AlertsAlarmsUpdated != null)
                        AlertsAlarmsUpdated(this, EventArgs.Empty);
                }
                catch (System.OperationCanceledException) { }
            }
            return success;
        }

        private void SendTokenRequest() {
            NtiNetMsg tokenRequest = null;
            // The legacy encrypted password is always sent. Only when the message builder is in
            // I18N mode is the newer encrypted password added, in the I18N request type.
            // UserLoginArgs must be set.
            if (!Con.MsgBuilder.IsI18N) {
                tokenRequest = new NnmTokenRequest() {
                    Username = UserLoginArgs.Username,
                    EncryptedPassword = UserLoginArgs.EncryptedPasswordLegacy
                };
            }
            else {
                tokenRequest = new NnmTokenRequestI18N() {
                    Username = UserLoginArgs.Username,
                    EncryptedLegacyPassword = UserLoginArgs.EncryptedPasswordLegacy,
                    EncryptedPassword = UserLoginArgs.EncryptedPassword
                };
            }
            Con.Send(tokenRequest);
        }

        /// <summary>
        /// This property and the ones that follow compare SiteInfoCache.NtiVersion with a fixed
        /// threshold and return true at or above it, so all of them read false while the cache
        /// holds no version.
        /// </summary>
        public bool IsSupport11Features {
            get {
                bool isSupport11 = false;
                if (SiteInfoCache.NtiVersion >= 1103806595072L) {
                    isSupport11 = true;
                }
                return isSupport11;
            }
        }
        public bool IsSupportRedundantController {
            get {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1103890743400L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupportLargeFileXfer {
            get {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1103891005544L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupport12Features {
            get {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1108101562368L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupport13Features {
            get {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1112396529664L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        /// <summary>
        /// Uses the same threshold as IsSupports14Features, so the two always agree.
        /// </summary>
        public bool IsSupportsMaxTrafficSlots {
            get {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1116691496960L) { // 14.00 
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupports14Features {
            get {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1116691496960L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }


        public bool IsSupportsVariableBlockSizes {
            get { 
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1117094150654L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        /// <summary>
        /// Only DRARIZA and XRT devices can qualify here; any other device type gets false whatever
        /// its version.
        /// </summary>
        public bool IsSupportOneMultisiteMessage {
            get {
                bool isSupport = false;
                if (this.DeviceType == DeviceTypeEnum.DRARIZA || this.DeviceType == DeviceTypeEnum.XRT) {
                    if (SiteInfoCache.NtiVersion >= 1112698519752L) {
                        isSupport = true;
                    }
                }
                return isSupport;
            }
        }
        public bool IsSupprotsNewSiteStatusMsg {
            get {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1116725051618L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupportsNewDateTimeMsg {
            get { 
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1116725051623L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupportsXrt15Features { 
            get {
                bool isSupport =false;
                if (SiteInfoCache.NtiVersion >= 73464968921481216L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupportsXrtRtpPropertiesChangeFile
        {
            get
            {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1120986464256L)
                {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupports15Features
        {
            get
            {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1120986464508L)
                {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupports16Features
        {
            get
            {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1125281432103L)
                {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupportsDiagnosticEnhancedLogging {
            get {
                bool isSupport = false;
                // Uses the same threshold as IsSupportsVariableBlockSizes.
                if (SiteInfoCache.NtiVersion >= 1117094150654L) {
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupports14B {
            get {
                bool isSupport = false;
                if (this.DeviceType == DeviceTypeEnum.DRARIZA || this.DeviceType == DeviceTypeEnum.XRT) {
                    // Limited to DRARIZA and XRT, and the only check in this class that uses a
                    // strict greater-than, so a version exactly equal to the constant gets false.
                    if (SiteInfoCache.NtiVersion > 1117094150395L) {
                        isSupport = true;
                    }
                }
                return isSupport;
            }
        }
        public bool IsSupportsFastGPS {
            get {
                bool isSupport = false;
                if (SiteInfoCache.NtiVersion >= 1125281432106L) { 
                    isSupport = true;
                }
                return isSupport;
            }
        }
        public bool IsSupportsXrtBridgeConnections {
            get {
                // Uses the protocol version instead of the site version. It stays false until
                // ApplyVersion stores a version of 13 or more.
                return ProtocolVersion >= 13;
            }
        }
        #endregion

        /// <summary>
        /// Status of the network connection and its authorization handshake.
        /// </summary>
        public enum NncStatus {
            WaitForChallenge = 0,
            WaitForChallengeResponse = 1,
            WaitForTokenResponse = 2,
            WaitForAccessResponse = 3,
            /// <summary>
            /// Once Connected, ChangeStatus rejects a move back to any of the WaitFor states above.
            /// </summary>
            Connected = 4,
            /// <summary>
            /// Once Unauthorized, ChangeStatus rejects a move to Disconnected.
            /// </summary>
            Unauthorized = 5,
            Disconnected = 6,
            /// <summary>
            /// The default for a new connection, unless a constructor sets another status.
            /// </summary>
            Idle = 7,
        }
    }
}
