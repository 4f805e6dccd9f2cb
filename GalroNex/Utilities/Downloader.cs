/*
 * Holds the settings for a download (connection, file type, output path, export filters and an
 * optional exporter) and turns a downloaded stream into a CSV file. The argument constructors all
 * chain to the last one, which also derives the transfer type from the file type.
 * NtiDataSetToCsvExporter subscribes to its decoder's per-record and completion events, appends
 * each decoded DataSet's rows as CSV lines, and reports progress from a timer while the decoder
 * runs. Decoder must be set before ExportAsync is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using SytaDor;
using SytaDor.Connections;
using SytaDor.Util;

using Trident;

namespace GalroNex.Utilities
{
    public class NtiDownloaderArgs
    {
        public NtiNetConnection Connection { get; private set; }
        public Int32 FileType { get; private set; }
        public String DefaultOutputPath { get; private set; }
        public List<EnumFileTypeFilters> FileTypeFilters { get; private set; }
        public EnumFileTypeFilters DefaultFileTypeFilter { get; private set; }
        public NtiExporter Exporter { get; private set; }
        public EnumFileTransferType FileTransferType { get; private set; }

        /// <summary>
        /// constructor for data only file download and exporting to csv
        /// </summary>
        /// <param name="connection">network connection</param>
        /// <param name="fileType">fileType</param>
        /// <param name="defaultOutputPath">defaultOutputPath</param>
        /// <param name="fileTypeFilters">filters of fileTypes for export</param>
        public NtiDownloaderArgs(
            NtiNetConnection connection,
            Int32 fileType,
            String defaultOutputPath,
            List<EnumFileTypeFilters> fileTypeFilters)
            : this(connection, fileType, defaultOutputPath, fileTypeFilters, fileTypeFilters[0])
        { }

        /// <summary>
        /// constructor for data only file download and exporting to csv.
        /// </summary>
        /// <param name="connection">network connection</param>
        /// <param name="fileType">fileType</param>
        /// <param name="defaultOutputPath">defaultOutputPath</param>
        /// <param name="fileTypeFilters">filters of fileTypes for export</param>
        /// <param name="defaultFileTypeFilter">filter to use when export dialog is opened</param>
        public NtiDownloaderArgs(NtiNetConnection connection,
            Int32 fileType,
            String defaultOutputPath,
            List<EnumFileTypeFilters> fileTypeFilters,
            EnumFileTypeFilters defaultFileTypeFilter)
            : this(connection, fileType, defaultOutputPath, fileTypeFilters, defaultFileTypeFilter, null)
        { }

        /// <summary>
        /// constructor for file download with a plugin exporter.
        /// </summary>
        /// <param name="connection">network connection</param>
        /// <param name="fileType">fileTypeToDownload</param>
        /// <param name="defaultOutputPath">name of the file</param>
        /// <param name="fileTypeFilters">filter to use when save dialog is opened</param>
        public NtiDownloaderArgs(NtiNetConnection connection,
            Int32 fileType,
            String defaultOutputPath,
            List<EnumFileTypeFilters> fileTypeFilters,
            NtiExporter exporter)
            : this(connection, fileType, defaultOutputPath, fileTypeFilters, fileTypeFilters[0], exporter)
        { }

        /// <summary>
        /// constructor for file download with a plugin exporter.
        /// </summary>
        /// <param name="connection">network connection</param>
        /// <param name="fileType">fileTypeToDownload</param>
        /// <param name="defaultOutputPath">name of the file</param>
        /// <param name="fileTypeFilters">filters to use when save dialog is opened</param>
        /// <param name="defaultFileTypeFilter">filter to use when save dialog is opened</param>
        public NtiDownloaderArgs(NtiNetConnection connection,
            Int32 fileType,
            String defaultOutputPath,
            List<EnumFileTypeFilters> fileTypeFilters,
            EnumFileTypeFilters defaultFileTypeFilter,
            NtiExporter exporter)
        {
            this.Connection = connection;
            this.FileType = fileType;
            this.DefaultOutputPath = defaultOutputPath;
            // The shorter overloads pass fileTypeFilters[0] as the default, so they need a
            // non-empty list; an empty list throws ArgumentOutOfRangeException before this body
            // runs.
            this.FileTypeFilters = fileTypeFilters;
            this.DefaultFileTypeFilter = defaultFileTypeFilter;
            this.Exporter = exporter;

            // File type 2 gives MultiFileDownload; any other value, for example 0 or 5, gives
            // SingleFileDownload.
            switch (this.FileType)
            {
                case 2:
                    this.FileTransferType = EnumFileTransferType.MultiFileDownload;
                    break;

                default:
                    this.FileTransferType = EnumFileTransferType.SingleFileDownload;
                    break;
            }
        }
    }

    public abstract class NtiExporter : NtiProgress
    {
        /// <summary>
        /// These fields keep the ExportAsync arguments for the worker task; the counters below are
        /// written by the decode callbacks and read by the progress timer.
        /// </summary>
        protected Stream inputStream;
        protected String outputPath;
        protected CancellationToken token;

        /// <summary>
        /// progress and maxProgress take the decoded and total values passed to each record
        /// callback; recordCount counts the callbacks.
        /// </summary>
        protected ulong progress;
        protected ulong maxProgress;
        protected Int32 recordCount;

        public NtiBinaryToDataSetDecoder Decoder { get; set; }

        public abstract Task ExportAsync(Stream inputStream, String outputPath, CancellationToken token);

        /// <summary>
        /// Text with no comma, quote or line break is returned as is. Anything else is wrapped in
        /// quotes, with inner quotes doubled: a,"b becomes "a,""b". Null and DBNull become empty
        /// text.
        /// </summary>
        protected static String EscapeCsv(Object value)
        {
            String text = Convert.ToString(value);
            if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }

    public class NtiDataSetToCsvExporter : NtiExporter
    {
        /// <summary>
        /// Guards the lazily created file and writer, and the row writing, inside the record
        /// callback.
        /// </summary>
        private Object exportLockObject = new Object();

        /// <summary>
        /// Created on the first decoded record, so no file is written when the decoder yields
        /// nothing.
        /// </summary>
        private FileStream fileStream;
        private StreamWriter streamWriter;

        /// <summary>
        /// The returned task completes when HandleExport returns, which is after the decoder has
        /// finished.
        /// </summary>
        public override Task ExportAsync(Stream inputStream, String outputPath, CancellationToken token)
        {
            this.inputStream = inputStream;
            this.outputPath = outputPath;
            this.token = token;

            return Task.Factory.StartNew(() =>
            {
                if (token.IsCancellationRequested) { return; }
                HandleExport();
            },
            CancellationToken.None,
            TaskCreationOptions.LongRunning,
            TaskScheduler.Default);
        }

        private void HandleExport()
        {
            // Counters are reset so a reused exporter starts from zero; maxProgress stays 100
            // until the first record reports the real total.
            this.recordCount = 0;
            this.progress = 0;
            this.maxProgress = 100;

            // Reports the counters every 100 ms, starting after 100 ms, on a thread-pool thread;
            // the counters are read without the lock.
            System.Threading.Timer timer = new System.Threading.Timer(
                state => UpdateProgress(recordCount, progress, maxProgress),
                null,
                100,
                100);

            // The header line comes from the first table seen; column names of later tables are
            // never written.
            Boolean headersWritten = false;

            //RecordDecodedDelegate delegates read one DataSet at a time.  This allows us to open and work with one record at a time.
            NtiBinaryToDataSetDecoder.RecordDecodedDelegate recordDecodedDelegate = (dataSet, decoded, bytes) =>
            {
                lock (exportLockObject)
                {
                    // FileMode.Create replaces any existing file at the output path.
                    if (fileStream == null)
                        fileStream = new FileStream(this.outputPath, FileMode.Create);

                    if (this.streamWriter == null)
                        this.streamWriter = new StreamWriter(fileStream);

                    foreach (DataTable dt in dataSet.Tables)
                    {
                        if (!headersWritten)
                        {
                            this.streamWriter.WriteLine(String.Join(",", dt.Columns.Cast<DataColumn>().Select(i => i.ColumnName)));
                            headersWritten = true;
                        }

                        foreach (DataRow row in dt.Rows)
                        {
                            this.streamWriter.WriteLine(String.Join(",", row.ItemArray.Select(v => EscapeCsv(v))));
                            // The break leaves only this table's row loop; the remaining tables of
                            // the DataSet are still visited.
                            if (token.IsCancellationRequested) { break; }
                        }
                    }
                }

                this.recordCount++;
                this.progress = decoded;
                this.maxProgress = bytes;
            };

            // Flushes and closes the writer and file, when they were opened, before reporting the
            // result.
            NtiProgress.NtiCompleted ntiCompletedDelegate = success =>
            {
                if (this.streamWriter != null)
                {
                    this.streamWriter.Flush();
                    this.streamWriter.Close();
                    this.streamWriter.Dispose();
                    this.streamWriter = null;
                }

                if (this.fileStream != null)
                    this.fileStream.Close();
                this.fileStream = null;

                UpdateComplete(success);
            };

            this.Decoder.RecordDecoded += recordDecodedDelegate;
            this.Decoder.Completed += ntiCompletedDelegate;

            // Blocks the worker until decoding ends; the handlers are removed afterwards, so a
            // later export with the same decoder does not write twice.
            this.Decoder.StartAsync(this.inputStream, this.token).Wait();

            this.Decoder.RecordDecoded -= recordDecodedDelegate;
            this.Decoder.Completed -= ntiCompletedDelegate;

            timer.Dispose();

            // One last report after the timer is disposed, so the final counts are sent even if
            // the last tick came earlier.
            UpdateProgress(recordCount, progress, maxProgress);
        }
    }
}
