using System.IO;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Represents an NTP Server Conflict Event.
    /// </summary>
    public class NtiNtpServerConflictEvent : NtiEvent
    {
        public const int EV_TYPE = 46;

        /// <summary>
        /// Gets or sets the first conflicting site.
        /// </summary>
        public int Site1 { get; set; }
        
        /// <summary>
        /// Gets or sets the second conflicting site.
        /// </summary>
        public int Site2 { get; set; }

        /// <summary>
        /// Gets the unique numeric event type for this event.
        /// </summary>
        public override int EventType
        {
            get { return EV_TYPE; }
        }

        /// <summary>
        /// Gets the event title.
        /// </summary>
        public override string Title
        {
            // These resource keys use a dot separator rather than the underscore used by the other
            // events. They must match the translation table exactly.
            get { return Translator.Lang.GetString("@NtiNscEvent.Title"); }
        }

        /// <summary>
        /// Gets the detailed description of the event.
        /// </summary>
        public override string Details
        {
            get { return string.Format(Translator.Lang.GetString("@NtiNscEvent.Detail"), Site1, Site2); }
        }

        /// <summary>
        /// Write out the body of the event into the output stream.
        /// </summary>
        /// <param name="os">The output stream.</param>
        public override void EncodeBody(Stream os)
        {
            // The body is Site1 then Site2, each as 16 bits, 4 bytes in all. DecodeBody reads them
            // in the same order; changing the order on one side only would swap the two sites in
            // the detail text.
            Trident.ByteShift.PutUint16(Site1, os);
            Trident.ByteShift.PutUint16(Site2, os);
        }

        /// <summary>
        /// Read the event from the input input stream.
        /// </summary>
        /// <param name="ios">The input stream.</param>
        public override void DecodeBody(Stream ios)
        {
            Site1 = Trident.ByteShift.GetUint16(ios);
            Site2 = Trident.ByteShift.GetUint16(ios);
        }
    }
}
