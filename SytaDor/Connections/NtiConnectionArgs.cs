/*
 * Holds the settings that describe how a connection is opened, plus a per-connection tracker of
 * the device's reboot state. A common base carries the connection name, timeout, user name and
 * device type. Single-connection args add an initial status and a security token, and serial,
 * modem and socket args build on those. Group args carry a linked list of single-connection args.
 * NtiSiteRebootState stores a reboot flag and whether this side set it, and raises
 * RebootStateChanged only when one of the two actually changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using SytaDor.Util;

namespace SytaDor.Connections
{
    public abstract class NtiConnectionArgs
    {
        /// <summary>
        /// Defaults to 25000 ms; the server manager overrides it with -1 for its serial link.
        /// </summary>
        private int timeoutIntervalMs = 25000;
        private string userName = "";
        /// <summary>
        /// Starts as null, unlike userName, which starts as an empty string.
        /// </summary>
        private string connectionName;

        // The machine we want to be seen as to ourselves
        public SytaDor.Util.ComEnum.DeviceTypeEnum Device;
        public bool EnableAdvancedConfigTab = false;
        /// <summary>
        /// The base name to be used when creating communications objects for this connection
        /// </summary>
        public string ConnectionName // will be mutable for logging into the same site multiple times
        {
            get { return connectionName; }
            set { connectionName = value; }
        }

        /// <summary>
        /// No range check: any int, including negative values, is stored as given.
        /// </summary>
        public int TimeoutIntervalMs
        {
            get { return timeoutIntervalMs; }
            set { timeoutIntervalMs = value; }
        }

        /// <summary>
        /// If non-empty, we're using a radius connection to the device
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
    }

    /// <summary>
    /// Describes one link; NtiGroupConnectionArgs holds a list of these.
    /// </summary>
    public abstract class NtiSingleConnectionArgs : NtiConnectionArgs
    {
        public NtiNetConnection.NncStatus InitialStatus { get; set; }

        /// <summary>
        /// A rigged up security feature to only allow two applications to manage each other
        /// </summary>
        public String SecurityToken { get; set; }
    }

    public class NtiGroupConnectionArgs : NtiConnectionArgs
    {
        /// <summary>
        /// Starts as an empty list, but the setter replaces it wholesale and accepts null.
        /// </summary>
        private LinkedList<NtiSingleConnectionArgs> argsList = new LinkedList<NtiSingleConnectionArgs>();

        public LinkedList<NtiSingleConnectionArgs> ArgumentsList
        {
            get { return argsList; }
            set { argsList = value; }
        }
    }

    /// <summary>
    /// Defaults are modem off, empty port name and 57600 baud; the server manager sets 115200 for
    /// its serial link.
    /// </summary>
    public class NtiSerialConnectionArgs : NtiSingleConnectionArgs
    {
        public bool EnableModem = false;
        public string PortName = "";
        public int BaudRate = 57600;
    }

    public class NtiModemConnectionArgs : NtiSerialConnectionArgs, ICloneable
    {
        public string DialNumber = null;
        public string SwitchPortSend = null;
        public string SwitchPortExpect = null;
        public bool IsSwitchPort = false;
        public int SwitchPortDelay;

        #region ICloneable Members

        /// <summary>
        /// Copies every field declared here and in the base classes into a new instance, so any
        /// field added to these classes must be added here too. string.Clone returns the same
        /// instance, so the three guarded copies act like plain assignments, and a null field stays
        /// null.
        /// </summary>
        public object Clone()
        {
            NtiModemConnectionArgs args = new NtiModemConnectionArgs();
            if (DialNumber != null)
            {
                args.DialNumber = (string)DialNumber.Clone();
            }
            if (SwitchPortSend != null)
            {
                args.SwitchPortSend = (string)SwitchPortSend.Clone();
            }
            if (SwitchPortExpect != null)
            {
                args.SwitchPortExpect = (string)SwitchPortExpect.Clone();
            }
            args.IsSwitchPort = IsSwitchPort;
            args.SwitchPortDelay = SwitchPortDelay;
            args.PortName = PortName;
            args.BaudRate = BaudRate;
            args.EnableModem = EnableModem;
            args.TimeoutIntervalMs = TimeoutIntervalMs;
            args.UserName = UserName;
            args.ConnectionName = ConnectionName;
            args.SecurityToken = SecurityToken;
            args.Device = Device;
            args.EnableAdvancedConfigTab = EnableAdvancedConfigTab;
            args.InitialStatus = InitialStatus;

            return args;
        }

        #endregion
    }

    /// <summary>
    /// Tracks one connection's reboot flag and whether the local side set it; observers learn of
    /// changes through RebootStateChanged.
    /// </summary>
    public class NtiSiteRebootState
    {
        #region Events

        #endregion

        #region Constructors

        public NtiSiteRebootState(NtiNetConnection netCon)
        {
            NetConnection = netCon;
        }

        #endregion

        #region Public Properties

        public NtiNetConnection NetConnection { get; private set; }
        public System.Boolean IsLocalSet { get; private set; }
        public SytaDor.FileXfer.RebootFlags RebootState { get; private set; }

        /// <summary>
        /// is the state not reboot
        /// </summary>
        private bool IsDeviceInRebootState
        {
            get
            {
                // Any flag other than NoReboot counts as rebooting.
                return RebootState != SytaDor.FileXfer.RebootFlags.NoReboot;
            }
        }

        /// <summary>
        /// If the local system have not already set this flag and the device reboot state is in play
        /// </summary>
        public bool IsDeviceRebootPendingNonLocal
        {
            get
            {
                // With a reboot flag set by SetState(flag) while IsLocalSet is false, this is
                // true; after SetState(flag, true) it becomes false.
                return !IsLocalSet && IsDeviceInRebootState;
            }
        }
        #endregion

        #region Public Methods

        public void Clear()
        {
            // Raises the event only if the state or the local flag was not already cleared.
            SetState(SytaDor.FileXfer.RebootFlags.NoReboot, false);
        }
        public void SetState(SytaDor.FileXfer.RebootFlags rebootState)
        {
            // Keeps the current local flag, so updating the flag alone does not change who owns
            // it.
            SetState(rebootState, IsLocalSet);
        }
        public void SetState(SytaDor.FileXfer.RebootFlags rebootState, bool isLocalSet)
        {
            // Calling twice with the same values raises the event only once.
            if (RebootState != rebootState || IsLocalSet != isLocalSet)
            {
                RebootState = rebootState;
                IsLocalSet = isLocalSet;
                RaiseRebootStateChange();
            }
        }
        #endregion

        #region Private Methods

        private void RaiseRebootStateChange()
        {
            // Copies the delegate first, so a handler removed on another thread between the check
            // and the call cannot cause a null invocation.
            var ev = RebootStateChanged;
            if (ev != null)
            {
                // The args snapshot the values at raise time, so later SetState calls do not alter
                // what a handler sees.
                ev(this, new NtiSiteRebootStateChangedEventArgs() { IsLocalSet = IsLocalSet, NetConnection = NetConnection, RebootState = RebootState });
            }
        }
        #endregion

        #region Data Attributes

        #endregion

        #region Static Attributes
        #endregion

        public event EventHandler<NtiSiteRebootStateChangedEventArgs> RebootStateChanged;
    }

    public class NtiSiteRebootStateChangedEventArgs : EventArgs
    {
        #region Constructors
        #endregion
        #region Events
        #endregion
        #region Public Properties

        public NtiNetConnection NetConnection { get; set; }
        public System.Boolean IsLocalSet { get; set; }
        public SytaDor.FileXfer.RebootFlags RebootState { get; set; }
        #endregion
        #region Public Methods
        #endregion
        #region Private Methods
        #endregion
        #region Data Attributes


        #endregion
        #region Static Attributes
        #endregion
    }

    public class NtiSocketConnectionArgs : NtiSingleConnectionArgs
    {
        public const int CON_TYPE = 1;

        //IP address and port used to connect
        public IPAddress IpAddress;
        public String Host = "";
        /// <summary>
        /// The default port comes from NtiConfig.CONTROL_PORT.
        /// </summary>
        public int Port = NtiConfig.CONTROL_PORT;

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Host: ");
            builder.Append(this.Host);
            builder.Append(", IP: ");
            builder.Append(this.IpAddress);
            builder.Append(":");
            builder.Append(this.Port);

            return builder.ToString();
        }
    }
}
