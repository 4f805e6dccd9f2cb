using System;
using System.Collections.Generic;

namespace GalroNex.EventLogViewer
{
    /// <summary>
    /// Columns of the event log grid, in display order.
    /// </summary>
    public enum EVENT_DATA_COLUMNS
    {
        COL_EXPANDER,
        COL_TIMESTAMP,
        COL_EVENTTYPE,
        COL_DETAILS
    }

    /// <summary>
    /// Index of an event log file: each entry is a key taken from one event and the byte position
    /// of that event in the file, so a page of rows can be read without decoding the whole file.
    /// Long operations report their progress through the events below and stop early once
    /// Cancel is called.
    /// </summary>
    public abstract class EventDataMap
    {
        protected bool isReversed;
        protected volatile bool cancelOperation = false;
        protected bool isParsingError = false;

        public event EmptyParamDel IndexingStarted;
        public event IndexingCompletedHandler IndexingCompleted;
        public event ItemIndexedHandler ItemsIndexed;
        public event EmptyParamDel SortingStarted;
        public event EmptyParamDel SortingCompleted;

        /// <summary>
        /// Number of events in the map.
        /// </summary>
        public abstract int MapLength { get; }

        public EventDataMap(bool isReversed)
        {
            this.isReversed = isReversed;
        }

        /// <summary>
        /// Turns the order of the map around.
        /// </summary>
        public abstract void Reverse();

        /// <summary>
        /// Gets the byte positions of the events at map indexes startIndex to
        /// startIndex + length - 1, keyed by map index.
        /// </summary>
        public abstract Dictionary<int, long> GetBytePositions(int startIndex, int length);

        /// <summary>
        /// Stops the indexing, sorting or query in progress.
        /// </summary>
        public void Cancel()
        {
            cancelOperation = true;
        }

        protected void BroadcastIndexingStarted()
        {
            EmptyParamDel handler = IndexingStarted;
            if (handler != null)
                handler();
        }

        protected void BroadcastIndexingCompleted()
        {
            IndexingCompletedHandler handler = IndexingCompleted;
            if (handler != null)
                handler(this, new IndexingCompletedEventArgs(MapLength, isParsingError));
        }

        protected void BroadcastItemsIndexed(long pos, long len)
        {
            ItemIndexedHandler handler = ItemsIndexed;
            if (handler != null)
                handler(this, new ItemsIndexedEventArgs(pos, len));
        }

        protected void broadcastSortingStarted()
        {
            EmptyParamDel handler = SortingStarted;
            if (handler != null)
                handler();
        }

        protected void broadcastSortingCompleted()
        {
            EmptyParamDel handler = SortingCompleted;
            if (handler != null)
                handler();
        }
    }
}
