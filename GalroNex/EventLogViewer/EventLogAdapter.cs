using System;
using System.Collections.Generic;

namespace GalroNex.EventLogViewer
{
    /// <summary>
    /// Reads an event log file of one device family into the rows of the event log view.
    /// </summary>
    public abstract class EventLogAdapter
    {
        /// <summary>
        /// Cleared by Stop to end a conversion in progress; the conversion loops test it between
        /// events.
        /// </summary>
        protected volatile bool isWorking = false;

        /// <summary>
        /// Gets the adapter.
        /// </summary>
        /// <param name="multiFile">if set to <c>true</c> the file holds several event logs.</param>
        /// <returns>the correct adapter to get event log data</returns>
        public virtual EventLogAdapter GetAdapter(bool multiFile)
        {
            return this;
        }

        /// <summary>
        /// Reads the event log file into display items.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="isFileError">set to <c>true</c> when the file is not an event log or could not be read.</param>
        /// <param name="isTruncated">set to <c>true</c> when the file ends inside an event, so its last events are missing.</param>
        /// <returns>the events of the file in time order; empty when nothing could be read</returns>
        public List<EventLogDisplayItem> GetDisplayItems(string filePath, out bool isFileError, out bool isTruncated)
        {
            isWorking = true;
            try
            {
                return DoDataConversion(filePath, out isFileError, out isTruncated);
            }
            finally
            {
                isWorking = false;
            }
        }

        /// <summary>
        /// Stops a conversion in progress; the items read so far are returned.
        /// </summary>
        public void Stop()
        {
            isWorking = false;
        }

        /// <summary>
        /// Does the data conversion.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="isFileError">if set to <c>true</c> there was a file error.</param>
        /// <param name="isTruncated">if set to <c>true</c> the file read is truncated.</param>
        /// <returns></returns>
        protected abstract List<EventLogDisplayItem> DoDataConversion(string filePath, out bool isFileError, out bool isTruncated);
    }
}
