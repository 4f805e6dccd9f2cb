using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroNex.EventLogViewer;
using SytaDor.EventLog;
using Trident;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    public class EventLogViewerTests
    {
        /// <summary>
        /// A fixed folder: each run overwrites its files, and nothing deletes them.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "GalroNexTests", "EventLogViewer");

        private static string WriteXrt(string name, List<NtiEvent> events)
        {
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, name);
            using (FileStream fs = File.Create(path))
                new NtiEventFactoryVersion1().Encode(events, fs);
            return path;
        }

        /// <summary>
        /// A DRARIZA file: a 16-bit count of logs, each a 32-bit length and then an XRT log.
        /// </summary>
        private static string WriteDrariza(string name, List<NtiEvent> events)
        {
            // One log of N bytes gives a file of 2 + 4 + N bytes.
            MemoryStream log = new MemoryStream();
            new NtiEventFactoryVersion1().Encode(events, log);
            string path = Path.Combine(Folder, name);
            using (FileStream fs = File.Create(path))
            {
                ByteShift.PutUint16(1, fs);
                ByteShift.PutUint32(log.Length, fs);
                // WriteTo writes the whole buffer wherever Position is, so no rewind is needed
                // after Encode.
                log.WriteTo(fs);
            }
            return path;
        }

        private static List<string[]> Rows(FrmEventLog form)
        {
            return Field<ListView>(form, "lvEvents").Items.Cast<ListViewItem>()
                .Select(row => new[] { row.SubItems[1].Text, row.SubItems[2].Text }).ToList();
        }

        [Fact]
        public void AnXrtAndADrarizaLogListAsOneListInTimeOrderAndSortByType()
        {
            // The timestamps are in milliseconds. Connect (…1000), alarm (…2000) and reboot
            // (…3000) are split across the two files, so only a merge gives this order.
            NtiEvent reboot = new NtiRebootEvent { TimeStamp = 1700000003000 };
            NtiEvent connect = new NtiSiteConnectWithReasonEvent { TimeStamp = 1700000001000, SiteNo = 4, IsConnected = true };
            NtiEvent alarm = new NtiRptrAlrmEvent { TimeStamp = 1700000002000, RepeaterId = 2, IsOn = true, AlarmType = 4 };
            string xrt = WriteXrt("xrt.log", new List<NtiEvent> { connect, reboot });
            string drariza = WriteDrariza("drariza.log", new List<NtiEvent> { alarm });

            using (FrmEventLog form = new FrmEventLog())
            {
                // The cast to object makes a params object[] parameter get the array as one
                // argument, not as its two strings.
                Call(form, "LoadFiles", (object)new[] { xrt, drariza });
                NtiEvent[] byTime = { connect, alarm, reboot };
                Assert.Equal(byTime.Select(e => new[] { e.Title, e.Details }), Rows(form));

                // A click on the type column sorts by type; a second click reverses.
                Call(form, "lvEvents_ColumnClick", null, new ColumnClickEventArgs(1));
                List<string[]> byType = byTime.OrderBy(e => e.Title).Select(e => new[] { e.Title, e.Details }).ToList();
                Assert.Equal(byType, Rows(form));
                Call(form, "lvEvents_ColumnClick", null, new ColumnClickEventArgs(1));
                byType.Reverse();
                Assert.Equal(byType, Rows(form));
            }
        }

        [Fact]
        public void AFileThatIsNotALogIsAFileErrorAndACutShortLogListsWhatItHolds()
        {
            NtiEvent first = new NtiRebootEvent { TimeStamp = 1700000001000 };
            string whole = WriteXrt("whole.log", new List<NtiEvent> { first, new NtiRebootEvent { TimeStamp = 1700000002000 } });
            string cut = Path.Combine(Folder, "cut.log");
            byte[] bytes = File.ReadAllBytes(whole);
            // Dropping the last 3 bytes cuts the second event short but leaves the first whole.
            File.WriteAllBytes(cut, bytes.Take(bytes.Length - 3).ToArray());
            string notLog = Path.Combine(Folder, "notes.txt");
            File.WriteAllText(notLog, "These are not the events you are looking for.");

            using (FrmEventLog form = new FrmEventLog())
            {
                Call(form, "LoadFiles", (object)new[] { notLog, cut });
                Assert.Equal(new[] { new[] { first.Title, first.Details } }, Rows(form));
                string status = Field<Label>(form, "lblStatus").Text;
                // Each file is named in the status with its own message: the text file under KEY_5
                // and the cut log under KEY_6.
                Assert.Contains(string.Format(Translator.Lang.GetString("@FrmEventLog_KEY_5"), "notes.txt"), status);
                Assert.Contains(string.Format(Translator.Lang.GetString("@FrmEventLog_KEY_6"), "cut.log"), status);
            }
        }
    }
}
