/*
 * Subscribes to a connection's network messages and asks the far end to start or stop the
 * real-time display stream. Each RTD message is turned into either a raised event or an update to
 * a tracked RtdSession. Sessions are kept in a dictionary keyed by the Base64 text of their
 * session-id bytes: new-session messages add entries, and later messages look them up and update
 * them. Transitions are classified through GetChanges. ProcessMsg runs under a lock on that
 * dictionary and raises NewSession or SessionChanged before returning. The message handler then
 * appends the raw message to a static per-session debug list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SytaDor;
using SytaDor.rtd;
using SytaDor.Connections;
using SytaDor.Util;
using ComEnum = SytaDor.Util.ComEnum;
using System.Runtime.CompilerServices;


namespace GalroNex.RealTimeDisplay
{
    class RtdMessageHandling
    {
        NtiConnection con;
        public event NewSessionHandler NewSession;
        public event SessionChangedHandler SessionChanged;
        public event ResourceAddedHandler ResourceAdded;
        public event ResourceRemovedHandler ResourceRemoved;
        public event InterferenceDetectedHandler InterferenceDetected;
        public event BsiTransmittingHandler BsiTransmitting;
        public event ControlChannelRolloverHander CCRollover;
        public event RepeaterLockedHandler RptrLocked;
        public event NewResourceAddedHandler NewResourceAdded;
        public event RepeaterAlarmHandler RptrAlarm;
        /// <summary>
        /// The key is Convert.ToBase64String of the session-id bytes, which gives byte arrays
        /// value-based equality as dictionary keys. Entries are removed only when a session id is
        /// replaced.
        /// </summary>
        Dictionary<string, RtdSession> sessionList;
        /// <summary>
        /// This field is static but reassigned by every constructor, so creating a second instance
        /// discards what the first one recorded. It is keyed the same way as sessionList.
        /// </summary>
        public static Dictionary<string, List<NtiRtdMsg>> debugSessionList;

        public RtdMessageHandling(NtiConnection con)
        {
            this.con = con;

            sessionList = new Dictionary<string, RtdSession>();

            debugSessionList = new Dictionary<string, List<NtiRtdMsg>>();
        }

        public void Start()
        {
            // The handler is attached before the watch request is sent, so messages sent in reply
            // already have a subscriber.
            con.NnmReceived += new NnmHandler(con_NnmReceived);
            InitRtdStream();
        }

        public void Stop()
        {
            // Removing with a new delegate instance works because delegate equality compares the
            // target object and method, not the instance.
            con.NnmReceived -= new NnmHandler(con_NnmReceived);
            StopRtdStream();
        }

        private void InitRtdStream()
        {
            // A new NnmTrans is created for each request; no transaction object is kept between
            // start and stop.
            NnmTrans NnmTrans = new NnmTrans(con);
            NnmWatchRtd Nnm = new NnmWatchRtd();
            NnmTrans.Send(Nnm);
        }

        private void StopRtdStream()
        {
            NnmTrans NnmTrans = new NnmTrans(con);
            NnmUnwatchRtd Nnm = new NnmUnwatchRtd();
            NnmTrans.Send(Nnm);
        }

        void con_NnmReceived(object sender, NtiNetMsg msg)
        {
            // Network messages that are not RTD messages are ignored.
            if (msg is NtiRtdMsg)
            {
                RtdSession session = ProcessMsg((NtiRtdMsg)msg);
                // ProcessMsg returns null for messages without a tracked session: resource, alarm
                // and similar messages, unknown ids, and a repeated new-session id. Only messages
                // tied to a tracked session reach the debug list.
                if (session != null)
                {
                    List<NtiRtdMsg> list = null;
                    // The first message for a key creates its list; later messages for the same
                    // key are appended to it.
                    if (debugSessionList.TryGetValue(Convert.ToBase64String(session.SessionId.val), out list))
                    {
                        list.Add((NtiRtdMsg)msg);
                    }
                    else
                    {
                        list = new List<NtiRtdMsg>();
                        list.Add((NtiRtdMsg)msg);
                        debugSessionList.Add(Convert.ToBase64String(session.SessionId.val), list);
                    }
                }
            }
        }

        private RtdSession ProcessMsg(NtiRtdMsg ntiRtdMsg)
        {
            // The lock guards sessionList. Every event in this method is raised while the lock is
            // still held.
            lock (sessionList)
            {

                RtdSession rtdSession = null; //---> used to hold session retrived from sessionList
                SytaDor.rtd.NnmEmergencyDeclarer edMsg;
                if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpCode_NewSessionReq)
                {
                    // The session is built from the message before the duplicate check. If its id
                    // is already tracked, the new object is dropped and null is returned, so no
                    // event fires.
                    rtdSession = new RtdSession((NnmNewSessionRtd)ntiRtdMsg);
                    if (!sessionList.ContainsKey(Convert.ToBase64String(rtdSession.SessionId.val)))
                    {
                        // The initial class is set as follows: a shutdown reason that is already
                        // set means Done; otherwise Pending means Busy, and any other state means
                        // Active. For example, a new session in Pending with reason Unset starts
                        // as Busy.
                        rtdSession.msgStatus = RtdSession.MsgStatus.New;
                        if (rtdSession.ShutdownReason != SessionEnum.SessionShutdown.Unset)
                        {
                            rtdSession.msgState = RtdSession.MsgState.Done;
                        }
                        else if (rtdSession.SessionState != SessionEnum.SessionState.Pending)
                        {
                            rtdSession.msgState = RtdSession.MsgState.Active;
                        }
                        else
                        {
                            rtdSession.msgState = RtdSession.MsgState.Busy;
                        }

                        sessionList.Add(Convert.ToBase64String((rtdSession.SessionId.val)), rtdSession);
                    }
                    else
                    {
                        rtdSession = null;
                    }

                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpCode_EndSessionReq)
                {
                    // The change is chosen from the class held before SessionEnded runs, and a
                    // session that is already Done gets Unset. msgState itself is left unchanged
                    // here.
                    NnmEndSessionRtd end = (NnmEndSessionRtd)ntiRtdMsg;
                    if (sessionList.TryGetValue(Convert.ToBase64String(end.SessionId.val), out rtdSession)) //---> retrieve the session from the sessionlist and add info to it
                    {
                        rtdSession.msgStatus = RtdSession.MsgStatus.Change;
                        rtdSession.changedMsg = RtdSession.ChangedMsg.Unset;
                        if (rtdSession.msgState == RtdSession.MsgState.Active)
                        {
                            rtdSession.changedMsg = RtdSession.ChangedMsg.ActiveToDone;
                        }
                        else if (rtdSession.msgState == RtdSession.MsgState.Busy)
                        {
                            rtdSession.changedMsg = RtdSession.ChangedMsg.BusyToDone;
                        }

                        rtdSession.SessionEnded(end);
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpCode_UnkeyReq)
                {
                    NnmUnkeyRtd unkey = (NnmUnkeyRtd)ntiRtdMsg;
                    if (sessionList.TryGetValue(Convert.ToBase64String(unkey.SessionId.val), out rtdSession))
                    {
                        rtdSession.msgStatus = RtdSession.MsgStatus.Change;
                        // The change is computed before Unkey applies the message, so it reflects
                        // the session as it stood before this message.
                        rtdSession.changedMsg = GetChanges(rtdSession);
                        rtdSession.Unkey(unkey);
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpCode_KeyupReq)
                {
                    NnmKeyupRtd key = (NnmKeyupRtd)ntiRtdMsg;
                    if (sessionList.TryGetValue(Convert.ToBase64String(key.SessionId.val), out rtdSession))
                    {
                        rtdSession.msgStatus = RtdSession.MsgStatus.Change;
                        // As with unkey, the change is computed before Keyup applies the message.
                        rtdSession.changedMsg = GetChanges(rtdSession);
                        rtdSession.Keyup(key);
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpCode_ResourceAddedReq)
                {
                    // Both resource branches depend on ResourceAdded having a subscriber. An
                    // exit-mode message is only passed on when NewResourceAdded has a subscriber.
                    if (ResourceAdded != null)
                    {
                        NnmResourceAddedRtd ra = (NnmResourceAddedRtd)ntiRtdMsg;
                        if (ra.isExitMode)
                        {
                            // Exit-mode additions also pass the peer mode along with the
                            // "repeater:slot" key.
                            if (this.NewResourceAdded != null)
                                this.NewResourceAdded(String.Format("{0}:{1}", ntiRtdMsg.RepeaterId, ntiRtdMsg.RepeaterSlot),ra.PeerMode);
                        }
                        else
                        {
                            // The key has the "repeater:slot" form, the same form SortComparerAr
                            // parses for non-CC resources.
                            ResourceAdded(String.Format("{0}:{1}", ntiRtdMsg.RepeaterId, ntiRtdMsg.RepeaterSlot));
                        }
                        
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpCode_ResourceRemovedReq)
                {
                    if (ResourceRemoved != null)
                    {
                        // Resource removal is keyed by the same "repeater:slot" text as resource
                        // addition.
                        ResourceRemoved(String.Format("{0}:{1}", ntiRtdMsg.RepeaterId, ntiRtdMsg.RepeaterSlot));
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.RtdOpCode_InterferenceDetected)
                {
                    if (InterferenceDetected != null)
                    {
                        // The boolean argument is the interference flag carried in the message.
                        InterferenceDetected(String.Format("{0}:{1}", ntiRtdMsg.RepeaterId, ntiRtdMsg.RepeaterSlot), ((NnmInterferenceRtd)ntiRtdMsg).InterferenceDetected);
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpCode_SessionStateChangeReq)
                {
                    NnmSessionStateChange change = (NnmSessionStateChange)ntiRtdMsg;
                    if (sessionList.TryGetValue(Convert.ToBase64String(change.SessionId.val), out rtdSession))
                    {
                        rtdSession.msgStatus = RtdSession.MsgStatus.Change;
                        rtdSession.SessionChanged(change);
                        // Unlike unkey and keyup, the change is computed after SessionChanged
                        // applies the message, so the new state drives the transition.
                        rtdSession.changedMsg = GetChanges(rtdSession);
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpCode_EmergencyDeclarerReq)
                {
                    edMsg = (SytaDor.rtd.NnmEmergencyDeclarer)ntiRtdMsg;
                    if (sessionList.TryGetValue(Convert.ToBase64String(edMsg.SessionId.val),out rtdSession))
                    {
                        // A session still marked New only has its type switched to emergency.
                        // Because msgStatus stays New, the block at the end raises NewSession
                        // again for this session.
                        if (rtdSession.msgStatus != RtdSession.MsgStatus.New)
                        {
                            rtdSession.msgStatus = RtdSession.MsgStatus.Change;
                            rtdSession.EmergencyDeclarer(edMsg);
                            // The shutdown reason is cleared before GetChanges runs, so an Active
                            // session is not reported as ActiveToDone by this message.
                            rtdSession.ShutdownReason = SessionEnum.SessionShutdown.Unset;
                            rtdSession.changedMsg = GetChanges(rtdSession);
                        }
                        else
                        {
                            //set the sessiontype to emergency so it will appear in the UI
                            rtdSession.SessionType = ComEnum.CallRequestTypeEnum.EmergencyCall;
                        }
                    }
                    else
                    {
                        Console.WriteLine("Session is null");
                    }

                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpcode_BsiTransmitting)
                {
                    if (BsiTransmitting != null)
                    {
                        BsiTransmitting(String.Format("{0}:{1}", ntiRtdMsg.RepeaterId, ntiRtdMsg.RepeaterSlot), ((NnmBsiTransmitting)ntiRtdMsg).BsiTransmitting);
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpCode_UpdateSessionId)
                {
                    SytaDor.rtd.NnmUpdateSessionId updateId = (SytaDor.rtd.NnmUpdateSessionId)ntiRtdMsg;
                    if (sessionList.TryGetValue(Convert.ToBase64String(updateId.oldSessionId.val), out rtdSession))
                    {
                        // The session is re-keyed: the old key is removed, and the new key is
                        // added unless it already exists. In that case the entry already under the
                        // new key is kept. msgStatus is left as it was, so the event raised below
                        // repeats the session's last kind, New or Change.
                        rtdSession.UpdateSessionId(updateId);
                        sessionList.Remove(Convert.ToBase64String(updateId.oldSessionId.val));
                        String newSessionKey = Convert.ToBase64String(updateId.newSessionId.val);
                        if (!sessionList.ContainsKey(newSessionKey))
                        {
                            sessionList.Add(newSessionKey, rtdSession);
                        }
                    }
                    else
                    {
                        Console.WriteLine("Failed try get value!!!!");
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.NnmOpcode_RtdControlChannelChange)
                {
                    NnmRtdControlChannelChange ccMsg = (NnmRtdControlChannelChange)ntiRtdMsg;
                    if (CCRollover != null)
                    {
                        // The old and new control channels are passed on as strings.
                        CCRollover(ccMsg.OldControlChannel.ToString(), ccMsg.NewControlChannel.ToString());
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.RtdOpCode_RepeaterLocked)
                {
                    if (RptrLocked != null)
                    {
                        RptrLocked(String.Format("{0}:{1}", ntiRtdMsg.RepeaterId, ntiRtdMsg.RepeaterSlot), ((NnmRepeaterLockedRtd)ntiRtdMsg).isLocked);
                    }
                }
                else if (ntiRtdMsg.OpCode == (UInt16)RtdOpCode.RtdOpCode_RepeaterAlarm)
                {
                    if (RptrAlarm != null)
                    {
                        // The peer slot and alarm code are written to the console before the alarm
                        // event is raised.
                        Console.WriteLine("peerslot : " + String.Format("{0}:{1}", ntiRtdMsg.RepeaterId, ntiRtdMsg.RepeaterSlot).ToString());
                        Console.WriteLine("AlarmCode : " + ((NnmRptrAlrmRtd)ntiRtdMsg).AlarmCode);
                        RptrAlarm(String.Format("{0}:{1}", ntiRtdMsg.RepeaterId, ntiRtdMsg.RepeaterSlot), ((NnmRptrAlrmRtd)ntiRtdMsg).IsOn, ((NnmRptrAlrmRtd)ntiRtdMsg).AlarmCode);
                    }
                }
                else
                {
                    // Opcodes not handled above are only logged, and the method returns null.
                    Console.WriteLine("ntiRtdMsg.OpCode : " + ntiRtdMsg.OpCode);
                }


                // Only session messages leave a non-null session here; resource, interference,
                // rollover, lock and alarm messages have already raised their own events above.
                if (rtdSession != null)
                {
                    if (rtdSession.msgStatus == RtdSession.MsgStatus.New)
                    {
                        if (NewSession != null)
                            NewSession(rtdSession);
                    }
                    else if (rtdSession.msgStatus == RtdSession.MsgStatus.Change)
                    {
                        if (SessionChanged != null)
                            SessionChanged(rtdSession);
                    }
                }

                return rtdSession;
            }
        }

        /// <summary>
        /// Maps the session's class and current data to a reported transition and may update the
        /// class. An Active session with a shutdown reason moves to Busy with nothing reported if
        /// it is still Pending; otherwise it returns ActiveToDone while msgState stays Active. A
        /// Busy session that has left Pending becomes Done with BusyToDone when its state is
        /// Shutdown, and Active with BusyToActive otherwise. For example, Busy moving from Pending
        /// to InCall returns BusyToActive. Done, Unset, and Busy-still-Pending all return Unset.
        /// </summary>
        private RtdSession.ChangedMsg GetChanges(RtdSession session)
        {
            RtdSession.ChangedMsg change = RtdSession.ChangedMsg.Unset;
            if (session.msgState == RtdSession.MsgState.Active)
            {
                if (session.ShutdownReason != SessionEnum.SessionShutdown.Unset)
                {
                    if (session.SessionState == SessionEnum.SessionState.Pending)
                    {
                        session.msgState = RtdSession.MsgState.Busy;
                    }
                    else
                    {
                        change = RtdSession.ChangedMsg.ActiveToDone;
                    }
                }
            }
            else if (session.msgState == RtdSession.MsgState.Busy)
            {
                if (session.SessionState != SessionEnum.SessionState.Pending)
                {
                    if (session.SessionState == SessionEnum.SessionState.Shutdown)
                    {
                        change = RtdSession.ChangedMsg.BusyToDone;
                        session.msgState = RtdSession.MsgState.Done;
                    }
                    else
                    {
                        change = RtdSession.ChangedMsg.BusyToActive;
                        session.msgState = RtdSession.MsgState.Active;
                    }
                }
            }

            return change;
        }
    }
}
