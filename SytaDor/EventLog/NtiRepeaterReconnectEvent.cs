using System;
using System.IO;
using SytaDor.EventLog;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Represents an event detailing that a repeater initiated a reconnection.
    /// </summary>
    public class NtiRepeaterReconnectEvent : NtiEvent
    {
        public bool IsSupportsFirmwareVersion { get; set; }
        public string FirmwareVersion { get; set; }

        public const int EV_TYPE = 55;

        /// <summary>
        /// Translated once at construction, so existing instances keep the language that was active
        /// when they were created.
        /// </summary>
        public string EV_TITLE = Translator.Lang.GetString("@NtiRepeaterReconnectEvent_KEY_1");

        public NtiRepeaterReconnectEvent()
        {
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
            get
            {
                var retVal = Translator.Lang.GetString("@NtiRepeaterEvents_UnknownFirmwareVersion");
                // Uses the reported firmware text only when the flag is set; otherwise it shows
                // the translated unknown-version text.
                if(IsSupportsFirmwareVersion)
                {
                    retVal = FirmwareVersion;
                }
                
                // Placeholder 0 is the peer id, 1 is the translated reason and 2 is the firmware
                // text.
                return string.Format(Translator.Lang.GetString("@NtiRepeaterReconnectEventEx_Details"), 
                                     PeerId, Reason.Description(), retVal);
            }
        }

        /// <summary>
        /// Gets or sets the ID of the repeater that initiated a reconnection.
        /// </summary>
        public long PeerId { get; set; }

        /// <summary>
        /// Gets or sets the reason the reconnection occurred
        /// </summary>
        public NtiRepeaterReconnectReason Reason { get; set; }

        /// <summary>
        /// Write out the body of the event into the output stream.
        /// </summary>
        /// <param name="os">The output stream.</param>
        public override void EncodeBody(Stream os)
        {
            // The layout is: reason byte, 4-byte peer id, firmware flag byte, then the encoded
            // firmware version. DecodeBody reads the fields in this same order.
            os.WriteByte((byte)Reason);
            Trident.ByteShift.PutUint32(PeerId, os);
            os.WriteByte((byte)(IsSupportsFirmwareVersion ? 1 : 0));
            os.Write(Trident.ByteShift.NtiUtf8.Encode(FirmwareVersion));
        }

        /// <summary>
        /// Read the event from the input input stream.
        /// </summary>
        /// <param name="ios">The input stream.</param>
        public override void DecodeBody(Stream ios)
        {
            // A byte with no matching enum member, or -1 at end of stream, decodes as Unknown.
            var readByte = ios.ReadByte();
            if (!Enum.IsDefined(typeof (NtiRepeaterReconnectReason), readByte))
                Reason = NtiRepeaterReconnectReason.Unknown;
            else
                Reason = (NtiRepeaterReconnectReason)readByte;

            PeerId = Trident.ByteShift.GetUint32(ios);

            // Using decoding checks and extensions to maintain backwards compatibility
            IsSupportsFirmwareVersion = ios.ReadByte() == 1;
            FirmwareVersion = Trident.ByteShift.NtiUtf8.Decode(ios);
        }
    }
}
