/*
 * Reads XML call-log data from the base decoder's input stream and turns each CallRecord element
 * into one row of a DataTable named TorririxCallLog, whose columns come from a translated
 * comma-separated header. A caller-supplied action fills each row. After every record a copy of
 * the DataSet goes to FireRecordDecoded and the DataSet is cleared. A timer reports the stream
 * position as progress, and the result is false if any record failed.
 */
using System;
using System.Xml;
using System.Linq;
using System.IO;
using System.Timers;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Xml.Linq;

namespace SytaDor.Util {
    /// <summary>
    /// This decoder class decodes XML (TORRIRIX call log data) to DataSet.
    /// </summary>
    public class NtiTorririxCallLogBinaryToDataSetDecoder : NtiBinaryToDataSetDecoder {
        /// <summary>
        /// Fills a new row from one CallRecord element; an exception it throws marks the decode as
        /// failed, but the row is still added.
        /// </summary>
        private Action<DataRow, XElement> updateRowWithRecord;

        /// <param name="updateRowWithRecord">The action to handle how to format the xml data</param>
        public NtiTorririxCallLogBinaryToDataSetDecoder(Action<DataRow, XElement> updateRowWithRecord) {
            this.updateRowWithRecord = updateRowWithRecord;
        }

        /// <summary>
        /// Decode runs synchronously here, and its success flag goes straight to UpdateComplete.
        /// </summary>
        protected override void HandleStart() {
            UpdateComplete(Decode(inputStream, token));
        }
        
        private Boolean Decode(Stream inputStream, CancellationToken token) {

                        var hasFailures = false;
                        var progress = 0UL; 
                        UInt64 maxProgress = (UInt64) inputStream.Length;

                        // Fires on a thread-pool thread every 100 ms, starting after the first 100
                        // ms, and reads progress as last set by the loop.
                        var timer = new System.Threading.Timer(state => {

                            UpdateProgress(0, progress, maxProgress);

                            }, null, 100, 100);
                        
                        DataTable dt = result.Tables.Add("TorririxCallLog");
                        
                        DataColumnCollection cols = dt.Columns;
                        string[] columnNames = SytaDor.Translator.Lang.GetString("@Torririx_Call_Log_CSV_Header").Split(',');
                        cols.AddRange(columnNames.Select(item => new DataColumn(item)).ToArray()); 

                        // The outer loop builds a fresh reader whenever the inner loop stops
                        // before the stream ends; cancellation is checked here, before each new
                        // reader, not inside the element loop.
                        while (inputStream.Position < inputStream.Length) {
                                        if (token.IsCancellationRequested)
                                            break;
                                        XmlTextReader reader = new XmlTextReader(inputStream);
                                        reader.XmlResolver = null;
                                        var readerAdvanced = false;
                                        // XNode.ReadFrom leaves the reader on the node after the
                                        // element, so readerAdvanced skips the next Read call;
                                        // without it, a CallRecord that directly follows another
                                        // would be passed over.
                                        while (readerAdvanced || reader.Read()) { 
                                        readerAdvanced = false;
                                        progress = (UInt64)inputStream.Position;
                                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "CallRecord") {
                                            // XElement doesn't support streaming. See XStreamingElement for build elements.
                                            try {
                                                XElement el = (XElement) XNode.ReadFrom(reader);
                                                readerAdvanced = true;
                                                var row = dt.NewRow();
                                                    try {
                                                        updateRowWithRecord(row, el);
                                                    } catch (Exception) {
                                                        hasFailures = true;
                                                    }
                                                dt.Rows.Add(row);
                                                // The copy is sent before Clear, so each handler
                                                // receives one record while the table and its
                                                // columns stay in place for the next row.
                                                FireRecordDecoded(result.Copy());
                                                result.Clear();
                                            } catch (Exception) {
                                                hasFailures = true;
                                            }
                                        }
                                        }
                        }
                        timer.Dispose();

                        UpdateProgress(0, progress, maxProgress);

                        return !hasFailures;
                    }         
    }
}
