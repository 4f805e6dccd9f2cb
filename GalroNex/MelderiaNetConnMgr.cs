using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using SytaDor.Connections;
using SytaDor.auth;
using SytaDor.Features.Disconnected;
using SytaDor.Util;
using SytaDor.FileXfer;
using System.Threading;
using System.Threading.Tasks;
using MelderiaNetConnection = SytaDor.Connections.NtiNetConnection;
using MelderiaConnectionArgs = SytaDor.Connections.NtiConnectionArgs;
using MelderiaSingleConnectionArgs = SytaDor.Connections.NtiSingleConnectionArgs;
using MelderiaSocketConnectionArgs = SytaDor.Connections.NtiSocketConnectionArgs;
using MelderiaModemConnectionArgs = SytaDor.Connections.NtiModemConnectionArgs;
using MelderiaSerialConnectionArgs = SytaDor.Connections.NtiSerialConnectionArgs;
using MelderiaGroupConnectionArgs = SytaDor.Connections.NtiGroupConnectionArgs;
using MelderiaSiteRebootStateChangedEventArgs = SytaDor.Connections.NtiSiteRebootStateChangedEventArgs;

namespace GalroNex
{
    /// <summary>
    /// Owns the site connections built from one set of connection arguments. It creates and
    /// connects them in the background, runs the initial downloads, picks the winner network id,
    /// tracks the selected site and summarizes reboot states across all sites.
    /// </summary>
    public class MelderiaNetConnMgr
    {
        #region Properties

        /// <summary>
        /// Upper limit of connections that are created from a group of connection arguments.
        /// </summary>
        private const int MAX_CONNECTIONS = 251;

        /// <summary>Some users only have access to the serial connection and will not allow 
        /// socket connection to even be seen to attempt connecting. This causes
        /// issues with being able to log the user in without others knowing about a socket connection
        /// because we never try to ask for a login with any credentials on the socket.
        /// This property lets us know when the user only has access
        /// to the serial connection so we know not to do any socket connection stuff at all.
        /// This will become true in the IsSerialOnly property getter when it finds the list only has a count of 1 and that 1
        /// is a serial connection.
        /// </summary>
        private bool isSerialOnly = false;

        /// <summary>
        /// Expected that this list will never be modified after been gotten from this property. (Readonly)
        /// This returns a copy of the list containing all connections in the array. This is so when enumerating
        /// you don't have to worry about anyone else modifying it and causing you to skip some in the list.
        /// </summary>
        public List<MelderiaNetConnection> Connections
        {
            get
            {
                // get a copy of the connections list so that consumers don't have to worry about it changing on them
                List<MelderiaNetConnection> retVal = new List<MelderiaNetConnection>(connections);

                return retVal;
            }
        }

        /// <summary>
        /// Once this becomes true it stays true, even if the list changes later. It stays false
        /// while the list is still empty.
        /// </summary>
        public bool IsSerialOnly 
        {
            get 
            {
                // This only checks when there is exactly one connection and that connection wraps
                // a serial connection. Any other count leaves the flag false.
                if (isSerialOnly == false &&
                    connections.Count == 1 &&
                    (Connections[0].Con as MelderiaSerialConnection) != null)
                {
                    isSerialOnly = true;
                }
                return isSerialOnly;
            }
        }
        
        /// <summary>
        /// This reads the live list rather than a copy, so the count can grow while the background
        /// task in Start is still adding connections.
        /// </summary>
        public int ConnectionsCount
        {
            get { return connections.Count; }
        }

        /// <summary>
        /// Contains the winner NetworkId, in case of Out of Network
        /// </summary>
        public int NetworkId
        {
            get { return winnerNetworkId; }
        }


        /// <summary>Allows the consumer to Get/Set the currently selected connection (the site selected to be 
        /// viewed/controlled by the user right now).
        /// </summary>
        public MelderiaNetConnection CurrentlySelectedConnection
        {
            // The lock makes the read consistent with ChangeSelectedSite and with the disconnect
            // handler, which both swap the field under the same lock.
            get
            {
                MelderiaNetConnection retCon = null;
                lock (lockSelConn)
                {
                    retCon = selectedConnection;
                }
                return retCon;
            }

            // Setting the value here raises no SelConnChanged or BeforeSelConnChanged event. Use
            // ChangeSelectedSite when listeners must be told.
            set
            {
                // we should not be caching this linked list item because if they remove it and we have a cached reference to it
                // we wont be able to tell its gone. So we need to look up the item in the linked list every time
                // the user requests it.
                lock (lockSelConn)
                {
                    selectedConnection = value;
                }
            }
        }


        /// <summary>
        /// Connections are only ever appended here; nothing shown removes one. Readers on other
        /// threads enumerate this list directly.
        /// </summary>
        private LinkedList<MelderiaNetConnection> connections = new LinkedList<MelderiaNetConnection>();
        private object lockSelConn = new object();
        /// <summary>
        /// This guards only the first assignment of winnerNetworkId, so two connections
        /// authenticating at once cannot both claim the winner.
        /// </summary>
        private object lockFirstConn = new object();
        /// <summary>
        /// This is an object containing the timer checking the completion for all connections
        /// </summary>
        private System.Timers.Timer timerCheckCompletion = null;

        /// <summary>
        /// This is raised once created all connections.
        /// This is done because we need to call Initialize functions on the grids
        /// after all connection streams are configured
        /// </summary>
        public event EventHandler AllConnectionsCreated = null;
        /// <summary>
        /// This is raised from the completion timer's thread-pool thread once every connection has
        /// been attempted and every authenticated one has tried its downloads. It is raised at most
        /// once per Start, because the timer is not restarted after it fires.
        /// </summary>
        public event EventHandler AllConnectionsAndDownloadsAttempted = null;        

    
        /// <summary>
        /// This is raised once winner NetworkId has been picked, in case of Out of Network connections
        /// </summary>
        public event EventHandler WinnerNetworkIdChosen = null;

       
        /// <summary>
        /// Is raised after the selected connection has been changed.
        /// </summary>
        public event SelConnChangedHandler SelConnChanged = null;

        /// <summary>
        /// BeforeSelConnChanged occurs before the current selected connection is changed... it allows the listener to
        /// reject the change.
        /// </summary>
        public event BeforeSelConnChangedEventHandler BeforeSelConnChanged = null;

        // Return the IsSiteInLocalInitPendingReboot
        public bool IsSiteInLocalInitPendingReboot
        {
            get { return isSiteInLocalInitPendingReboot; }
        }

        // returns the IsSiteInRebootNow
        public bool IsSiteInRebootNow
        {
            get { return isSiteInRebootNow; }
        }

        /// <summary>
        /// Authenticated, in-network connections that finish their downloads are added to this
        /// cache.
        /// </summary>
        private CpDeviceInfoCache diCache = null;


        /// <summary>
        /// Reference to remember connection args, that is passed in by the owner of 
        /// NetConnMgr's constructor.
        /// </summary>
        private MelderiaConnectionArgs connectionArgs;

        // appears that variables must be marked volatile if they are changed in delegate callbacks
        // so that the changes are made visible.  anything changed in another thread as well should be
        // assumed to need to be marked volatile because the change is being made in a delegate callback
        private volatile bool isSiteInLocalInitPendingReboot;
        private volatile bool isSiteInRebootNow;
        private volatile bool isAllConnectionsCreated;

        /// <summary>
        /// Raised when there are changes to the reboot status of one or more sites
        /// </summary>
        public EventHandler<RebootStateChangedEventArgs> RebootStateChanged;

        /// <summary>
        /// Contains the Network Id of the winner network
        /// </summary>
        private int winnerNetworkId = 0;

        /// <summary>
        /// Allows the consumer to Get/Set the currently selected connection (the site selected to be 
        /// viewed/controlled by the user right now). 
        /// </summary>
        private MelderiaNetConnection selectedConnection = null;

        #endregion

#region AllConnections

        public MelderiaNetConnMgr(MelderiaConnectionArgs connectionArgs, CpDeviceInfoCache diCache)
        {
            this.connectionArgs = connectionArgs;
            this.diCache = diCache;
        }

        /// <summary>
        /// Cancelled by Stop. It ends the waits in DoConnection, and a Start task that has not yet
        /// run will then do nothing. CancellationToken.None is passed to StartNew, so a task
        /// already queued still runs.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();

        /// <summary>
        /// Creates the connection for the given arguments and adds it to the connections list.
        /// </summary>
        private void CreateConnection(MelderiaSingleConnectionArgs singleConArg)
        {
            // Every argument type gets a connection. A type not listed below falls back to the
            // constructor that takes no initial status.
            MelderiaNetConnection netCon = null;

            if (singleConArg is MelderiaSocketConnectionArgs)
            {
                MelderiaSocketConnectionArgs socketConArg = singleConArg as MelderiaSocketConnectionArgs;
                netCon = new MelderiaNetConnection(socketConArg.InitialStatus, singleConArg.Device);
            }
            else if (singleConArg is MelderiaModemConnectionArgs)
            {
                MelderiaModemConnectionArgs modemConArg = singleConArg as MelderiaModemConnectionArgs;
                netCon = new MelderiaNetConnection(modemConArg.InitialStatus, singleConArg.Device);
            }
            else if (singleConArg is MelderiaSerialConnectionArgs)
            {
                MelderiaSerialConnectionArgs serialConArg = singleConArg as MelderiaSerialConnectionArgs;
                netCon = new MelderiaNetConnection(serialConArg.InitialStatus, singleConArg.Device);
            }
            else
                netCon = new MelderiaNetConnection(singleConArg.Device);

            netCon.UserLoginArgs = new UserArgs();
            netCon.UserLoginArgs.Username = singleConArg.UserName;
            netCon.SecurityToken = singleConArg.SecurityToken;
            netCon.Args = singleConArg;

            // This is called only from the Start task, so the list is filled on a single
            // background thread.
            connections.AddLast(netCon);
        }

        /// <summary>
        /// Creates all connections and starts connecting them in the background. This should be called only ONCE for each conn mgr.
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            // Building and connecting run off the caller's thread, so Start returns true at once,
            // before any connection exists.
            Task.Factory.StartNew(() =>
            {
                if (tokenSource.IsCancellationRequested == true)
                    return;

                if (connectionArgs != null)
                {
                    if (connectionArgs is MelderiaGroupConnectionArgs)
                    {
                        MelderiaGroupConnectionArgs groupConArgs = connectionArgs as MelderiaGroupConnectionArgs;

                        foreach (MelderiaSingleConnectionArgs singleConArg in groupConArgs.ArgumentsList)
                        {
                            // Group arguments beyond MAX_CONNECTIONS are silently ignored. For
                            // example, 300 arguments yield 251 connections.
                            if (connections.Count >= MAX_CONNECTIONS)
                                break;

                            CreateConnection(singleConArg);
                        }
                    }
                    else
                        CreateConnection((MelderiaSingleConnectionArgs)connectionArgs);
                }

                // This is raised before any connection is queued, so handlers can configure the
                // connections before connecting begins.
                if (AllConnectionsCreated != null)
                    AllConnectionsCreated(this, EventArgs.Empty);
                isAllConnectionsCreated = true;

                foreach (MelderiaNetConnection loopCon in connections)
                {
                    // The loop variable is copied so each queued work item keeps its own
                    // connection. Under C# 4 the foreach variable is shared across iterations.
                    MelderiaNetConnection netCon = loopCon;
                    ThreadPool.QueueUserWorkItem((o) => DoConnection(netCon, false));
                }
            }, 
            CancellationToken.None, 
            TaskCreationOptions.None, 
            TaskScheduler.Default);

            // This is a one-shot timer that polls every 500 ms. The Elapsed handler re-arms it
            // until all connections are done.
            timerCheckCompletion = new System.Timers.Timer(500) { AutoReset = false };
            timerCheckCompletion.Elapsed += timerCheckCompletion_Elapsed;
            timerCheckCompletion.Start();
            return true;
        }

        /// <summary>
        /// Call initial downloads after a connection authenticated
        /// </summary>
        /// <returns>true if all downloads completed successfully</returns>
        private bool DoInitialDownloads(MelderiaNetConnection netConn)
        {
            bool retVal = false;
            
            // The conditions short-circuit in order. A connection that needs an update skips the
            // downloads, and the out-of-network check only runs after the downloads succeed.
            if (netConn != null && 
                netConn.IsNmUpdateRequired(NtiVersion.CurrentVersion()) == false &&
                netConn.DoInitialDownloads() == true &&
                IsOutOfNetwork(netConn) == false)
            {
                // Only connections that pass every check are cached. A false return makes
                // DoConnection disconnect the connection.
                diCache.AddDeviceInfo(netConn);
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Out Of Network checker and sets IsOutOfNetwork on the connection if the connection is out of Network
        /// Called from DoInitialDownloads
        /// </summary>
        /// <param name="netConn"></param>
        /// <returns>true if the network id does not belong to the winner network id</returns>
        private bool IsOutOfNetwork(MelderiaNetConnection netConn)
        {
            // Serial connections never take part in choosing the winner and are never out of
            // network. If authenticated, they still raise WinnerNetworkIdChosen, and they do so
            // every time they get here.
            if (netConn.Args is MelderiaSerialConnectionArgs)
            {
                if (netConn.IsAuthenticatedAndConfigured == true)
                {
                    if (WinnerNetworkIdChosen != null)
                        WinnerNetworkIdChosen(this, EventArgs.Empty);
                }

                return false;
            }

            bool isWinnerNetId = false;
            bool isOutOfNetwork = false;

            lock (lockFirstConn)
            {
                // The first authenticated connection to enter the lock sets the winner. Later ones
                // compare against that value.
                if (winnerNetworkId == 0)
                {
                    if (netConn.IsAuthenticatedAndConfigured == true)
                    {
                        winnerNetworkId = netConn.SiteInfoCache.NetworkId;
                        isWinnerNetId = true;
                    }
                }
            }

            if (netConn.IsAuthenticatedAndConfigured == true)
            {
                // A winning connection compares equal to itself here, so only connections from
                // another network are flagged. A connection that is not authenticated is never
                // flagged.
                if (netConn.SiteInfoCache.NetworkId != winnerNetworkId)
                {
                    netConn.IsOutOfNetwork = true;
                    isOutOfNetwork = true;
                }
            }

            // The event is raised outside the lock, so handlers cannot block other connections
            // waiting on lockFirstConn.
            if (isWinnerNetId == true)
            {
                if (WinnerNetworkIdChosen != null)
                    WinnerNetworkIdChosen(this, EventArgs.Empty);
            }

            return isOutOfNetwork;
        }

        private void timerCheckCompletion_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The timer is stopped first so a slow check cannot overlap with the next tick.
            timerCheckCompletion.Stop();

            if (IsAllConnectionsCompleted() == true)
            {
                RaiseAllConnectionsAndDownloadsAttempted();
            }
            else
                // starts the timer again
                timerCheckCompletion.Start();
        }

        /// <summary>
        /// A connection counts as done once it has been attempted, and has either settled at
        /// Unauthorized or Disconnected or been authenticated, and has, if authenticated, attempted
        /// its downloads. Nothing counts as completed before the start task has created the
        /// connections; after that, an empty list does.
        /// </summary>
        private bool IsAllConnectionsCompleted()
        {
            // Until the start task has created the connections, an empty list means not begun, and
            // the list is not read while the start task may still be adding to it.
            if (!isAllConnectionsCreated)
                return false;
            bool retVal = true;

            foreach (MelderiaNetConnection loopCon in connections)
            {
                // A connection not yet attempted means its work item has not started, so the whole
                // check fails.
                if (loopCon.IsConnectionAttempted == true)
                {
                    // not authenticated and still connecting, so not completed yet
                    if (loopCon.Status != MelderiaNetConnection.NncStatus.Disconnected &&
                        loopCon.Status != MelderiaNetConnection.NncStatus.Unauthorized &&
                        loopCon.IsAuthenticated == false)
                    {
                        retVal = false;
                        break;
                    }

                    if (loopCon.IsAuthenticated == true && loopCon.IsDownloadsAttempted == false)
                    {
                        retVal = false;
                        break;
                    }
                }
                else
                {
                    retVal = false;
                    break;
                }
            }


            return retVal;
        }


        /// <summary>
        /// Cancelling first makes any DoConnection still blocked in its wait stop and disconnect.
        /// The loop below then disconnects every connection.
        /// </summary>
        public void Stop()
        {
            // This check keeps a repeated Stop from cancelling again. The token source is never
            // reset, so a stopped manager cannot be restarted.
            if (tokenSource.IsCancellationRequested == false)
                tokenSource.Cancel();

            foreach (MelderiaNetConnection loopCon in connections)
            {
                // Remove the event handler attached AfterAuthentication
                loopCon.ConnStatusChanged -= AfterAuthentication_ConnStatusChanged;
                loopCon.Disconnect();
            }
        }


        /// <summary>
        /// This runs on a thread-pool thread. For a first connect it blocks until the connection
        /// reports Connected, Unauthorized or Disconnected, or until Stop cancels.
        /// </summary>
        private void DoConnection(object netConnObj, bool isReconnect)
        {
            MelderiaNetConnection netCon = netConnObj as MelderiaNetConnection;
            if (netCon != null)
            {
                ManualResetEventSlim mre = new ManualResetEventSlim();

                // The handler signals only on a final outcome. Intermediate states keep the wait
                // going.
                NetConStatusChangedHandler handler = new NetConStatusChangedHandler((object sender, NetConStatusChangedEventArgs args) =>
                {
                    if (args.Status == MelderiaNetConnection.NncStatus.Connected ||
                        args.Status == MelderiaNetConnection.NncStatus.Unauthorized ||
                        args.Status == MelderiaNetConnection.NncStatus.Disconnected)
                    {
                        mre.Set();
                    }
                });

                netCon.ConnStatusChanged += handler;

                try
                {
                    //Check if the connection is not a reconnect, then check its initial state.
                    //It is fine to send a MakeConnection() in that case
                    if (isReconnect == false)
                    {
                        // A connection whose initial status is Disconnected or Unauthorized only
                        // calls MakeConnection and returns. It gets no reboot-state subscription
                        // and no initial downloads here.
                        if (netCon.Args.InitialStatus == MelderiaNetConnection.NncStatus.Disconnected ||
                            netCon.Args.InitialStatus == MelderiaNetConnection.NncStatus.Unauthorized)
                        {
                            netCon.MakeConnection();
                            return;
                        }
                    }

                    //Remove the event, if it is attached already and then attach
                    netCon.CachedRebootState.RebootStateChanged -= CachedRebootState_RebootStateChanged;
                    netCon.CachedRebootState.RebootStateChanged += CachedRebootState_RebootStateChanged;
                    // The status handler is attached before Connect, so an outcome reported during
                    // Connect still sets the event.
                    netCon.Connect();
                    mre.Wait(tokenSource.Token);   //block until we get a failed connect or authentication
                    netCon.ConnStatusChanged -= handler;

                    //If authenticated, but no downloads are done, do so now.
                    if (tokenSource.IsCancellationRequested == false && netCon.Status == MelderiaNetConnection.NncStatus.Connected)
                    {
                        if (DoInitialDownloads(netCon) == true)
                        {
                            // Remove the event handler attached AfterAuthentication
                            netCon.ConnStatusChanged -= AfterAuthentication_ConnStatusChanged;
                            netCon.ConnStatusChanged += AfterAuthentication_ConnStatusChanged;
                        }
                        else
                        {
                            netCon.Disconnect();
                        }
                    }
                }
                catch (System.OperationCanceledException)
                {
                    // Removing the handler again in finally is harmless, because removing a
                    // delegate that is not attached does nothing.
                    netCon.ConnStatusChanged -= handler;
                    netCon.Disconnect();
                }
                finally
                {
                    netCon.ConnStatusChanged -= handler;
                }
            }
        }

        /// <summary>
        /// This recomputes both flags across all connections on each change, so they reflect every
        /// site and not only the sender. It can run on any connection's thread.
        /// </summary>
        private void CachedRebootState_RebootStateChanged(object sender, MelderiaSiteRebootStateChangedEventArgs e)
        {
            // The previous value is captured before recomputing, so a change in either direction
            // can be detected below.
            bool isSiteInLocalInitPendingRebootPrev = isSiteInLocalInitPendingReboot;

            // Set isSiteInLocalInitPendingReboot to true if any site is in the specific initilization
            // phase that requires a local reboot after files are copied.
            isSiteInLocalInitPendingReboot = connections.Any(netCon => netCon.CachedRebootState.IsLocalSet &&
                                                                       netCon.CachedRebootState.RebootState == RebootFlags.RebootPending);

            // After the above has been set, we can check for IsSiteInLocalInitPendingReboot change say from false to true for the notification below
            // However we have to check it before this comparison below since the change can happen from another thread along the way 
            bool isSiteInRebootNowPrev = isSiteInRebootNow;

            // Set isSiteInRebootNow to true if any site is in a reboot phase in which these sites must be rebooted immediately or
            // in the near future.   There are conditions where only some of the sites should be rebooted which can be requested with the
            // ControlSiteReboot message.  This would not stop the reboot prompt from occurring because it can't tell the reason for
            // the change.
            isSiteInRebootNow = connections.Any(netCon => netCon.CachedRebootState.RebootState == RebootFlags.RebootNow);

            // Save off the selected site 
            MelderiaNetConnection updatedSelSite = CurrentlySelectedConnection;

            // See if need to notifiy because the reboot state has changed

            // Send the notification if the sites need a reboot status has changed, or 
            // if the reboot state of the selected site was updated.
            if (isSiteInLocalInitPendingRebootPrev != isSiteInLocalInitPendingReboot ||
                updatedSelSite == e.NetConnection                                    ||
                isSiteInRebootNowPrev != isSiteInRebootNow)
            {
                // Call the event
                if (RebootStateChanged != null)
                {
                    RebootStateChanged(this, new RebootStateChangedEventArgs
                    {
                        IsSiteInLocalInitPendingReboot = isSiteInLocalInitPendingReboot,
                        IsSiteInRebootNow = isSiteInRebootNow,
                        SelSiteRebootState = e
                    });
                }
            }
        }

        /// <summary>
        /// The old and new values are swapped under the lock, but the event is raised outside it.
        /// Handlers that read CurrentlySelectedConnection therefore do not deadlock.
        /// </summary>
        public void ChangeSelectedSite(MelderiaNetConnection updatedSelSite)
        {
            // Save off the old selected site
            MelderiaNetConnection oldSelSite;

            // then assign the new selected site
            lock (lockSelConn)
            {
                // save off the selected site 
                oldSelSite = selectedConnection;

                // Set the selected site
                selectedConnection = updatedSelSite;
            }

            // See if need to notifiy because the selected site has changed
            if (SelConnChanged != null)
            {
                // Call the event
                SelConnChanged(this, new SelConnChangedEventArgs(updatedSelSite, oldSelSite));
            }
        }

        /// <summary>
        /// A true result means no listener rejected the change. The sender passed to handlers is
        /// the proposed connection, not this manager. With several subscribers, the result reflects
        /// whatever ChangeRejected holds after the last one runs.
        /// </summary>
        public bool CheckCanChangeSelectedSite(MelderiaNetConnection updatedSelSite)
        {
            // See if need to notifiy because the selected site has changed before it is changed
            if (BeforeSelConnChanged != null)
            {
                //Set up the arguments
                BeforeSelConnChangedEventArgs eventArg = new BeforeSelConnChangedEventArgs(updatedSelSite);

                // Call the event
                BeforeSelConnChanged(updatedSelSite, eventArg);

                // return the results of the rejected call.
                return !eventArg.ChangeRejected;
            }

            // okay to make the change
            return true;
        }


        private void RaiseAllConnectionsAndDownloadsAttempted()
        {
            if (AllConnectionsAndDownloadsAttempted != null)
                AllConnectionsAndDownloadsAttempted(this, EventArgs.Empty);
        }

        #endregion

#region Initial and Reconnect

        /// <summary>
        /// Does preperation for the port and connection to be used after authentication fails due to
        /// the user forcing the site closed and the connection is being left open. This will clear all
        /// of the info in the port and state info in the connection and free the connection object to be 
        /// used again to call the first connect on it again.
        /// 
        /// This is intended to be called after an action in the application where the auth would fail 
        /// because someone else already has a session open in the site and if the site stays closed our connection is freed
        /// up to contact it again. This used to happen just because the disconnected device stuff was a 
        /// different connection to the site. Now we need to allow the user to keep a connection open to the site
        /// even though disconnect.
        /// </summary>
        public void Reconnect(MelderiaNetConnection netConn)
        {
            if (netConn != null)
            {
                netConn.PrepareForReconnect();
                // The isReconnect flag forces the full Connect path, whatever the connection's
                // initial status.
                ThreadPool.QueueUserWorkItem((o) => DoConnection(netConn, true));
            }
        }
        /// <summary>
        /// Disconnects the connection sent in on a thread pool thread.
        /// </summary>
        /// <param name="netConn"></param>
        public void Disconnect(MelderiaNetConnection netConn)
        {
            if (netConn != null)
            {
                // This returns at once. The disconnect runs later on a thread-pool thread.
                ThreadPool.QueueUserWorkItem(DoDisconnect, netConn);
            }
        }

        private void DoDisconnect(object netConnObj)
        {
            MelderiaNetConnection netCon = netConnObj as MelderiaNetConnection;
            if (netCon != null)
            {
                //Disconnect the connection
                netCon.Disconnect();
            }
        }

        #endregion Initial and Reconnect

        /// <summary>
        /// Attaches to the connection authenticated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void AfterAuthentication_ConnStatusChanged(object sender, NetConStatusChangedEventArgs args)
        {
            // Get the sender connection 
            MelderiaNetConnection netConn = sender as MelderiaNetConnection;

            // If not a null connection, and the connection is disconnected
            if (netConn != null && args.Status == MelderiaNetConnection.NncStatus.Disconnected)
            {
                // Need to check if we are disconnected on the selected connection
                MelderiaNetConnection selConn = null;

                // then get the selected site
                lock (lockSelConn)
                {
                    selConn = selectedConnection;
                }

                // if the current selected site == net connection that we are using
                if (netConn == selConn)
                {
                    ChangeSelectedSite(null);
                }
            }
        }
    }

    /// <summary>
    /// Listeners set ChangeRejected to veto a selection change, as read by
    /// CheckCanChangeSelectedSite.
    /// </summary>
    public class BeforeSelConnChangedEventArgs : System.ComponentModel.CancelEventArgs
    {
        public bool ChangeRejected { get; set; }
        public MelderiaNetConnection NewSelConnection { get; private set; }

        public BeforeSelConnChangedEventArgs(MelderiaNetConnection newSelConnection)
        {
            NewSelConnection = newSelConnection;
        }
    }

    public class SelConnChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Allows the enclosing class to Get/Set the currently selected connection (the site selected to be 
        /// viewed/controlled by the user right now). This should never be changed from the enclosing class.
        /// </summary>
        private MelderiaNetConnection newSelConnection = null;
        public MelderiaNetConnection NewSelConnection
        {
            get { return newSelConnection; }
        }

        public MelderiaNetConnection OldSelConnection { get; private set; }

        public SelConnChangedEventArgs(MelderiaNetConnection newSelConnection, MelderiaNetConnection oldSelConnection)
        {
            this.newSelConnection = newSelConnection;
            OldSelConnection = oldSelConnection;
        }
    }

    /// <summary>
    /// The two flags are summaries across all sites. SelSiteRebootState is the event from the site
    /// that triggered the notification, which need not be the selected site.
    /// </summary>
    public class RebootStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set this to true if any of the site is in the specific initilization
        /// phase that requires a local reboot after files are copied.
        /// </summary>
        public Boolean IsSiteInLocalInitPendingReboot { get; set; }

        /// <summary>
        /// Set this to true if any of the site is in a reboot phase in which these sites
        /// must be rebooted immediately or in the near future. 
        /// </summary>
        public Boolean IsSiteInRebootNow { get; set; }

        /// <summary>
        /// The class will remember the site that caused the last change
        /// </summary>
        public MelderiaSiteRebootStateChangedEventArgs SelSiteRebootState { get; set; }
    }
}
