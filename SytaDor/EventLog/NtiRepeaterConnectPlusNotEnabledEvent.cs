using System.IO;
using SytaDor.EventLog;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Represents a connection attempt from a site and the site is not licensed to connect.
    /// </summary>
    public class NtiRepeaterConnectPlusNotEnabledEvent : NtiEvent
    {
        public const int EV_TYPE = 35;

        /// <summary>
        /// The title is translated once, when the instance is constructed. A later language change
        /// does not alter it for instances that already exist.
        /// </summary>
        public string EV_TITLE = Translator.Lang.GetString("@NtiRepeaterConnectPlusNotEnabledEvent_Title");

        /// <summary>
        /// The ID of a connection attempt on a site whose plus licenses are attempting to connect.
        /// </summary>
        public long PeerId { get; set; }

        public NtiRepeaterConnectPlusNotEnabledEvent()
        {
        }

        /// <summary>
        /// Lets the event be raised with a known peer id in one step.
        /// </summary>
        public NtiRepeaterConnectPlusNotEnabledEvent(long peerId)
        {
            PeerId = peerId;
        }

        /// <summary>
        /// Gets the unique numeric event type.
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
            get { return EV_TITLE; }
        }

        /// <summary>
        /// Gets the detailed description of the event.
        /// </summary>
        public override string Details
        {
            get { return string.Format(Translator.Lang.GetString("@NtiRepeaterConnectPlusNotEnabledEvent_Details"), PeerId); }
        }

        /// <summary>
        /// Write out the body of the event into the output stream.
        /// </summary>
        /// <param name="os">The output stream.</param>
        public override void EncodeBody(Stream os)
        {
            // The body is only the peer id, as a 4-byte unsigned value. Holding it in a long keeps
            // the full 0-4294967295 range without going negative.
            Trident.ByteShift.PutUint32(PeerId, os);
        }

        /// <summary>
        /// Read the event from the input input stream.
        /// </summary>
        /// <param name="ios">The input stream.</param>
        public override void DecodeBody(Stream ios)
        {
            PeerId = Trident.ByteShift.GetUint32(ios);
        }
    }
}
