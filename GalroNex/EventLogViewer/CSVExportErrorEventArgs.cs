using System;

namespace GalroNex.EventLogViewer
{
    /// <summary>
    /// Describes a failure while exporting events to a CSV file.
    /// </summary>
    public class CSVExportErrorEventArgs : EventArgs
    {
        public string FilePath { get; private set; }
        public Exception Error { get; private set; }

        public CSVExportErrorEventArgs(string filePath, Exception error)
        {
            this.FilePath = filePath;
            this.Error = error;
        }
    }
}
