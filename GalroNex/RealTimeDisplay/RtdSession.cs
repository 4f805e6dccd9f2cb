/*
 * Holds the live view of one radio session for real-time display. The constructor builds it from a
 * new-session message, and later messages update it through the handler methods: end, keyup,
 * unkey, state change, emergency declarer and id update. Every handler except UpdateSessionId
 * finishes by calling CheckSessionFlags, which can force the session into Shutdown. TimeStamp is
 * the start point for the run-time text, and GetKey turns the session id bytes into a dictionary
 * key.
 */
using System;
using System.Linq;
using SytaDor.Util;
using ComEnum = SytaDor.Util.ComEnum;

namespace GalroNex.RealTimeDisplay
{
    public class RtdSession
    {
        public int Flags = 0;
        /// <summary>
        /// Only UpdateSessionId fills this. It sets updateSessionIdFlag at the same time.
        /// </summary>
        public SytaDor.Tuuid oldSesseionId = new SytaDor.Tuuid();
        public SytaDor.Tuuid SessionId = new SytaDor.Tuuid();
        public int SourceId = 0;
        public int TargetId = 0;

        public int RepeaterId = 0;
        public int RepeaterSlot = 0;

        public SessionEnum.SessionState SessionState;
        public SessionEnum.SessionShutdown ShutdownReason;
        public MsgStatus msgStatus = MsgStatus.Unset;
        public MsgState msgState = MsgState.Unset;
        public ChangedMsg changedMsg = ChangedMsg.Unset;
        public DateTime TimeStamp = DateTime.Now;
        public string ShutdownDescription = "";
        public string SessionDescription = "";
        public int Priority = 0;

        public ComEnum.CallRequestTypeEnum SessionType = ComEnum.CallRequestTypeEnum.RadioEnable;
        /// <summary>
        /// A cached copy of the last text built by GetRunTime. It starts at the zero form of that
        /// text.
        /// </summary>
        public string RunTime = "0 min 0 sec";
        public bool VoiceCall = false;
        public bool updateSessionIdFlag = false;
        public bool DeclaredEmergency = false;
        public int DeclarerId = 0;
        public bool PrivateCall = false;

        public RtdSession(SytaDor.rtd.NnmNewSessionRtd msg)
        {
            // Save based on msg

            SessionId = msg.SessionId;
            SourceId = msg.SourceId;
            TargetId = msg.TargetId;

            RepeaterId = msg.RepeaterId;
            RepeaterSlot = msg.RepeaterSlot;

            // Session Type
            SessionType = (ComEnum.CallRequestTypeEnum)msg.SessionType;

            // What type of session is this?
            if ((SessionType == ComEnum.CallRequestTypeEnum.PrivateCall) ||
                (SessionType == ComEnum.CallRequestTypeEnum.GroupCall) ||
                (SessionType == ComEnum.CallRequestTypeEnum.PrivatePhoneCall) ||
                (SessionType == ComEnum.CallRequestTypeEnum.SiteAllCall) ||
                (SessionType == ComEnum.CallRequestTypeEnum.EmergencyCall) ||
                (SessionType == ComEnum.CallRequestTypeEnum.MultigroupCall) ||
                (SessionType == ComEnum.CallRequestTypeEnum.NetworkWideAllCall)
                )
            {
                // Only the seven call types listed above count as voice calls. Every other type,
                // such as RadioEnable, leaves this false.
                VoiceCall = true;
            }

            // The raw value 7 is cast and matched along with the named emergency types. Later,
            // EmergencyDeclarer reads this flag to decide whether to turn the session into an
            // emergency call.
            if ((SessionType == ComEnum.CallRequestTypeEnum.EmergencyCall) ||
                (SessionType == (ComEnum.CallRequestTypeEnum)7) ||
                (SessionType == ComEnum.CallRequestTypeEnum.EmergencyAlert) ||
                (SessionType == ComEnum.CallRequestTypeEnum.EmergencyAlertUpdate) ||
                (SessionType == ComEnum.CallRequestTypeEnum.EmergencyLocationUpdate)
                )
            {
                DeclaredEmergency = true;
            }

            // The initial session state
            SessionState = (SessionEnum.SessionState)msg.SessionState;
            // Place_In_Q is always stored as InCall, so the display never shows a queued state.
            // SessionChanged maps it the same way.
            if (SessionState == SessionEnum.SessionState.Place_In_Q)
            {
                SessionState = SessionEnum.SessionState.InCall;
            }

            // This is where the run timer starts. GetRunTime measures from here until
            // SessionChanged restarts it.
            TimeStamp = System.DateTime.Now;

            Priority = msg.Priority;

            // Initialize session with RTD flags
            CheckSessionFlags(msg);
        }

        /// <summary>
        /// Check and update subsession
        /// </summary>
        private void CheckSessionFlags(SytaDor.rtd.NtiRtdMsg msg)
        {
            // Flags is replaced, not combined with earlier values, so only the latest message's
            // bits count. A message with no bits set leaves the state and reason as they were.
            Flags = msg.RtdFlags;

            // Bit value 2 takes precedence over 1. Flags = 3 gives Error_Shutdown, and Flags = 1
            // gives Normal_Shutdown.
            if ((Flags & 2) == 2 ||
                (Flags & 1) == 1)
            {

                // We got a shutdown signal from one of the ends
                // Either or both could be in this list

                if ((Flags & 2) == 2)
                {
                    ShutdownReason = SessionEnum.SessionShutdown.Error_Shutdown;
                }
                else
                {
                    // Normal end to session
                    ShutdownReason = SessionEnum.SessionShutdown.Normal_Shutdown;
                }

                SessionState = SessionEnum.SessionState.Shutdown;
                ShutdownDescription = msg.Detail;

                // When getting a shutdown, clear the session description
                SessionDescription = "";
            }
        }

        public void SessionEnded(SytaDor.rtd.NnmEndSessionRtd msg)
        {
            // Set State, Type, Reason based on msg
            SessionState = SessionEnum.SessionState.Shutdown;
            // The reason comes from the message first. CheckSessionFlags then overwrites it if
            // either shutdown bit is set, for example with Error_Shutdown when bit 2 is present.
            ShutdownReason = (SessionEnum.SessionShutdown)msg.ShutdownReason;
            CheckSessionFlags(msg);
        }

        public void Keyup(SytaDor.rtd.NnmKeyupRtd msg)
        {
            // Need a session for this message to be valid
            // Keyup has no state or type update
            RepeaterId = msg.RepeaterId;
            RepeaterSlot = msg.RepeaterSlot;

            // The message's SourceId goes only into the description. The session's own SourceId is
            // left unchanged.
            SessionDescription = String.Format("Keyup Radio {0}", msg.SourceId);
            CheckSessionFlags(msg);
        }

        public void Unkey(SytaDor.rtd.NnmUnkeyRtd msg)
        {
            // Need a session for this message to be valid
            // Unkey has no state or type update
            RepeaterId = msg.RepeaterId;
            RepeaterSlot = msg.RepeaterSlot;

            SessionDescription = String.Format("Unkey Radio {0}", msg.SourceId);
            CheckSessionFlags(msg);
        }

        public void SessionChanged(SytaDor.rtd.NnmSessionStateChange msg)
        {
            // The repeater is updated only when both id and slot are nonzero. A message with
            // either one at zero keeps the previous values.
            if (msg.RepeaterId != 0 && msg.RepeaterSlot != 0)
            {
                RepeaterId = msg.RepeaterId;
                RepeaterSlot = msg.RepeaterSlot;
            }
            // Set State, Type, Reason based on msg
            if (SessionState == SessionEnum.SessionState.Pending && msg.SessionState != 2)
            {
                // Start timer for the call
                TimeStamp = System.DateTime.Now;
            }
            // The Pending check above reads the state before this line overwrites it. That is what
            // lets the timer restart exactly when a session leaves Pending for any raw state other
            // than 2.
            SessionState = (SessionEnum.SessionState)msg.SessionState;
            if (SessionState == SessionEnum.SessionState.Place_In_Q)
            {
                SessionState = SessionEnum.SessionState.InCall;
            }
            CheckSessionFlags(msg);
        }

        public void EmergencyDeclarer(SytaDor.rtd.NnmEmergencyDeclarer msg)
        {
            // The first declarer on a session that is not already an emergency turns it into an
            // EmergencyCall and takes over SourceId. DeclarerId tracks the most recent declarer in
            // every case.
            if (!DeclaredEmergency)
            {
                // manufacture
                SourceId = msg.SourceId;
                SessionType = ComEnum.CallRequestTypeEnum.EmergencyCall;
                DeclaredEmergency = true;
            }
            DeclarerId = msg.SourceId;
            CheckSessionFlags(msg);
        }

        public string GetRunTime()
        {
            // The elapsed time is measured from TimeStamp, so its meaning depends on which step
            // last reset TimeStamp.
            long diff = DateTime.Now.Ticks - TimeStamp.Ticks;
            RunTime = GetElapsedTimeString(diff);
            return RunTime;
        }

        private string GetElapsedTimeString(long ticks)
        {
            // Standardize and return a text string for the elapsed time

            int seconds = (int)(ticks / TimeSpan.TicksPerSecond);

            int minutes = seconds / 60;
            seconds = seconds - minutes * 60;

            return (String.Format("{0} min {1} sec", minutes.ToString(), seconds.ToString()));
        }

        /// <summary>
        /// The key is built from SessionId.val, so it changes after UpdateSessionId gives the
        /// session new id bytes.
        /// </summary>
        public string GetKey()
        {
            // Create key for dictionary
            return Convert.ToBase64String(SessionId.val);
        }

        /// <summary>
        /// This class only sets msgStatus, msgState and changedMsg to Unset. Nothing here assigns
        /// them any other value.
        /// </summary>
        public enum MsgStatus
        {
            Unset = 0,
            New = 1,
            Change = 2
        };

        public enum MsgState
        {
            Unset = 0,
            Active = 1,
            Busy = 2,
            Done = 3
        };

        public enum ChangedMsg
        {
            Unset = 0,
            ActiveToDone = 1,
            BusyToActive = 2,
            BusyToDone = 3
        };

        public void UpdateSessionId(SytaDor.rtd.NnmUpdateSessionId msg)
        {
            // Save new session id 
            oldSesseionId.val = msg.oldSessionId.val;
            // Only the val of the existing id fields is assigned. The flag below is the only
            // record that the id changed.
            SessionId.val = msg.newSessionId.val;
            updateSessionIdFlag = true;
        }

    }
}
