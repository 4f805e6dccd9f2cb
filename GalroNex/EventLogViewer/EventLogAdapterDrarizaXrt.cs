using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SytaDor.EventLog;

namespace GalroNex.EventLogViewer
{
    /// <summary>
    /// Reads a single DRARIZA or XRT event log file (header, then the events) into an ordered
    /// list of display items. The header names the encoder version, and the events are decoded by
    /// the parser for that version, so records of either device come out as the same rows.
    /// </summary>
    public class EventLogAdapterDrarizaXrt
        : EventLogAdapter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventLogAdapterDrarizaXrt"/> class.
        /// </summary>
        public EventLogAdapterDrarizaXrt()
        {
        }

        /// <summary>
        /// Gets the adapter.
        /// </summary>
        /// <param name="multiFile">if set to <c>true</c> [multi file].</param>
        /// <returns>the correct adapter to get event log data</returns>
        public override EventLogAdapter GetAdapter(bool multiFile)
        {
            // A file that holds several logs needs the multi-file adapter, which joins them first.
            return multiFile ? new EventLogAdapterDrarizaXrtMultiFile() : this;
        }

        /// <summary>
        /// Does the data conversion.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="isFileError">if set to <c>true</c> there was a file error.</param>
        /// <param name="isTruncated">if set to <c>true</c> the file read is truncated.</param>
        /// <returns></returns>
        protected override List<EventLogDisplayItem> DoDataConversion(string filePath, out bool isFileError, out bool isTruncated)
        {
            return DoAdapterConversion(filePath, out isFileError, out isTruncated);
        }

        /// <summary>
        /// Decodes every event of an event log file into display items, ordered by time; events
        /// logged at the same time keep their file order.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="isFileError">set to <c>true</c> when the file has no event log header or an event could not be decoded.</param>
        /// <param name="isTruncated">set to <c>true</c> when the file ends inside an event.</param>
        /// <returns>the events read up to the end of the file, an error, or Stop</returns>
        protected List<EventLogDisplayItem> DoAdapterConversion(string filePath, out bool isFileError, out bool isTruncated)
        {
            isFileError = false;
            isTruncated = false;
            List<EventLogDisplayItem> returnList = new List<EventLogDisplayItem>();
            NtiEventFactory parser = null;
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    parser = NtiEventFactoryFactory.GetEventParser(fs);
                    if (parser == null)
                    {
                        // Not an event log file.
                        isFileError = true;
                    }
                    else
                    {
                        while (fs.Position < fs.Length && isWorking)
                        {
                            // Events of a type this program has no record for come back as null
                            // and are left out.
                            NtiEvent ne = parser.DecodeEvent(fs);
                            if (ne != null)
                            {
                                returnList.Add(new EventLogDisplayItem(ne));
                            }
                        }
                    }
                }
            }
            catch (EndOfStreamException)
            {
                // The file ends inside its last event; the events before it are shown.
                isTruncated = true;
            }
            catch (Exception)
            {
                isFileError = true;
            }
            finally
            {
                if (parser != null)
                {
                    parser.Stop();
                }
            }

            // OrderBy is stable, so events with equal times stay in file order.
            return returnList.OrderBy(item => item.TimeStamp).ToList();
        }
    }
}
