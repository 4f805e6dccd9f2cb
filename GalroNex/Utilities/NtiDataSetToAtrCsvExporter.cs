/*
 * Writes decoded records to CSV files by listening to Decoder. For each decoded record, the
 * AtrMain, AtrKeyTime and AtrEmergency tables of its DataSet are appended to one file per table,
 * named from the output path plus a translated suffix that carries a sheet number. ExportAsync
 * stores the inputs and runs HandleExport on a long-running task. HandleExport attaches to the
 * decoder's RecordDecoded and Completed events, blocks until decoding ends, and reports progress
 * from a 100 ms timer. Writers stay open between records, and the Completed handler closes them
 * under the same lock that the writes use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SytaDor.Util;

namespace GalroNex.Utilities
{
  public class NtiDataSetToAtrCsvExporter : NtiExporter
  {
    /// <summary>
    /// Both the record handler and the completion handler take this lock, so the final close of the
    /// writers never overlaps a write.
    /// </summary>
    private object exportLockObject;
    /// <summary>
    /// Counts the rows written to each table's current file, keyed by table name. The count goes
    /// back to 0 when a file is full, which makes the next row start a new file with its own
    /// header.
    /// </summary>
    private Dictionary<string, int> rowCounts;
    /// <summary>
    /// Holds the current file number for each table. It rises by one before the first row of each
    /// file, so the first file is number 1.
    /// </summary>
    private Dictionary<string, int> sheetNumbers;
    /// <summary>
    /// Holds the open stream for each table name. Streams stay open across decoded records and are
    /// replaced only on rollover or cleared on completion.
    /// </summary>
    private Dictionary<string, FileStream> fileStreams;
    private Dictionary<string, StreamWriter> streamWriters;
    /// <summary>
    /// Sets how many data rows a file holds, not counting the header, before output moves to the
    /// next numbered file.
    /// </summary>
    private const int MAX_RECORDS_PER_SHEET = 65000;

    public NtiDataSetToAtrCsvExporter() {
      this.exportLockObject = new object();

      this.rowCounts = new Dictionary<string, int>();
      this.sheetNumbers = new Dictionary<string, int>();
      this.fileStreams = new Dictionary<string, FileStream>();
      this.streamWriters = new Dictionary<string, StreamWriter>();
    }

    /// <summary>
    /// Saves the arguments in instance fields that HandleExport and ExportRecords read, then runs
    /// the export on a separate task.
    /// </summary>
    public override Task ExportAsync(Stream inputStream, string outputPath, CancellationToken token) {
      this.inputStream = inputStream;
      this.outputPath = outputPath;
      this.token = token;

      // CancellationToken.None lets the task always start, so an already cancelled token ends it
      // through the early return as a completed task. LongRunning suits the blocking Wait inside
      // HandleExport.
      return Task.Factory.StartNew(() => {
        if (token.IsCancellationRequested) {
          return;
        }
        HandleExport();
      },
      CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
    }

    private void HandleExport() {

      // Resets the counters that the timer reports, so a new run does not show figures left from
      // an earlier run.
      recordCount = 0;
      progress = 0;
      maxProgress = 100;

      // Reports progress on a thread-pool thread every 100 ms, with the first report 100 ms after
      // this point, while the decoder runs.
      Timer timer = new System.Threading.Timer(new TimerCallback((state) => {
        UpdateProgress(recordCount, progress, maxProgress);
      }), null, 100, 100);

      // Runs once for each decoded record. The three tables are written under the lock, then the
      // record count rises, and decoded and bytes become the progress value and its maximum.
      NtiBinaryToDataSetDecoder.RecordDecodedDelegate recordDecodedDelegate = 
        new NtiBinaryToDataSetDecoder.RecordDecodedDelegate((dataSet, decoded, bytes) => {
          lock (exportLockObject) {
            // Each translated string serves as a format pattern for the file-name suffix, with the
            // sheet number filling its {0}.
            ExportRecords(dataSet.Tables["AtrMain"], Translator.Lang.GetString("@Air_Time_KEY_3"), MAX_RECORDS_PER_SHEET);
            ExportRecords(dataSet.Tables["AtrKeyTime"], Translator.Lang.GetString("@Air_Time_KEY_4"), MAX_RECORDS_PER_SHEET);
            ExportRecords(dataSet.Tables["AtrEmergency"], Translator.Lang.GetString("@Air_Time_KEY_5"), MAX_RECORDS_PER_SHEET);
          }
          recordCount++;
          progress = decoded;
          maxProgress = bytes;
        });

      // UpdateComplete runs only after the lock is released and every writer and stream has been
      // closed.
      NtiProgress.NtiCompleted completedDelegate = new NtiProgress.NtiCompleted((success) => {
        lock (exportLockObject) {
          // Flushes and closes every open writer and stream, then clears the per-table maps so a
          // later export opens fresh files and counts from the start.
          foreach (KeyValuePair<string, StreamWriter> writerKeyValue in streamWriters) {
            writerKeyValue.Value.Flush();
            writerKeyValue.Value.Close();
            writerKeyValue.Value.Dispose();
          }
          foreach (KeyValuePair<string, FileStream> fileStreamKeyValue in fileStreams) {
            fileStreamKeyValue.Value.Close();
          }
          streamWriters.Clear();
          fileStreams.Clear();
          rowCounts.Clear();
          sheetNumbers.Clear();
        }
        UpdateComplete(success);
      });

      // The handlers are attached before StartAsync so that no record or completion is missed. The
      // cast to NtiProgress is needed to reach the Completed event.
      Decoder.RecordDecoded += recordDecodedDelegate;
      ((NtiProgress)Decoder).Completed += completedDelegate;

      // Blocks this worker thread until decoding finishes, so the task returned by ExportAsync
      // completes only after that.
      Decoder.StartAsync(inputStream, token).Wait();

      // Detaching the handlers stops them from writing with this run's state if Decoder raises
      // events later.
      Decoder.RecordDecoded -= recordDecodedDelegate;
      ((NtiProgress)Decoder).Completed -= completedDelegate;

      // Stops the periodic reports, then sends one final report with the end counts.
      timer.Dispose();
      UpdateProgress(recordCount, progress, maxProgress);
    }

    /// <summary>
    /// Appends every row of dataTable to that table's current CSV file, and opens, rolls over or
    /// reuses the file as the row count requires. It is called under exportLockObject from the
    /// record handler.
    /// </summary>
    private void ExportRecords(DataTable dataTable, string pathSuffix, int maxRecordsPerSheet) {
      if (token.IsCancellationRequested) {
        return;
      }

      // The first time a table name appears, it starts at sheet 0 with 0 rows; its first row then
      // raises the sheet number to 1.
      if (!sheetNumbers.ContainsKey(dataTable.TableName)) {
        sheetNumbers.Add(dataTable.TableName, 0);
      }

      if (!rowCounts.ContainsKey(dataTable.TableName)) {
        rowCounts.Add(dataTable.TableName, 0);
      }

      for (int dataRow = 0; dataRow < dataTable.Rows.Count; dataRow++) {
        // A row count of zero means this row starts a new file, so the sheet number moves to the
        // next value.
        if (rowCounts[dataTable.TableName] == 0) {
          sheetNumbers[dataTable.TableName]++;
        }

        // A trailing ".csv" in any letter case is removed so the suffix falls before the
        // extension. For outputPath "log.csv", suffix "_A{0}" and sheet 2, the path is
        // "log_A2.csv", and outputPath "log" gives the same result.
        var path = "";
        if (outputPath.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase)) {
          path = outputPath.Substring(0, outputPath.Length - ".csv".Length) +
            String.Format(pathSuffix, sheetNumbers[dataTable.TableName]) + ".csv";
        }
        else {
          path = outputPath + String.Format(pathSuffix, sheetNumbers[dataTable.TableName]) + ".csv";
        }

        FileStream fileStream = null;
        StreamWriter writer = null;
        // When this table has no open stream, one is opened at path. FileMode.Create empties any
        // existing file, while OpenOrCreate keeps the existing bytes and writes from the
        // beginning.
        if (!fileStreams.ContainsKey(dataTable.TableName)) {
          fileStream = new FileStream(path, rowCounts[dataTable.TableName] > 0 ? FileMode.OpenOrCreate : FileMode.Create);
          fileStreams.Add(dataTable.TableName, fileStream);

          writer = new StreamWriter(fileStream);
          streamWriters.Add(dataTable.TableName, writer);

        }
        else {
          // On rollover, the count has returned to 0 after a full file. The old writer is flushed
          // and closed, and the next numbered file is created in its place.
          if (rowCounts[dataTable.TableName] == 0 && sheetNumbers[dataTable.TableName] > 1) {
            writer = streamWriters[dataTable.TableName];
            writer.Flush();
            writer.Close();
            writer.Dispose();
            fileStream = fileStreams[dataTable.TableName];
            fileStream.Close();
            fileStream = new FileStream(path, FileMode.Create);
            fileStreams[dataTable.TableName] = fileStream;
            writer = new StreamWriter(fileStream);
            streamWriters[dataTable.TableName] = writer;
          } else {
            fileStream = fileStreams[dataTable.TableName];
            writer = streamWriters[dataTable.TableName];
          }
        }

        // Each new file begins with a header line of the column names, joined by commas.
        if (rowCounts[dataTable.TableName] == 0) {
          writer.WriteLine(String.Join(",", dataTable.Columns.Cast<DataColumn>().Select(item => item.ColumnName)));
        }

        // A value holding a comma, quote or line break is quoted, so it stays in its column.
        for (int row = 0; row < maxRecordsPerSheet && dataRow < dataTable.Rows.Count; row++, dataRow++) {
          DataRow dt = dataTable.Rows[dataRow];
          writer.WriteLine(String.Join(",", dt.ItemArray.Select(value => EscapeCsv(value))));
          rowCounts[dataTable.TableName]++;

          if (token.IsCancellationRequested) {
            break;
          }

          // Row counts persist between calls, so one file fills across many decoded records. For
          // example, with 64990 rows already in the file and 15 new rows, 10 rows finish the file,
          // the count drops to 0, and the other 5 rows go to the next file after a new header.
          if (rowCounts[dataTable.TableName] == maxRecordsPerSheet) {
            rowCounts[dataTable.TableName] = 0;
            break;
          }
        }
      }
      // Reports the counters after each table, in addition to the timer's reports.
      UpdateProgress(recordCount, progress, maxProgress);
    }

  }
}
