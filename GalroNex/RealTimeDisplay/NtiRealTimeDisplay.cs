using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SytaDor.AlertsAlarms;
using SytaDor.Connections;
using SytaDor.rtd;
using SytaDor.Util.ComEnum;

namespace GalroNex.RealTimeDisplay
{
    /// <summary>
    /// The real-time display of one site: its resources (a panel per repeater slot showing the
    /// call on it, interference, BSI, lock and alarm state), the sessions in progress and the calls
    /// that ended. Watching starts when the form is shown and stops (unwatch) when it closes. The
    /// message handler raises its events on the receiving thread; each one is turned into a
    /// snapshot there and shown on the form's thread.
    /// </summary>
    public partial class NtiRealTimeDisplay : Form
    {
        /// <summary>
        /// Repeater id of the site's control channel: the site's CcId when a display opens, then the
        /// new one of each control channel change. Slots reported as repeater 0 show on it too.
        /// </summary>
        public static string ControlChannelId = "0";

        /// <summary>
        /// Ended calls kept in the history list; the oldest drop off.
        /// </summary>
        private const int MAX_HISTORY_ROWS = 1000;

        private NtiNetConnection netCon;
        private RtdMessageHandling rtdMessageHandling;
        private bool isWatching = false;

        /// <summary>
        /// Resource panels by peer slot, in the form ResourceFormat.PeerSlot gives.
        /// </summary>
        private Dictionary<string, AvailableResources> resources = new Dictionary<string, AvailableResources>();
        /// <summary>
        /// Active alarm codes by peer slot.
        /// </summary>
        private Dictionary<string, List<long>> alarms = new Dictionary<string, List<long>>();
        /// <summary>
        /// Rows of the sessions in progress by session key, and the peer slot each one is shown on.
        /// </summary>
        private Dictionary<string, DataGridViewRow> activeRows = new Dictionary<string, DataGridViewRow>();
        private Dictionary<string, string> sessionSlots = new Dictionary<string, string>();

        public NtiRealTimeDisplay(NtiNetConnection netCon)
        {
            InitializeComponent();

            this.netCon = netCon;

            AddColumns(dgvActive, ColNames.SessionID, ColNames.TimeStamp, ColNames.SessionType, ColNames.SourceID,
                ColNames.TargetID, ColNames.PeerSlot, ColNames.SessionState, ColNames.RunTime, ColNames.SessionDescription);
            AddColumns(dgvHistory, ColNames.TimeStamp, ColNames.SessionType, ColNames.SourceID, ColNames.TargetID,
                ColNames.PeerSlot, ColNames.SessionState, ColNames.ShutdownReason, ColNames.RunTime, ColNames.ShutdownDescription);

            if (netCon.SiteInfoCache != null)
            {
                this.Text = String.Format("{0} - {1}", this.Text, netCon.SiteInfoCache.SiteId);
                // The site's own control channel, until it reports a rollover.
                ControlChannelId = netCon.SiteInfoCache.CcId.ToString();
            }

            rtdMessageHandling = new RtdMessageHandling(netCon.Con);
            rtdMessageHandling.NewSession += new NewSessionHandler(rtd_SessionUpdated);
            rtdMessageHandling.SessionChanged += new SessionChangedHandler(rtd_SessionUpdated);
            rtdMessageHandling.ResourceAdded += new ResourceAddedHandler(rtd_ResourceAdded);
            rtdMessageHandling.NewResourceAdded += new NewResourceAddedHandler(rtd_NewResourceAdded);
            rtdMessageHandling.ResourceRemoved += new ResourceRemovedHandler(rtd_ResourceRemoved);
            rtdMessageHandling.InterferenceDetected += new InterferenceDetectedHandler(rtd_InterferenceDetected);
            rtdMessageHandling.BsiTransmitting += new BsiTransmittingHandler(rtd_BsiTransmitting);
            rtdMessageHandling.CCRollover += new ControlChannelRolloverHander(rtd_CCRollover);
            rtdMessageHandling.RptrLocked += new RepeaterLockedHandler(rtd_RptrLocked);
            rtdMessageHandling.RptrAlarm += new RepeaterAlarmHandler(rtd_RptrAlarm);
        }

        private static void AddColumns(DataGridView dgv, params string[] names)
        {
            foreach (string name in names)
            {
                int index = dgv.Columns.Add(name, name);
                dgv.Columns[index].SortMode = DataGridViewColumnSortMode.Automatic;
            }
        }

        #region message handler events (receiving thread)

        private void rtd_SessionUpdated(RtdSession session)
        {
            // Everything shown is read here, while the handler holds its session lock.
            string key = session.GetKey();
            string oldKey = null;
            if (session.updateSessionIdFlag)
            {
                oldKey = Convert.ToBase64String(session.oldSesseionId.val);
                session.updateSessionIdFlag = false;
            }
            bool isDone = session.SessionState == SessionEnum.SessionState.Shutdown ||
                          session.msgState == RtdSession.MsgState.Done ||
                          session.changedMsg == RtdSession.ChangedMsg.ActiveToDone ||
                          session.changedMsg == RtdSession.ChangedMsg.BusyToDone;
            session.GetRunTime();
            RtdCallEvent callEvent = new RtdCallEvent(session);
            ResourceFormat rf = new ResourceFormat(session);
            bool hasSlot = session.RepeaterId != 0 || session.RepeaterSlot != 0;
            string sessionId = BitConverter.ToString(session.SessionId.val).Replace("-", "");
            string shutdownReason = ((SessionShutdownEnum)(int)session.ShutdownReason).Description();
            string shutdownDescription = session.ShutdownDescription;
            bool isEmergency = session.DeclaredEmergency;

            RunOnForm(() =>
            {
                DataGridViewRow row;
                if (oldKey != null && activeRows.TryGetValue(oldKey, out row))
                {
                    activeRows.Remove(oldKey);
                    activeRows[key] = row;
                    string slot;
                    if (sessionSlots.TryGetValue(oldKey, out slot))
                    {
                        sessionSlots.Remove(oldKey);
                        sessionSlots[key] = slot;
                    }
                }

                if (isDone)
                {
                    EndSession(key, callEvent, rf, shutdownReason, shutdownDescription);
                }
                else
                {
                    ShowSession(key, session, sessionId, callEvent, rf, hasSlot, isEmergency);
                }
            });
        }

        private void rtd_ResourceAdded(string peerSlot)
        {
            ResourceFormat rf = new ResourceFormat() { PeerSlot = peerSlot, AddResource = true };
            RunOnForm(() => ApplyResourceFormat(rf));
        }

        private void rtd_NewResourceAdded(string peerSlot, RepeaterStatus peerMode)
        {
            ResourceFormat rf = new ResourceFormat() { PeerSlot = peerSlot, NewAddResource = true, peerMode = peerMode };
            RunOnForm(() => ApplyResourceFormat(rf));
        }

        private void rtd_ResourceRemoved(string peerSlot)
        {
            ResourceFormat rf = new ResourceFormat() { PeerSlot = peerSlot, RemoveResource = true };
            RunOnForm(() => ApplyResourceFormat(rf));
        }

        private void rtd_InterferenceDetected(string peerSlot, bool interferenceDetected)
        {
            ResourceFormat rf = new ResourceFormat() { PeerSlot = peerSlot, InterferenceDetected = interferenceDetected, InterferenceClear = !interferenceDetected };
            RunOnForm(() => ApplyResourceFormat(rf));
        }

        private void rtd_BsiTransmitting(string peerSlot, bool isTransmitting)
        {
            ResourceFormat rf = new ResourceFormat() { PeerSlot = peerSlot, BsiTransmitting = isTransmitting, BsiClear = !isTransmitting };
            RunOnForm(() => ApplyResourceFormat(rf));
        }

        private void rtd_RptrLocked(string peerID, bool isLocked)
        {
            ResourceFormat rf = new ResourceFormat() { PeerSlot = peerID, RptrLockedOn = isLocked, RptrLockedOff = !isLocked };
            RunOnForm(() => ApplyResourceFormat(rf));
        }

        private void rtd_RptrAlarm(string peerSlot, bool isOn, long alarmCode)
        {
            ResourceFormat rf = new ResourceFormat() { PeerSlot = peerSlot, RptrAlarmOn = isOn, RptrAlarmClear = !isOn };
            rf.listRptrAlarmCode.Add(alarmCode);
            RunOnForm(() => ApplyResourceFormat(rf));
        }

        private void rtd_CCRollover(string oldCc, string newCc)
        {
            RunOnForm(() => RolloverControlChannel(oldCc, newCc));
        }

        #endregion

        #region display (form thread)

        /// <summary>
        /// Adds or updates the row of a session in progress and shows the call on its slot.
        /// </summary>
        private void ShowSession(string key, RtdSession session, string sessionId, RtdCallEvent callEvent, ResourceFormat rf, bool hasSlot, bool isEmergency)
        {
            DataGridViewRow row;
            if (!activeRows.TryGetValue(key, out row))
            {
                row = dgvActive.Rows[dgvActive.Rows.Add()];
                row.Cells[ColNames.SessionID].Value = sessionId;
                row.Cells[ColNames.TimeStamp].Value = callEvent.TimeStamp;
                activeRows.Add(key, row);
            }
            row.Tag = session;
            row.Cells[ColNames.SessionType].Value = rf.SessionType;
            row.Cells[ColNames.SourceID].Value = callEvent.SourceId;
            row.Cells[ColNames.TargetID].Value = callEvent.TargetId;
            row.Cells[ColNames.PeerSlot].Value = hasSlot ? callEvent.PeerSlot : string.Empty;
            row.Cells[ColNames.SessionState].Value = callEvent.SessionState.ToString();
            row.Cells[ColNames.RunTime].Value = callEvent.RunTime;
            row.Cells[ColNames.SessionDescription].Value = callEvent.SessionDescription;
            row.DefaultCellStyle.ForeColor = isEmergency ? Color.Red : dgvActive.DefaultCellStyle.ForeColor;

            // A session that moved to another slot leaves the one it was on.
            string oldSlot;
            if (sessionSlots.TryGetValue(key, out oldSlot) && (!hasSlot || oldSlot != rf.PeerSlot))
            {
                ClearSlot(key, oldSlot);
            }

            if (hasSlot)
            {
                AvailableResources panel = GetOrAddResource(rf.PeerSlot);
                panel.CallType = rf.SessionType;
                panel.SourceID = rf.SourceId;
                panel.TargetID = rf.TargetId;
                sessionSlots[key] = rf.PeerSlot;
            }
        }

        /// <summary>
        /// Moves an ended session from the sessions in progress to the top of the history and frees
        /// its slot.
        /// </summary>
        private void EndSession(string key, RtdCallEvent callEvent, ResourceFormat rf, string shutdownReason, string shutdownDescription)
        {
            DataGridViewRow row;
            if (activeRows.TryGetValue(key, out row))
            {
                activeRows.Remove(key);
                dgvActive.Rows.Remove(row);
            }

            string slot;
            if (sessionSlots.TryGetValue(key, out slot))
            {
                ClearSlot(key, slot);
            }

            dgvHistory.Rows.Insert(0, 1);
            DataGridViewRow historyRow = dgvHistory.Rows[0];
            historyRow.Cells[ColNames.TimeStamp].Value = callEvent.TimeStamp;
            historyRow.Cells[ColNames.SessionType].Value = rf.SessionType;
            historyRow.Cells[ColNames.SourceID].Value = callEvent.SourceId;
            historyRow.Cells[ColNames.TargetID].Value = callEvent.TargetId;
            historyRow.Cells[ColNames.PeerSlot].Value = callEvent.PeerSlot;
            historyRow.Cells[ColNames.SessionState].Value = callEvent.SessionState.ToString();
            historyRow.Cells[ColNames.ShutdownReason].Value = shutdownReason;
            historyRow.Cells[ColNames.RunTime].Value = callEvent.RunTime;
            historyRow.Cells[ColNames.ShutdownDescription].Value = shutdownDescription;

            while (dgvHistory.Rows.Count > MAX_HISTORY_ROWS)
            {
                dgvHistory.Rows.RemoveAt(dgvHistory.Rows.Count - 1);
            }
        }

        /// <summary>
        /// Clears the call shown on a slot, if it is still this session's.
        /// </summary>
        private void ClearSlot(string key, string slot)
        {
            sessionSlots.Remove(key);
            if (sessionSlots.ContainsValue(slot))
                return;

            AvailableResources panel;
            if (resources.TryGetValue(slot, out panel))
            {
                panel.CallType = string.Empty;
                panel.SourceID = string.Empty;
                panel.TargetID = string.Empty;
            }
        }

        /// <summary>
        /// Shows a resource change on its slot's panel.
        /// </summary>
        private void ApplyResourceFormat(ResourceFormat rf)
        {
            if (rf.RemoveResource)
            {
                AvailableResources removed;
                if (resources.TryGetValue(rf.PeerSlot, out removed))
                {
                    resources.Remove(rf.PeerSlot);
                    alarms.Remove(rf.PeerSlot);
                    flpResources.Controls.Remove(removed);
                    removed.Dispose();
                }
                return;
            }

            AvailableResources panel = GetOrAddResource(rf.PeerSlot);
            if (rf.NewAddResource)
            {
                panel.CallType = GetPeerModeText(rf.peerMode);
            }
            else if (rf.InterferenceDetected)
            {
                panel.CallType = "Interference Detected!";
            }
            else if (rf.BsiTransmitting)
            {
                panel.CallType = "BSI Transmitting";
            }
            else if (rf.RptrLockedOn)
            {
                panel.CallType = "Repeater Locked";
            }
            else if (rf.RptrAlarmOn || rf.RptrAlarmClear)
            {
                List<long> codes;
                if (!alarms.TryGetValue(rf.PeerSlot, out codes))
                {
                    codes = new List<long>();
                    alarms.Add(rf.PeerSlot, codes);
                }
                foreach (long code in rf.listRptrAlarmCode)
                {
                    codes.Remove(code);
                    if (rf.RptrAlarmOn)
                        codes.Add(code);
                }
                // The latest alarm still on is shown; none left clears the slot.
                panel.CallType = codes.Count > 0 ? RepeaterAlarmExtension.Description((int)codes[codes.Count - 1]) : string.Empty;
            }
            else if (rf.InterferenceClear || rf.BsiClear || rf.RptrLockedOff)
            {
                panel.CallType = string.Empty;
            }
        }

        /// <summary>
        /// Texts the resource panel colours as a repeater out of service; an enabled repeater shows
        /// nothing.
        /// </summary>
        private static string GetPeerModeText(RepeaterStatus peerMode)
        {
            switch (peerMode)
            {
                case RepeaterStatus.PM_PS_DISABLED:
                    return "Repeater Disabled";
                case RepeaterStatus.PM_PS_KNOCKED_DOWN:
                    return "Repeater Knocked Down";
                case RepeaterStatus.PM_PS_LOCKED:
                    return "Repeater Locked";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The control channel moved: the old one shows as a plain slot again and the new one as
        /// the control channel.
        /// </summary>
        private void RolloverControlChannel(string oldCc, string newCc)
        {
            string oldCcSlot = new ResourceFormat() { PeerSlot = ControlChannelId + ":1" }.PeerSlot;
            ControlChannelId = newCc;

            AvailableResources panel;
            if (resources.TryGetValue(oldCcSlot, out panel))
            {
                resources.Remove(oldCcSlot);
                string plainSlot = oldCc + ":1";
                panel.ResourceID = plainSlot;
                resources[plainSlot] = panel;
                MoveSlotKeys(oldCcSlot, plainSlot);
            }

            string newCcSlot = new ResourceFormat() { PeerSlot = newCc + ":1" }.PeerSlot;
            if (resources.TryGetValue(newCc + ":1", out panel))
            {
                resources.Remove(newCc + ":1");
                panel.ResourceID = newCcSlot;
                resources[newCcSlot] = panel;
                MoveSlotKeys(newCc + ":1", newCcSlot);
            }

            SortResources();
        }

        private void MoveSlotKeys(string oldSlot, string newSlot)
        {
            foreach (string key in sessionSlots.Where(item => item.Value == oldSlot).Select(item => item.Key).ToList())
            {
                sessionSlots[key] = newSlot;
            }

            List<long> codes;
            if (alarms.TryGetValue(oldSlot, out codes))
            {
                alarms.Remove(oldSlot);
                alarms[newSlot] = codes;
            }
        }

        private AvailableResources GetOrAddResource(string peerSlot)
        {
            AvailableResources panel;
            if (!resources.TryGetValue(peerSlot, out panel))
            {
                panel = new AvailableResources(peerSlot);
                resources.Add(peerSlot, panel);
                flpResources.Controls.Add(panel);
                SortResources();
            }
            return panel;
        }

        /// <summary>
        /// Orders the resource panels: control channel first, then by repeater and slot.
        /// </summary>
        private void SortResources()
        {
            ArrayList panels = new ArrayList(resources.Values.ToList());
            panels.Sort(new SortComparerAr());

            flpResources.SuspendLayout();
            for (int i = 0; i < panels.Count; i++)
            {
                flpResources.Controls.SetChildIndex((Control)panels[i], i);
            }
            flpResources.ResumeLayout();
        }

        /// <summary>
        /// Runs a display change on the form's thread, unless the form is gone.
        /// </summary>
        private void RunOnForm(MethodInvoker method)
        {
            if (IsDisposed || !IsHandleCreated)
                return;

            try
            {
                BeginInvoke(method);
            }
            catch (InvalidOperationException)
            {
                // The handle went away while the form closed.
            }
        }

        #endregion

        #region form events

        private void NtiRealTimeDisplay_Shown(object sender, EventArgs e)
        {
            rtdMessageHandling.Start();
            isWatching = true;
            timerRunTime.Start();
        }

        private void NtiRealTimeDisplay_FormClosed(object sender, FormClosedEventArgs e)
        {
            timerRunTime.Stop();
            if (isWatching)
            {
                isWatching = false;
                try
                {
                    rtdMessageHandling.Stop();
                }
                catch (Exception)
                {
                    // The connection may already be gone; there is nothing left to unwatch.
                }
            }
        }

        /// <summary>
        /// Brings the run time of the sessions in progress up to date.
        /// </summary>
        private void timerRunTime_Tick(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in activeRows.Values)
            {
                RtdSession session = row.Tag as RtdSession;
                if (session != null)
                {
                    row.Cells[ColNames.RunTime].Value = session.GetRunTime();
                }
            }
        }

        /// <summary>
        /// Ids sort as numbers; the other columns as text.
        /// </summary>
        private void dgv_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column.Name == ColNames.SourceID || e.Column.Name == ColNames.TargetID)
            {
                e.SortResult = new SortComparerInt().Compare(e.CellValue1, e.CellValue2);
                e.Handled = true;
            }
        }

        #endregion
    }
}
