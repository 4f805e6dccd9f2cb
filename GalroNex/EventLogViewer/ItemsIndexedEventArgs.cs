using System;

namespace GalroNex.EventLogViewer
{
    /// <summary>
    /// Progress of an indexing pass: Position out of Length, counted in bytes of the file or in
    /// events, whichever the map walks.
    /// </summary>
    public class ItemsIndexedEventArgs : EventArgs
    {
        public long Position { get; private set; }
        public long Length { get; private set; }

        public ItemsIndexedEventArgs(long position, long length)
        {
            this.Position = position;
            this.Length = length;
        }
    }
}
