using System;
using System.IO;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Base of every controller event-log record. A record is its type code (NtiEventType), the
    /// time it was logged and a body that each subclass encodes and decodes itself; the framing
    /// around the body (type code, time stamp, body length) belongs to NtiEventFactory.
    /// </summary>
    public abstract class NtiEvent
    {
        #region methods
        //-------------------------- methods ---------------------
        /// <summary>
        /// A new record is stamped with the current time; a decoded record gets the time stamp
        /// read from its header.
        /// </summary>
        protected NtiEvent()
        {
            TimeStamp = (long)DateTimeHelper.DateTimeToUnixTimestamp(DateTime.Now);
        }

        #endregion

        #region properties
        //----------------------- properties -----------------
        /// <summary>
        /// Time the event was logged, in Java time: milliseconds since 1970-01-01 UTC.
        /// </summary>
        public long TimeStamp { get; set; }

        /// <summary>
        /// The numeric type code of the record, one of the NtiEventType values (each subclass
        /// returns its EV_TYPE).
        /// </summary>
        public abstract int EventType { get; }

        /// <summary>
        /// Translated name of the event.
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// Translated text describing the event from the fields of its body.
        /// </summary>
        public abstract string Details { get; }

        #endregion

        #region REMOTE
        /// <summary>
        /// Writes the body of the record (without type code, time stamp or length).
        /// </summary>
        /// <param name="os">The output stream.</param>
        public abstract void EncodeBody(Stream os);

        /// <summary>
        /// Reads the body written by EncodeBody. The stream given holds exactly one body, so a
        /// body written by an older layout simply ends early.
        /// </summary>
        /// <param name="ios">The input stream.</param>
        public abstract void DecodeBody(Stream ios);

        #endregion REMOTE
    }
}
