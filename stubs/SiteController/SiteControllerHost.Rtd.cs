// Part of the site controller stand-in: the real-time display feed. After a connection's
// NnmWatchRtd the site reports its resources (the two slots of each of its repeaters), then the
// call activity of its own units and groups as RTD messages, a step a tick, over and over, until
// that connection's NnmUnwatchRtd or until the connection goes away.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SytaDor;
using SytaDor.Connections;
using SytaDor.rtd;
using SytaDor.Util.ComEnum;

namespace SiteController
{
    public partial class SiteControllerHost
    {
        /// <summary>
        /// Time between two steps of the reported activity, in milliseconds. A watch started later
        /// uses the value it finds.
        /// </summary>
        public int RtdStepMs = 1000;

        /// <summary>
        /// One watching connection: its timer and where it is in the activity it is being told.
        /// </summary>
        private class RtdWatch
        {
            public NtiConnection Con;
            public Timer Timer;
            public bool ResourcesReported;
            public List<NtiRtdMsg[]> Steps = new List<NtiRtdMsg[]>();
            public int Step;
        }

        /// <summary>
        /// Watching connections. Only touched under site.SyncRoot.
        /// </summary>
        private readonly Dictionary<NtiConnection, RtdWatch> rtdWatches = new Dictionary<NtiConnection, RtdWatch>();

        private NtiNetMsg HandleWatchRtd(NtiConnection con, NtiNetMsg request)
        {
            if (!rtdWatches.ContainsKey(con))
            {
                RtdWatch watch = new RtdWatch { Con = con };
                rtdWatches.Add(con, watch);
                watch.Timer = new Timer(RtdTick, watch, RtdStepMs, RtdStepMs);
            }
            return new NnmAck();
        }

        private NtiNetMsg HandleUnwatchRtd(NtiConnection con, NtiNetMsg request)
        {
            RtdWatch watch;
            if (rtdWatches.TryGetValue(con, out watch))
            {
                EndRtdWatch(watch);
            }
            return new NnmAck();
        }

        private void EndRtdWatch(RtdWatch watch)
        {
            rtdWatches.Remove(watch.Con);
            watch.Timer.Dispose();
        }

        /// <summary>
        /// Tells one watching connection the next step: first the resources, then the activity;
        /// each round of activity is made from the site's units and groups as they are then.
        /// </summary>
        private void RtdTick(object state)
        {
            RtdWatch watch = (RtdWatch)state;
            lock (site.SyncRoot)
            {
                RtdWatch current;
                if (!rtdWatches.TryGetValue(watch.Con, out current) || current != watch)
                {
                    return;
                }
                if (!watch.Con.IsConnected)
                {
                    EndRtdWatch(watch);
                    return;
                }

                NtiRtdMsg[] messages;
                if (!watch.ResourcesReported)
                {
                    watch.ResourcesReported = true;
                    messages = RtdSlots().Select(slot => (NtiRtdMsg)new NnmResourceAddedRtd
                    {
                        RepeaterId = slot.Key, RepeaterSlot = slot.Value, PeerMode = RepeaterStatus.PM_PS_ENABLED
                    }).ToArray();
                }
                else
                {
                    if (watch.Step >= watch.Steps.Count)
                    {
                        watch.Steps = RtdActivity();
                        watch.Step = 0;
                    }
                    messages = watch.Steps.Count > 0 ? watch.Steps[watch.Step++] : new NtiRtdMsg[0];
                }

                long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                foreach (NtiRtdMsg msg in messages)
                {
                    msg.TimeStamp = now;
                    watch.Con.Send(msg);
                }
            }
        }

        /// <summary>
        /// The site's repeater slots (repeater id, slot): both slots of each repeater that can carry
        /// the control channel (CcList, or CcId alone).
        /// </summary>
        private List<KeyValuePair<int, int>> RtdSlots()
        {
            int[] repeaters = site.Info.CcList.Length > 0 ? site.Info.CcList : new[] { site.Info.CcId };
            List<KeyValuePair<int, int>> slots = new List<KeyValuePair<int, int>>();
            foreach (int repeater in repeaters.Distinct().OrderBy(r => r))
            {
                slots.Add(new KeyValuePair<int, int>(repeater, 1));
                slots.Add(new KeyValuePair<int, int>(repeater, 2));
            }
            return slots;
        }

        /// <summary>
        /// One round of activity, a step a tick: a group call of the first enabled unit to the first
        /// enabled group (requested, put on a traffic slot, keyed and unkeyed by the caller and then
        /// by the second unit, ended), then a private call of the second unit to the first on another
        /// traffic slot, then two quiet steps. A call is requested on the control channel (repeater
        /// 0) until the site gives it a slot.
        /// </summary>
        private List<NtiRtdMsg[]> RtdActivity()
        {
            List<NtiRtdMsg[]> steps = new List<NtiRtdMsg[]>();
            int[] units = site.UnitRecords.OfType<NtiSu>().Where(u => !u.IsDisabled()).Select(u => u.Id).ToArray();
            int[] groups = site.UnitRecords.OfType<NtiGroup>().Where(g => !g.IsDisabled()).Select(g => g.Id).ToArray();
            List<KeyValuePair<int, int>> traffic = RtdSlots().Where(s => !(s.Key == site.Info.CcId && s.Value == 1)).ToList();
            if (units.Length == 0 || traffic.Count == 0)
            {
                return steps;
            }

            if (groups.Length > 0)
            {
                int[] talkers = units.Take(2).ToArray();
                AddCall(steps, CallRequestTypeEnum.GroupCall, units[0], groups[0], traffic[0], talkers);
            }
            if (units.Length > 1)
            {
                AddCall(steps, CallRequestTypeEnum.PrivateCall, units[1], units[0], traffic[1 % traffic.Count], new[] { units[1], units[0] });
            }
            steps.Add(new NtiRtdMsg[0]);
            steps.Add(new NtiRtdMsg[0]);
            return steps;
        }

        private static void AddCall(List<NtiRtdMsg[]> steps, CallRequestTypeEnum type, int source, int target,
                                    KeyValuePair<int, int> slot, int[] talkers)
        {
            Tuuid session = new Tuuid();
            steps.Add(new NtiRtdMsg[] { new NnmNewSessionRtd
            {
                SessionId = session, SessionType = (int)type, SourceId = source, TargetId = target,
                SessionState = (int)SessionStateEnum.Pending, RepeaterId = 0, RepeaterSlot = 1
            } });
            steps.Add(new NtiRtdMsg[] { new NnmSessionStateChange
            {
                SessionId = session, SessionState = (int)SessionStateEnum.InCall, RepeaterId = slot.Key, RepeaterSlot = slot.Value
            } });
            foreach (int talker in talkers)
            {
                steps.Add(new NtiRtdMsg[] { new NnmKeyupRtd { SessionId = session, SourceId = talker, RepeaterId = slot.Key, RepeaterSlot = slot.Value } });
                steps.Add(new NtiRtdMsg[] { new NnmUnkeyRtd { SessionId = session, SourceId = talker, RepeaterId = slot.Key, RepeaterSlot = slot.Value } });
            }
            steps.Add(new NtiRtdMsg[] { new NnmEndSessionRtd
            {
                SessionId = session, ShutdownReason = (int)SessionShutdownEnum.Normal_Shutdown, RepeaterId = slot.Key, RepeaterSlot = slot.Value
            } });
        }
    }
}
