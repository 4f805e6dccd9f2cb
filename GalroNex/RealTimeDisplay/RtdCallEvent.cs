/*
 * Builds a flat record of an RtdSession's call fields at the moment of construction, stamped with
 * local time. It also declares the shutdown-reason and session-state enums that the message
 * handling uses to classify sessions.
 */
using System;
using SytaDor;
using SytaDor.rtd;
using SytaDor.Util;
using SytaDor.Connections;
using ComEnum = SytaDor.Util.ComEnum;
using System.Runtime.CompilerServices;


namespace GalroNex.RealTimeDisplay
{
    class RtdCallEvent
    {
        public DateTime TimeStamp;
        public ComEnum.CallRequestTypeEnum SessionType;
        public int SourceId;
        public int TargetId;
        public int RepeaterId;
        public int RepeaterSlot;

        public SessionEnum.SessionState SessionState;

        public String SessionDescription = "";

        //RunTime Details
        public String RunTime = "0 min 0 sec";
        //PeerSlot
        public String PeerSlot = "";
        

        public RtdCallEvent(RtdSession session)
        {
            // The timestamp is the time this record is built, not a time read from the session.
            this.TimeStamp = DateTime.Now;
            this.SessionType = session.SessionType;
            this.SourceId = session.SourceId;
            this.TargetId = session.TargetId;
            this.RepeaterId = session.RepeaterId;
            this.RepeaterSlot = session.RepeaterSlot;
            // A null or empty description is stored as "n/a", so this field never holds an empty
            // value.
            this.SessionDescription = !String.IsNullOrEmpty(session.SessionDescription) ? session.SessionDescription : "n/a";
            this.RunTime = session.RunTime;
            // The peer and slot text comes from ResourceFormat applied to the whole session, not
            // from RepeaterId and RepeaterSlot directly.
            this.PeerSlot = new ResourceFormat(session).PeerSlot;
            this.SessionState = session.SessionState;
           
        }
    }
    public class SessionEnum
    {
        /// <summary>
        /// Every member has an explicit value, so reordering members does not change the numbers.
        /// Unset = 0 is also the default value of an unassigned field of either enum.
        /// </summary>
        public enum SessionShutdown
        {
            Unset = 0,
            Normal_Shutdown = 1,
            Error_Shutdown = 2,
            Error_No_Reply_From_Radio = 3,
            Error_No_Stored_Request = 4,
            Busy_Q_Kickout = 5,
            Busy_Q_Tgt_Already_In_Q = 6
        }
        public enum SessionState
        {
            Unset = 0,
            Initialized = 1,
            /// <summary>
            /// The message handling treats Pending as the busy case: a tracked session in this
            /// state is classed Busy rather than Active.
            /// </summary>
            Pending = 2,
            Waiting_For_Resource = 3,
            InCall = 4,
            InCallDoneWithResource = 5,
            Denied = 6,
            Shutdown = 7,
            Place_In_Q = 8
        }
    }
}
