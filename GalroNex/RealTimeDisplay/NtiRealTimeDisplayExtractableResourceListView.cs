/*
 * Defines the event signatures for real-time resource and session updates, a panel that shows one
 * repeater slot, and a record that carries one slot update. AvailableResources builds a button and
 * three info labels, and recolours itself whenever CallType is assigned, treating a slot whose
 * button text starts with "CC" as the control channel. ResourceFormat normalises peer-slot strings
 * so that the control channel, or any slot beginning with "0", is named "CC (id:1)". That is the
 * same label AvailableResources gives the channel, so the two can be matched by text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SytaDor.rtd;
using SytaDor.Util.ComEnum;
using System.Windows.Forms;

namespace GalroNex.RealTimeDisplay
{
    public delegate void ResourceAddedHandler(string peerSlot);
    public delegate void ResourceRemovedHandler(string peerSlot);
    public delegate void InterferenceDetectedHandler(string peerSlot, bool interferenceDetected);
    public delegate void BsiTransmittingHandler(string peerSlot, bool isTransmitting);
    /// <summary>
    /// Receives the previous and the new control channel identifiers when the control channel
    /// moves.
    /// </summary>
    public delegate void ControlChannelRolloverHander(string oldCc, string newCc);
    public delegate void SessionChangedHandler(RtdSession session);
    public delegate void NewResourceAddedHandler(string peerSlot, RepeaterStatus peerMode);
    public delegate void NewSessionHandler(RtdSession session);
    public delegate void RepeaterLockedHandler(string peerID, bool isLocked);
    public delegate void RepeaterAlarmHandler(string peerSlot, bool isRepeater, long alarmCode);

    /// <summary>
    /// A fixed-size panel for one repeater slot: a clickable id button above an "Info" group with
    /// call type, source and target lines.
    /// </summary>
    class AvailableResources : Panel
    {
        Button resourceID = new Button();
        GroupBox gbInfo = new GroupBox();
        Label callType = new Label();
        Label sourceID = new Label();
        Label targetID = new Label();
        /// <summary>
        /// Its Elapsed handler resets the button background to white every 500 ms while the timer
        /// runs.
        /// </summary>
        System.Timers.Timer t = new System.Timers.Timer();

        public delegate void ResourceClicked(string s);
        public event ResourceClicked resourceClicked;

        public string ResourceID
        {
            get { return resourceID.Text; }
            set { resourceID.Text = value; }
        }

        public string CallType
        {
            get { return callType.Text.Trim(); }
            // Text colour is reset to black on every assignment, so only the three repeater fault
            // strings turn it red, and that colour then picks the button background. For example,
            // "Repeater Locked" on slot "5:2" gives red text and a coral button, "Group Call"
            // gives black text and a green button, and an empty value gives white. The
            // control-channel test reads the button text, so ResourceID must already be set, and a
            // slot labelled "CC…" always ends light gray.
            set
            {
                callType.Text = value;
                callType.ForeColor = Color.Black;
                if (!String.IsNullOrEmpty(callType.Text))
                {
                    if (callType.Text == "Repeater Disabled")
                    {
                        callType.ForeColor = Color.Red;
                    }
                    else if (callType.Text == "Repeater Knocked Down")
                    {
                        callType.ForeColor = Color.Red;
                    }
                    else if (callType.Text == "Repeater Locked")
                    {
                        callType.ForeColor = Color.Red;
                    }
                }
                // The red alarm colour set above is kept for every slot; an ID shorter than two
                // characters throws ArgumentOutOfRangeException.
                if (ResourceID.Substring(0, 2) != "CC")
                {
                    if (!String.IsNullOrEmpty(callType.Text))
                    {
                        // Exact text match: interference and the red repeater states above show
                        // coral; any other non-empty call type shows green on a non-control slot.
                        if (callType.Text == "Interference Detected!")
                        {
                            resourceID.BackColor = Color.LightCoral;
                            callType.ForeColor = Color.Red;
                        }
                        else if (callType.ForeColor == Color.Red)
                            resourceID.BackColor = Color.LightCoral;
                        else
                            resourceID.BackColor = Color.LightGreen;
                    }
                    else
                        resourceID.BackColor = Color.White;
                }
                else
                    resourceID.BackColor = Color.LightGray;

            }
        }

        public string SourceID
        {
            get { return sourceID.Text; }
            set
            {
                // A null or empty value clears the label instead of showing a bare prefix, so the
                // getter returns the prefixed text, not the raw id.
                if (String.IsNullOrEmpty(value))
                {
                    sourceID.Text = "";
                }
                else
                {
                    sourceID.Text = String.Format("Source ID: {0}", value);
                }
            }
        }

        public string TargetID
        {
            get { return targetID.Text; }
            set
            {
                // Same rule as SourceID: the stored text carries the "Target ID: " prefix.
                if (String.IsNullOrEmpty(value))
                {
                    targetID.Text = "";
                }
                else
                {
                    targetID.Text = String.Format("Target ID: {0}", value);
                }
            }
        }

        /// <summary>
        /// Lays out the panel at 140×109, with the three labels stacked at y 16, 35 and 54 inside
        /// the 73-pixel group box.
        /// </summary>
        public AvailableResources(string text)
        {
            Size = new Size(140, 109);
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;

            resourceID.Parent = this;
            resourceID.Size = new Size(75, 23);
            resourceID.Location = new Point(25, 4);
            resourceID.UseVisualStyleBackColor = false;
            resourceID.BackColor = Color.White;

            gbInfo.Parent = this;
            gbInfo.Location = new Point(5, 33);
            gbInfo.Size = new Size(130, 73);
            gbInfo.Text = "Info";

            callType.Parent = gbInfo;
            callType.AutoSize = false;
            callType.Size = new Size(120, 15);
            callType.Location = new Point(6, 16);
            callType.TextAlign = ContentAlignment.MiddleLeft;
            callType.Font = new Font(callType.Font.FontFamily, 8.0f);

            sourceID.Parent = gbInfo;
            sourceID.AutoSize = false;
            sourceID.Size = new Size(120, 15);
            sourceID.Location = new Point(6, 35);
            sourceID.TextAlign = ContentAlignment.MiddleLeft;
            sourceID.Font = new Font(sourceID.Font.FontFamily, 8.0f);

            targetID.Parent = gbInfo;
            targetID.AutoSize = false;
            targetID.Size = new Size(120, 15);
            targetID.Location = new Point(6, 54);
            targetID.TextAlign = ContentAlignment.MiddleLeft;
            targetID.Font = new Font(targetID.Font.FontFamily, 8.0f);

            // Only the exact control-channel id with slot 1 is relabelled as "CC (id:1)". That
            // label is what the CallType "CC" prefix test and the click event later see.
            if (text == NtiRealTimeDisplay.ControlChannelId + ":1")
            {
                resourceID.Text = "CC (" + NtiRealTimeDisplay.ControlChannelId + ":1)";
            }
            else
            {
                resourceID.Text = text;
            }
            t.Interval = 500;
            t.Elapsed += new System.Timers.ElapsedEventHandler(t_Elapsed);

            resourceID.Click += new EventHandler(resourceID_Click);
        }

        private void resourceID_Click(object sender, EventArgs e)
        {
            // The local copy keeps the delegate from turning null between the check and the call
            // if a subscriber detaches meanwhile.
            ResourceClicked handler = resourceClicked;
            if (handler != null)
                handler(resourceID.Text);
        }

        private void t_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            resourceID.BackColor = Color.White;
        }
    }

    /// <summary>
    /// One slot update, with flags naming the kind of change. The default constructor leaves every
    /// flag false and every string empty.
    /// </summary>
    class ResourceFormat
    {
        public string PeerSlot
        {
            get { return peerSlot; }
            set
            {
                // A null value throws here. Any slot starting with "0", or with the
                // control-channel id followed by ":1", is renamed to the same "CC (id:1)" form
                // AvailableResources uses.
                if (value.StartsWith("0") || value.StartsWith(NtiRealTimeDisplay.ControlChannelId + ":1"))
                    peerSlot = "CC (" + NtiRealTimeDisplay.ControlChannelId + ":1)";
                else
                    peerSlot = value;
            }
        }

        private string peerSlot = "";
        public string SessionType = "";
        public string SourceId = "";
        public string TargetId = "";

        public SessionEnum.SessionState SessionState;

        public bool RemoveResource = false;

        public bool InterferenceDetected = false;
        public bool InterferenceClear = false;

        public bool BsiTransmitting = false;
        public bool BsiClear = false;

        public bool AddResource = false;
        public bool CcRollover = false;

        public bool NewControlChannel = false;

        public bool RptrLockedOn = false;
        public bool RptrLockedOff = false;

        public bool NewAddResource = false;

        /// <summary>
        /// Defaults to the enabled state, so an update built without a session or an explicit mode
        /// reports an enabled peer.
        /// </summary>
        public RepeaterStatus peerMode = RepeaterStatus.PM_PS_ENABLED;

        public bool RptrAlarmOn = false;
        public bool RptrAlarmClear = false;
        /// <summary>
        /// Each instance starts with its own empty list, so codes added to one update never appear
        /// in another.
        /// </summary>
        public List<long> listRptrAlarmCode = new List<long>();

        public bool isNewControlChannel = false;
        public bool isOldControlChannel = false;

        public ResourceFormat() { }

        /// <summary>
        /// Builds the slot key as "RepeaterId:RepeaterSlot" through the PeerSlot setter, so
        /// control-channel sessions get the CC label. It copies the session type description, ids
        /// and state.
        /// </summary>
        public ResourceFormat(RtdSession session)
        {
            PeerSlot = String.Format("{0}:{1}",session.RepeaterId, session.RepeaterSlot);
            SessionType = session.SessionType.Description();
            SourceId = session.SourceId.ToString();
            TargetId = session.TargetId.ToString();
            SessionState = session.SessionState;
        }
    }
}
