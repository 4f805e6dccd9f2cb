using System.IO;
using SytaDor.EventLog;
using SytaDor.Util;
using Trident;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Represents an event regarding a change in status for a site controller.
    /// </summary>
    public class NtiRepeaterChangedEvent : NtiEvent
    {
        public const int EV_TYPE = 54;

        public bool IsSupportsFirmwareVersion { get; set; }

        public string FirmwareVersion { get; set; }

        public NtiRepeaterChangedEvent()
        {
        }

        /// <summary>
        /// Gets the detailed description of the event.
        /// </summary>
        public override string Details
        {
            get
            {
                string ip = Ip.Replace("/", string.Empty);

                var retVal = Translator.Lang.GetString("@NtiRepeaterEvents_UnknownFirmwareVersion");
                
                // The firmware text is shown only when the flag is set. Otherwise the translated
                // unknown-version text is used.
                if (IsSupportsFirmwareVersion)
                {
                    retVal = FirmwareVersion;
                }

                return string.Format(Translator.Lang.GetString("@NtiRepeaterChangedEvent_Details"),
                                     IsConnected ? Translator.Lang.GetString("@NtiRepeaterEvent_KEY_2") : Translator.Lang.GetString("@NtiRepeaterEvent_KEY_3"),
                                     RepeaterNo, SlotNo, ip, Port, retVal);
            }
        }

        public bool IsConnected;

        public long RepeaterNo;

        public int SlotNo;

        public string Ip = "";

        public int Port;

        /// <summary>
        /// Write out the body of the event into the output stream.
        /// </summary>
        /// <param name="os">The output stream.</param>
        public override void EncodeBody(Stream os)
        {
            // The layout is: connected flag byte, 4-byte repeater number, slot byte, IP string
            // from StringByteShift, 2-byte port, firmware flag byte, then the encoded firmware
            // version. The firmware fields come last, after the older fields.
            os.WriteByte((byte)(IsConnected ? 1 : 0));
            ByteShift.PutUint32(RepeaterNo, os);
            os.WriteByte((byte)SlotNo);
            StringByteShift.PutString(Ip, os);
            ByteShift.PutUint16(Port, os);
            os.WriteByte((byte)(IsSupportsFirmwareVersion ? 1 : 0));
            os.Write(ByteShift.NtiUtf8.Encode(FirmwareVersion));
        }

        /// <summary>
        /// Read the event from the input input stream.
        /// </summary>
        /// <param name="ios">The input stream.</param>
        public override void DecodeBody(Stream ios)
        {
            // Any non-zero byte reads as connected, whereas the firmware flag below requires
            // exactly 1.
            IsConnected = ios.ReadByte() == 0 ? false : true;
            RepeaterNo = ByteShift.GetUint32(ios);
            SlotNo = ios.ReadByte();
            Ip = StringByteShift.GetString(ios);
            Port = ByteShift.GetUint16(ios);
            // Using decoding checks and extensions to maintain backwards compatibility
            IsSupportsFirmwareVersion = ios.ReadByte() == 1;
            FirmwareVersion = ByteShift.NtiUtf8.Decode(ios);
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
            get { return Translator.Lang.GetString("@NtiRepeaterEvent_KEY_4"); }
        }
    }
}
