using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GalroNex.AirLog;
using GalroNex.Utilities;
using SytaDor;
using SytaDor.Connections;
using SytaDor.Util;
using SytaDor.Util.Communication;
using Xunit;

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
        /// The steps MelderiaDownloader joins once the user picked "CSV" in its save dialog: the
        /// download of the file type the air-time downloader asks for, then the exporter the form
        /// was given (with the decoder the form put on it).
        /// </summary>
        [Fact]
        public void DownloadsTheAirLogAndExportsOneCsvRowPerCall()
        {
            string outDir = Path.Combine(Path.GetTempPath(), "GalroNexAirLog-" + Guid.NewGuid().ToString("N"));
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            NtiDataSetToAtrCsvExporter exporter = new NtiDataSetToAtrCsvExporter();
            try
            {
                using (MelderiaAirLoggerDownloader form = new MelderiaAirLoggerDownloader(netCon, outDir, exporter))
                using (TempFile file = NnmCommHelper.DownloadFile(CancellationToken.None, netCon, MelderiaModuleRegister.MonRel_ADR_Log_Entry))
                {
                    NtiDownloaderArgs args = (NtiDownloaderArgs)typeof(MelderiaDownloader)
                        .GetField("args", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    Assert.StartsWith(Path.Combine(outDir, "Air Time Logger Files", "Network_12_Site_3", "Network_12_Site_3_AirTimeLog_"), args.DefaultOutputPath);
                    Assert.Equal(site.Host.Site.EncodeAirLog(), File.ReadAllBytes(file.FilePath));

                    Directory.CreateDirectory(outDir);
                    bool? success = null;
                    exporter.Completed += result => success = result;
                    using (FileStream fs = File.OpenRead(file.FilePath))
                    {
                        exporter.ExportAsync(fs, Path.Combine(outDir, "log.csv"), CancellationToken.None).Wait();
                    }
                    Assert.True(success);
                }

                NtiAirTimeRecord[] calls = site.Host.Site.AirLog.ToArray();
                string[] rows = File.ReadAllLines(Path.Combine(outDir, "log_Calls_1.csv"));
                Assert.Equal("Call ID,Source ID,Target ID,Call Type,Assigned Repeater,Assigned Slot,Start Date/Time,End Date/Time,Shutdown Reason,Failure Description", rows[0]);
                Assert.Equal(calls.Length + 1, rows.Length);
                string start = DateTimeHelper.JavaTimeToDateTime(calls[1].CallStartTime).ToString(DateTimeHelper.GetLocalizedDtFormatWithMillis());
                string end = DateTimeHelper.JavaTimeToDateTime(calls[1].CallEndTime).ToString(DateTimeHelper.GetLocalizedDtFormatWithMillis());
                Assert.Equal(string.Join(",", Hex(calls[1].CallId), "1001", "100", "Group Call", "1", "2", start, end, "Normal shutdown", ""), rows[2]);
                Assert.StartsWith(Hex(calls[0].CallId) + ",1001,100,Registration,", rows[1]);
                Assert.EndsWith(",The subscriber did not answer,No answer from the target radio", rows[5]);

                string[] keyTimes = File.ReadAllLines(Path.Combine(outDir, "log_KeyTimes_1.csv"));
                Assert.Equal(new[] { "Call ID,Unit ID Keyed Up,Key Time",
                    Hex(calls[1].CallId) + ",1001," + calls[1].keyups[0].KeyTime, Hex(calls[1].CallId) + ",1002," + calls[1].keyups[1].KeyTime,
                    Hex(calls[2].CallId) + ",1002," + calls[2].keyups[0].KeyTime, Hex(calls[2].CallId) + ",1001," + calls[2].keyups[1].KeyTime,
                    Hex(calls[3].CallId) + ",1002," + calls[3].keyups[0].KeyTime }, keyTimes);
                Assert.Equal(new[] { "Call ID,Emergency Declared By", Hex(calls[3].CallId) + ",1002" },
                    File.ReadAllLines(Path.Combine(outDir, "log_Emergencies_1.csv")));
            }
            finally
            {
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
            lock (site.Host.Site.SyncRoot)
                site.Host.Site.AirLog.Clear();
            try
            {
                using (MelderiaAirLoggerDownloader form = new MelderiaAirLoggerDownloader(netCon, outDir, new NtiDataSetToAtrCsvExporter()))
                {
                    Assert.NotEqual(IntPtr.Zero, form.Handle);
                    form.Start();
                    Stopwatch watch = Stopwatch.StartNew();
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
            return BitConverter.ToString(id.val).Replace("-", "");
        }
    }
}
