using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GalroNex.RealTimeDisplay;
using SytaDor;
using SytaDor.Connections;
using SytaDor.rtd;
using Xunit;

namespace GalroNex.Tests
{
    public class RealTimeDisplayTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public RealTimeDisplayTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Reads a private grid of the form by field name. If the field is renamed, GetField
        /// returns null and the call throws.
        /// </summary>
        private static DataGridView Grid(NtiRealTimeDisplay form, string name)
        {
            return (DataGridView)typeof(NtiRealTimeDisplay).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Convert.ToString turns a null cell into "", so empty cells compare as empty strings.
        /// </summary>
        private static string[] Row(DataGridViewRow row, params string[] columns)
        {
            return columns.Select(c => Convert.ToString(row.Cells[c].Value)).ToArray();
        }

        /// <summary>
        /// Pumps the form's messages until the condition holds or the time is up.
        /// </summary>
        private static void PumpUntil(Func<bool> condition, int seconds)
        {
            // DoEvents runs the form's handlers on this thread. On timeout it returns without
            // failing, and the asserts that follow report it.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Showing the display watches the site: the site's group call shows among the sessions in
        /// progress on its traffic slot, then moves to the history when it ends. Closing it unwatches:
        /// no more real-time messages come.
        /// </summary>
        [Fact]
        public void ShowsASessionStartAndEndAndStopsTheFeedWhenClosed()
        {
            // A short real-time step, so the whole call starts and ends within the 20 s pumped
            // below.
            site.Host.RtdStepMs = 100;
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("monitor", "monitor123", out netCon);
            try
            {
                int rtdMessages = 0;
                // The handler may run off the test thread; Interlocked keeps the count exact.
                netCon.Con.NnmReceived += (s, m) => { if (m is NtiRtdMsg) Interlocked.Increment(ref rtdMessages); };

                // The grids' column names (ColNames).
                string[] columns = { "Session Type", "Source ID", "Target ID", "Peer : Slot" };
                using (NtiRealTimeDisplay form = new NtiRealTimeDisplay(netCon))
                {
                    DataGridView active = Grid(form, "dgvActive");
                    DataGridView history = Grid(form, "dgvHistory");
                    string[] inCall = null;
                    form.Show();
                    PumpUntil(() =>
                    {
                        // The row is caught the first time it shows InCall, because once the call
                        // ends it leaves the active grid (asserted below).
                        if (inCall == null && active.Rows.Count == 1 && Convert.ToString(active.Rows[0].Cells["Session State"].Value) == "InCall")
                            inCall = Row(active.Rows[0], columns);
                        // Pumping stops as soon as the ended call reaches the history.
                        return history.Rows.Count > 0;
                    }, 20);

                    Assert.Equal(new[] { "Group Call", "1001", "100", "1:2" }, inCall);
                    Assert.Equal(new[] { "Group Call", "1001", "100", "1:2", "Shutdown", "Normal shutdown" },
                        Row(history.Rows[0], "Session Type", "Source ID", "Target ID", "Peer : Slot",
                            "Session State", "Shutdown Reason"));
                    Assert.Equal(0, active.Rows.Count);

                    form.Close();
                }

                // Messages already in flight at close get 500 ms to arrive. Any rise over the next
                // second means the feed was still on.
                Thread.Sleep(500);
                int afterClose = rtdMessages;
                Thread.Sleep(1000);
                Assert.Equal(afterClose, rtdMessages);
            }
            finally
            {
                mgr.Stop();
            }
        }

        /// <summary>
        /// A locked repeater's slot shows its state in red on a coral button, not as a call.
        /// </summary>
        [Fact]
        public void ALockedRepeaterSlotShowsAsAnAlarm()
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("monitor", "monitor123", out netCon);
            try
            {
                using (NtiRealTimeDisplay form = new NtiRealTimeDisplay(netCon))
                {
                    // Reading Handle creates the form's window without showing it, so the form can
                    // take messages.
                    Assert.NotEqual(IntPtr.Zero, form.Handle);
                    // "9:2" is the "Peer : Slot" key, peer 9 on slot 2.
                    FormDriver.Call(form, "rtd_NewResourceAdded", "9:2", RepeaterStatus.PM_PS_LOCKED);
                    IDictionary resources = FormDriver.Field<IDictionary>(form, "resources");
                    // The resource is only added once the pump has run the form's work.
                    PumpUntil(() => resources.Contains("9:2"), 5);
                    Assert.Equal(Color.Red, FormDriver.Field<Label>(resources["9:2"], "callType").ForeColor);
                    Assert.Equal(Color.LightCoral, FormDriver.Field<Button>(resources["9:2"], "resourceID").BackColor);
                }
            }
            finally
            {
                mgr.Stop();
            }
        }

        /// <summary>
        /// What the site encodes the client decodes: an unkey keeps its session and unit, a
        /// resource its peer mode and slot.
        /// </summary>
        [Fact]
        public void RtdMessagesSurviveTheWire()
        {
            NtiNetMsgBuilder builder = new NtiNetMsgBuilder();
            NnmUnkeyRtd unkey = new NnmUnkeyRtd { SessionId = new Tuuid(), SourceId = 1002, RepeaterId = 5, RepeaterSlot = 2 };
            NnmResourceAddedRtd resource = new NnmResourceAddedRtd { PeerMode = RepeaterStatus.PM_PS_LOCKED, RepeaterId = 7, RepeaterSlot = 1 };
            // Both messages share one buffer, so the reader must find where the first one ends.
            byte[] a = builder.Encode(unkey), b = builder.Encode(resource);
            byte[] wire = a.Concat(b).ToArray();

            NtiNetMsgBuilder reader = new NtiNetMsgBuilder();
            // The reader returns the messages in buffer order, which is why they are checked as
            // read[0] and read[1].
            Assert.True(reader.Read(wire, 0, wire.Length));
            NtiNetMsg[] read = reader.All().ToArray();

            NnmUnkeyRtd unkeyRead = Assert.IsType<NnmUnkeyRtd>(read[0]);
            // Sessions are compared by val, not as Tuuid objects.
            Assert.Equal(unkey.SessionId.val, unkeyRead.SessionId.val);
            Assert.Equal(new[] { 1002, 5, 2 }, new[] { unkeyRead.SourceId, unkeyRead.RepeaterId, unkeyRead.RepeaterSlot });
            NnmResourceAddedRtd resourceRead = Assert.IsType<NnmResourceAddedRtd>(read[1]);
            Assert.Equal(RepeaterStatus.PM_PS_LOCKED, resourceRead.PeerMode);
            Assert.Equal(new[] { 7, 1 }, new[] { resourceRead.RepeaterId, resourceRead.RepeaterSlot });
        }
    }
}
