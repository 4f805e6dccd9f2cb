using System;

using SytaDor.EventLog;
using SytaDor.Util;

namespace GalroNex.EventLogViewer
{
    /// <summary>
    /// One row of the event log view: when the event was logged, its type and its details, taken
    /// from a decoded event log record.
    /// </summary>
    public class EventLogDisplayItem
    {
        /// <summary>
        /// Gets the time the event was logged (UTC).
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        /// <summary>
        /// Gets the translated name of the event type.
        /// </summary>
        public string EventType { get; private set; }

        /// <summary>
        /// Gets the translated details of the event.
        /// </summary>
        public string Details { get; private set; }

        /// <summary>
        /// Gets the numeric type code of the event (one of the NtiEventType values).
        /// </summary>
        public int EventTypeCode { get; private set; }

        /// <summary>
        /// Gets the decoded event the row was made from.
        /// </summary>
        public NtiEvent Event { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventLogDisplayItem"/> class.
        /// </summary>
        /// <param name="ne">The decoded event.</param>
        public EventLogDisplayItem(NtiEvent ne)
        {
            this.Event = ne;
            this.TimeStamp = DateTimeHelper.JavaTimeToDateTime(ne.TimeStamp);
            this.EventTypeCode = ne.EventType;
            // Records without a title are shown under the same placeholder the event type index
            // uses, so the row and its sort key match.
            this.EventType = ne.Title ?? Translator.Lang.GetString("@EventDataMapByEventType_Key_1");
            this.Details = ne.Details ?? string.Empty;
        }
    }
}
