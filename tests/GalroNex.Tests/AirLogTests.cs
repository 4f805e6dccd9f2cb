using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GalroNex.AirLog;
using GalroNex.Utilities;
using SytaDor;
using SytaDor.Connections;
using SytaDor.Util;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    public class AirLogTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public AirLogTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The air-time logger downloads the site's log and, once the user saved it as CSV in its
        /// save dialog and read its success message, the files it wrote hold one row per call.
        /// </summary>
        [Fact]
        public void DownloadsTheAirLogAndExportsOneCsvRowPerCall()
        {
            // A fresh folder per run, so leftover files from another run cannot satisfy the
            // asserts. The finally block deletes it.
            string outDir = Path.Combine(Path.GetTempPath(), "GalroNexAirLog-" + Guid.NewGuid().ToString("N"));
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            // The site's handlers read the log under SyncRoot, so changes from the test take the
            // same lock. The comma and quotes in this text force CSV quoting, checked on rows[3].
            lock (site.Host.Site.SyncRoot)
                site.Host.Site.AirLog[2].ErrorDescription = "Target \"1001\" busy, answered";
            try
            {
                using (MelderiaAirLoggerDownloader form = new MelderiaAirLoggerDownloader(netCon, outDir, new NtiDataSetToAtrCsvExporter()))
                {
                    // Reads the private "args" field of MelderiaDownloader, so renaming that field
                    // breaks this test.
                    NtiDownloaderArgs args = (NtiDownloaderArgs)typeof(MelderiaDownloader)
                        .GetField("args", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    // Network 12 and site 3 come from the site the fixture seeds.
                    Assert.StartsWith(Path.Combine(outDir, "Air Time Logger Files", "Network_12_Site_3", "Network_12_Site_3_AirTimeLog_"), args.DefaultOutputPath);

                    Answer(f => f.GetType().Name == "DialogForm", f =>
                    {
                        // Mono's save dialog: its form's owner holds the controls.
                        FileDialog dialog = Field<FileDialog>(f, "owner");
                        // These are private field names of Mono's FileDialog. Where a field is
                        // missing, GetField gives null and GetValue throws. CSV is chosen by its
                        // index in the form's own filter list, so reordering the filters does not
                        // matter.
                        Func<string, object> part = name => typeof(FileDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        ((ComboBox)part("fileTypeComboBox")).SelectedIndex = args.FileTypeFilters.IndexOf(EnumFileTypeFilters.csv);
                        ((ComboBox)part("fileNameComboBox")).Text = Path.Combine(outDir, "log.csv");
                        ((Button)part("openSaveButton")).PerformClick();
                    });
                    Answer(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.OK);
                    // Reading Handle creates the window handle, though the form is never shown.
                    Assert.NotEqual(IntPtr.Zero, form.Handle);
                    form.Start();
                    // Waits at most 30 seconds for the form to start closing.
                    PumpUntil(() => form.IsFormClosing, 30);
                    Assert.Equal(EnumOverallState.Completed, form.OverallState);
                    Assert.Equal(Path.Combine(outDir, "log.csv"), form.ActualOutputPath);
                }

                // rows[0] is the header, so call i is on row i + 1. For example, calls[4] is
                // rows[5].
                NtiAirTimeRecord[] calls = site.Host.Site.AirLog.ToArray();
                // The exporter writes several files from the chosen name: log.csv gives
                // log_Calls_1.csv, log_KeyTimes_1.csv and log_Emergencies_1.csv.
                string[] rows = File.ReadAllLines(Path.Combine(outDir, "log_Calls_1.csv"));
                Assert.Equal("Call ID,Source ID,Target ID,Call Type,Assigned Repeater,Assigned Slot,Start Date/Time,End Date/Time,Shutdown Reason,Failure Description", rows[0]);
                Assert.Equal(calls.Length + 1, rows.Length);
                // The times are formatted the way the exporter does, so the test holds in any
                // culture.
                string start = DateTimeHelper.JavaTimeToDateTime(calls[1].CallStartTime).ToString(DateTimeHelper.GetLocalizedDtFormatWithMillis());
                string end = DateTimeHelper.JavaTimeToDateTime(calls[1].CallEndTime).ToString(DateTimeHelper.GetLocalizedDtFormatWithMillis());
                // A call with no failure description ends in an empty last field.
                Assert.Equal(string.Join(",", Hex(calls[1].CallId), "1001", "100", "Group Call", "1", "2", start, end, "Normal shutdown", ""), rows[2]);
                Assert.StartsWith(Hex(calls[0].CallId) + ",1001,100,Registration,", rows[1]);
                // Quotes inside the field are doubled and the whole field is quoted, as in RFC
                // 4180.
                Assert.EndsWith(",Normal shutdown,\"Target \"\"1001\"\" busy, answered\"", rows[3]);
                Assert.EndsWith(",The subscriber did not answer,No answer from the target radio", rows[5]);

                string[] keyTimes = File.ReadAllLines(Path.Combine(outDir, "log_KeyTimes_1.csv"));
                // One row per key-up, in call order and then key-up order. calls[0] and calls[4]
                // have none.
                Assert.Equal(new[] { "Call ID,Unit ID Keyed Up,Key Time",
                    Hex(calls[1].CallId) + ",1001," + calls[1].keyups[0].KeyTime, Hex(calls[1].CallId) + ",1002," + calls[1].keyups[1].KeyTime,
                    Hex(calls[2].CallId) + ",1002," + calls[2].keyups[0].KeyTime, Hex(calls[2].CallId) + ",1001," + calls[2].keyups[1].KeyTime,
                    Hex(calls[3].CallId) + ",1002," + calls[3].keyups[0].KeyTime }, keyTimes);
                // Only calls[3] was declared an emergency.
                Assert.Equal(new[] { "Call ID,Emergency Declared By", Hex(calls[3].CallId) + ",1002" },
                    File.ReadAllLines(Path.Combine(outDir, "log_Emergencies_1.csv")));
            }
            finally
            {
                // Restores the seeded log so later tests in this fixture see it unchanged.
                lock (site.Host.Site.SyncRoot)
                    site.Host.Site.SeedAirLog();
                mgr.Stop();
                if (Directory.Exists(outDir))
                    Directory.Delete(outDir, true);
            }
        }

        /// <summary>
        /// An empty log ends the form's run before the save dialog, as the zero-length error its
        /// warning is shown for.
        /// </summary>
        [Fact]
        public void AnEmptyLogEndsInTheZeroLengthError()
        {
            string outDir = Path.Combine(Path.GetTempPath(), "GalroNexAirLog-" + Guid.NewGuid().ToString("N"));
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            // The empty log is also restored in finally, even when an assert fails.
            lock (site.Host.Site.SyncRoot)
                site.Host.Site.AirLog.Clear();
            try
            {
                using (MelderiaAirLoggerDownloader form = new MelderiaAirLoggerDownloader(netCon, outDir, new NtiDataSetToAtrCsvExporter()))
                {
                    Assert.NotEqual(IntPtr.Zero, form.Handle);
                    form.Start();
                    Stopwatch watch = Stopwatch.StartNew();
                    // Polls for up to 30 seconds. A run still going after that fails on the next
                    // assert.
                    while (form.OverallState == EnumOverallState.Running && watch.Elapsed.TotalSeconds < 30)
                        Thread.Sleep(50);
                    Assert.Equal(EnumOverallState.Error, form.OverallState);
                    Assert.Equal(EnumDownloadState.ZeroLengthFileDetected, form.DownloadState);
                }
            }
            finally
            {
                lock (site.Host.Site.SyncRoot)
                    site.Host.Site.SeedAirLog();
                mgr.Stop();
                if (Directory.Exists(outDir))
                    Directory.Delete(outDir, true);
            }
        }

        private static string Hex(Tuuid id)
        {
            // The id's bytes in array order as uppercase hex without dashes. For example, bytes 0A
            // FF give "0AFF".
            return BitConverter.ToString(id.val).Replace("-", "");
        }
    }
}
