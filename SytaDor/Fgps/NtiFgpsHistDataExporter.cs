/*
 * Writes decoded FGPS historical superframes to a stream, in a format chosen by subclass. The
 * abstract base supplies a default extension, a file description and a progress event.
 * NtiFgpsHistDataExporterCsv implements Export by writing a header row, then one CSV row for each
 * window of each of the 16 frames in every superframe, and it raises progress after each
 * superframe. The NtiFgpsHistDataExportColsCsv enum lists the columns, and its extension class
 * turns each column into localized title text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SytaDor.Util;

namespace SytaDor.Fgps
{
    public abstract class NtiFgpsHistDataExporter
    {
        #region Properties
        public abstract string DefaultExtension { get; }

        public abstract string DefaultFileDescription { get; }
        #endregion

        #region Methods
        /// <summary>
        /// The CSV implementation checks token between superframes and between frames, and returns
        /// true whether or not it stopped early.
        /// </summary>
        public abstract bool Export(NtiFgpsHistDataFile dataFile, Stream oStream, CancellationToken token);
        #endregion

        #region Event handler
        /// <summary>
        /// Raised synchronously by UpdateProgress, so handlers run on whatever thread is calling
        /// Export.
        /// </summary>
        public event EventHandler<HistoricalDataFileProgressEventArgs> ExportProgress;
        
        protected void UpdateProgress(long progress, long max)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot leave a null to invoke.
            EventHandler<HistoricalDataFileProgressEventArgs> copy = ExportProgress;

            if (copy != null)
            {
                copy(this, new HistoricalDataFileProgressEventArgs { Progress = progress, Max = max });
            }
        }
        #endregion
    }

    public class NtiFgpsHistDataExporterCsv : NtiFgpsHistDataExporter
    {
        /// <summary>
        /// Read once when the exporter is constructed, so every row this instance writes uses the
        /// same localized date-time pattern with milliseconds.
        /// </summary>
        private string dtFormat = DateTimeHelper.GetLocalizedDtFormatWithMillis();
        
        #region Properties
        public override string DefaultExtension
        {
            get { return ".csv"; }
        }

        public override string DefaultFileDescription
        {
            // Looked up through the translator on every read.
            get { return Translator.Lang.GetString("@FgpsHistoricalData_CommaDelimitedFile"); }
        }
        #endregion

        #region Methods
        public override bool Export(NtiFgpsHistDataFile dataFile, Stream oStream, CancellationToken token)
        {
            // Disposing the writer flushes the buffered text and also closes oStream, so callers
            // cannot write to that stream afterwards.
            using (StreamWriter sw = new StreamWriter(oStream))
            {
                // NetworkId, SiteId and Count are left out of the header, as rows hold no values for them.
                sw.WriteLine(string.Join(",", Enum.GetValues(typeof(NtiFgpsHistDataExportColsCsv)).Cast<NtiFgpsHistDataExportColsCsv>()
                            .Where(col => col != NtiFgpsHistDataExportColsCsv.NetworkId
                                && col != NtiFgpsHistDataExportColsCsv.SiteId
                                && col != NtiFgpsHistDataExportColsCsv.Count)
                            .Select(col => col.Description())));

                int superframeProcessedCount = 0;

                foreach (NtiFgpsSuperframe sf in dataFile.Superframes)
                {
                    // Cancellation is checked before each superframe and before each frame; rows
                    // already written stay in the stream.
                    if (token.IsCancellationRequested) break;

                    // Every superframe is walked as 16 frames numbered 0 to 15; a frame with no
                    // windows writes no rows.
                    for (int frameNum = 0; frameNum < 16; frameNum++)
                    {
                        if (token.IsCancellationRequested) break;

                        var frame = sf.GetFrame(frameNum);

                        foreach (var w in frame)
                        {
                            // One row per window: the first five values repeat the superframe
                            // header, and the rest come from the window itself.
                            sw.Write(sf.Header.StartTime.ToString(dtFormat));
                            sw.Write(",");
                            sw.Write(sf.Header.Repeater.ToString(CultureInfo.InvariantCulture));
                            sw.Write(",");
                            sw.Write(sf.Header.Slot.ToString(CultureInfo.InvariantCulture));
                            sw.Write(",");
                            // TotalWindows and the frame interval are written with the writer's
                            // default formatting; the other numbers use the invariant culture.
                            sw.Write(sf.Header.TotalWindows);
                            sw.Write(",");
                            // The FrameType column holds the frame type's interval in seconds, not
                            // its name.
                            sw.Write(sf.Header.FrameType.IntervalSeconds().ToString(CultureInfo.InvariantCulture));
                            sw.Write(",");
                            sw.Write(w.GetFrameIntervalSeconds(sf.Header.FrameType));
                            sw.Write(",");
                            sw.Write(w.FrameNumber.ToString(CultureInfo.InvariantCulture));
                            sw.Write(",");
                            sw.Write(w.WindowNumber.ToString(CultureInfo.InvariantCulture));
                            sw.Write(",");
                            sw.Write(w.Suid.ToString(CultureInfo.InvariantCulture));
                            sw.Write(",");
                            // All set flags are joined with '|' so the whole list stays inside one
                            // comma-separated field.
                            sw.Write(w.Flags.GetAllSetFlagDescriptions("|"));
                            sw.Write(",");
                            sw.Write(w.NumberOfRequests.ToString(CultureInfo.InvariantCulture));
                            sw.Write(",");
                            sw.Write(w.NumberOfResponses.ToString(CultureInfo.InvariantCulture));
                            sw.Write(",");
                            sw.Write(w.MissedReportsCount.ToString(CultureInfo.InvariantCulture));
                            // Each row holds 13 values, one for each title in the header row
                            // (NetworkId and SiteId are never written).
                            sw.Write(Environment.NewLine);
                        }
                    }

                    // Runs after each superframe, including one cut short by cancellation. The
                    // counter is post-incremented, so with 3 superframes the reports are 0, 1 and
                    // 2 of 3.
                    this.UpdateProgress(superframeProcessedCount++, dataFile.Superframes.Count);
                }

                return true;
            }
        }
        #endregion
    }

    /// <summary>
    /// Members appear in the order Export writes its values; Count is not a column and maps to an
    /// empty description.
    /// </summary>
    public enum NtiFgpsHistDataExportColsCsv
    {
        NetworkId,
        SiteId,
        SuperframeStartDt,
        RepeaterId,
        RepeaterSlot,
        MaxWindowNumber,
        FrameType,
        FrameInterval,
        FrameNumber,
        WindowNumber,
        Suid,
        Flags,
        NumberOfRequests,
        NumberOfResponses,
        MissedReports,
        Count
    }

    public static class NtiFgpsHistDataExportColsCsvExt
    {
        /// <summary>
        /// Joins the descriptions of every enum member, NetworkId, SiteId and Count included.
        /// Unlike Export's header, this gives 16 fields, and the last is empty because Count has no
        /// title.
        /// </summary>
        public static string GetHeaderRow()
        {
            string header = string.Empty;
            var descrList = Enum.GetValues(typeof(NtiFgpsHistDataExportColsCsv)).Cast<NtiFgpsHistDataExportColsCsv>()
                            .Select(col => col.Description()).ToList();
            header = string.Join(",", descrList);
            return header;
        }

        /// <summary>
        /// Maps a column to its localized title; Count, or any value without a case, gives an empty
        /// string.
        /// </summary>
        public static string Description(this NtiFgpsHistDataExportColsCsv colCsv)
        {
            string colDescr = string.Empty;
            switch (colCsv)
            {
                case NtiFgpsHistDataExportColsCsv.NetworkId:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_NetworkId");
                    break;
                case NtiFgpsHistDataExportColsCsv.SiteId:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_SiteId");
                    break;
                case NtiFgpsHistDataExportColsCsv.SuperframeStartDt:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_SuperframeStartTime");
                    break;
                case NtiFgpsHistDataExportColsCsv.RepeaterId:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_RepeaterId");
                    break;
                case NtiFgpsHistDataExportColsCsv.RepeaterSlot:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_SlotId");
                    break;
                case NtiFgpsHistDataExportColsCsv.MaxWindowNumber:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_MaxWindowNumber");
                    break;
                case NtiFgpsHistDataExportColsCsv.FrameType:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_FrameTypeSecs");
                    break;
                case NtiFgpsHistDataExportColsCsv.FrameInterval:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_FrameIntervalSecs");
                    break;
                case NtiFgpsHistDataExportColsCsv.FrameNumber:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_FrameNumber");
                    break;
                case NtiFgpsHistDataExportColsCsv.WindowNumber:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_WindowNumber");
                    break;
                case NtiFgpsHistDataExportColsCsv.Suid:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_SUID");
                    break;
                case NtiFgpsHistDataExportColsCsv.Flags:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_Flags");
                    break;
                case NtiFgpsHistDataExportColsCsv.NumberOfRequests:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_NumberOfRequests");
                    break;
                case NtiFgpsHistDataExportColsCsv.NumberOfResponses:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_NumberOfResponses");
                    break;
                case NtiFgpsHistDataExportColsCsv.MissedReports:
                    colDescr = Translator.Lang.GetString("@NtiFgpsHistDataExportColsCsvExt_MissedReports");
                    break;
                default:
                    colDescr = string.Empty;
                    break;
            }

            return colDescr;
        }
    }
}
