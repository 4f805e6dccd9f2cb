using System;

namespace GalroNex.EventLogViewer
{
    /// <summary>
    /// Sent when an event data map has finished indexing: how many events it holds and whether
    /// some of the file could not be parsed.
    /// </summary>
    public class IndexingCompletedEventArgs : EventArgs
    {
        public int MapLength { get; private set; }
        public bool IsParsingError { get; private set; }

        public IndexingCompletedEventArgs(int mapLength, bool isParsingError)
        {
            this.MapLength = mapLength;
            this.IsParsingError = isParsingError;
        }
    }
}
