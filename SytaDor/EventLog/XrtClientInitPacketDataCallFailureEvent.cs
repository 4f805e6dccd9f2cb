/*
 * Decodes a client-initiated packet data call failure record and renders it as a localized title
 * and detail line. DecodeBody reads a fixed layout whose inline byte counts add up to 23: a
 * 16-byte call id, a source id, a target id and a one-byte event code. Details reads those fields
 * back, converts the id bytes to a Guid string and the code to text through PdcEvTypeDesc, and
 * returns an empty string if any step throws. Until DecodeBody runs, the code is 0, which reads as
 * DataPacketBroadcast.
 */
using System;

namespace SytaDor.EventLog
{
    public class XrtClientInitPacketDataCallFailureEvent : NtiEvent
    {
        public const int EV_TYPE = 4103; // X010.00

        /// <summary>
        /// Raw call id that DecodeBody fills in place; the Guid constructor in Details needs
        /// exactly these 16 bytes.
        /// </summary>
        private byte[] PdcIdArray = new byte[16];
        /// <summary>
        /// Each explicit value equals the byte read in DecodeBody, and 0x00 is the real event
        /// DataPacketBroadcast rather than an empty marker.
        /// </summary>
        public enum PdcEventType
        {
            DataPacketBroadcast = 0x00,	// attempt to transmit data packet
            DataPacketScheduled = 0x01,	// attempt to transmit scheduled data
            DataPacketExpired = 0x02,	// data timetolive expired
            SourceUnknown = 0x03,	// source uniqueId not found in DB
            SourceDisabled = 0x04,	// source disabled in DB
            SourceNotAuthorized = 0x05,	// source not authorized in DB
            DestinationUnknown = 0x06,	// destination uniqueId not found in DB
            DestinationUnavailable = 0x07,	// destination not registered or idle
            DestinationDisabled = 0x08,	// destination disabled in DB
            DestinationNotAuthorized = 0x09,	// destination not authorized in DB
            UnsupportedPacketSize = 0x0a,	// data packet is too large
            BroadcastFailedRetry = 0x0b,	// broadcast failed all retry attempts
            UnsupportedPacketTimetoLive = 0x0c,	// data timetolive exceeds maximum
        };
        /// <summary>
        /// Filled by an unchecked enum cast in DecodeBody, so it may hold a number with no named
        /// member, which PdcEvTypeDesc handles in its default branch.
        /// </summary>
        private PdcEventType PdcEvType;

        ///////////////////////////////////////////////////////
        #region NtiEvent members
        public override int EventType
        {
            get { return EV_TYPE; }
        }

        public override string Title
        {
            get { return Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_Title"); }
        }

        #endregion

        ///////////////////////////////////////////////////////
        #region Public Properities

        int SrcId { get; set; }

        //for PdcEvType, see code above

        int TrgId { get; set; }

        private string PdcEvTypeDesc(PdcEventType pdcEvType)
        {
            string desc = "";
            switch (pdcEvType)
            {
                case PdcEventType.DataPacketBroadcast:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_DataPacketBroadcast");
                    break;
                case PdcEventType.DataPacketScheduled:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_DataPacketScheduled");
                    break;
                case PdcEventType.DataPacketExpired:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_DataPacketExpired");
                    break;
                case PdcEventType.SourceUnknown:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_SourceUnknown");
                    break;
                case PdcEventType.SourceDisabled:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_SourceDisabled");
                    break;
                case PdcEventType.SourceNotAuthorized:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_SourceNotAuthorized");
                    break;
                case PdcEventType.DestinationUnknown:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_DestinationUnknown");
                    break;
                case PdcEventType.DestinationUnavailable:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_DestinationUnavailable");
                    break;
                case PdcEventType.DestinationDisabled:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_DestinationDisabled");
                    break;
                case PdcEventType.DestinationNotAuthorized:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_DestinationNotAuthorized");
                    break;
                case PdcEventType.UnsupportedPacketSize:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_UnsupportedPacketSize");
                    break;
                case PdcEventType.BroadcastFailedRetry:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_BroadcastFailed");
                    break;
                case PdcEventType.UnsupportedPacketTimetoLive:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_UnsupportedPacketTimeToLive");
                    break;
                // Any value without a case lands here, including -1 from ReadByte at end of
                // stream, because the cast in DecodeBody accepts any int.
                default:
                    desc = Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_ReasonUnknown");
                    break;
            }
            return desc;
        }

        public override string Details
        {
            get
            {
                string _details = "";
                try
                {
                    string pdcEvTypeDesc = PdcEvTypeDesc(PdcEvType);

                    // The first four bytes and the next two pairs are read as little-endian
                    // numbers, so bytes 00 01 02 … 0f print as
                    // 03020100-0504-0706-0809-0a0b0c0d0e0f.
                    System.Guid guid = new System.Guid(PdcIdArray);
                    string pdcIdString = guid.ToString();

                    // Positional arguments: {0} is the event text, {1} the call id, {2} the source
                    // id and {3} the target id, so the localized template must use these indexes.
                    _details = String.Format(Translator.Lang.GetString("@XrtPacketDataCallFailureEvent_Details"),
                          pdcEvTypeDesc,
                          pdcIdString,
                          SrcId.ToString(), TrgId.ToString());
                }
                catch (Exception)
                {
                    // An exception anywhere above, such as a template that names a missing index,
                    // yields an empty detail line.
                    _details = "";
                }
                return _details;
            }
        }
        #endregion

        ///////////////////////////////////////////////////////
        #region Constructor
        public XrtClientInitPacketDataCallFailureEvent()
        {
        }
        #endregion

        ///////////////////////////////////////////////////////
        #region Body Encode/Decode
        public override void EncodeBody(System.IO.Stream os)
        {
        }

        /// <summary>
        /// The stream has no tags, so the order below is the layout; each comment gives the field's
        /// byte count.
        /// </summary>
        public override void DecodeBody(System.IO.Stream ios)
        {
            //16 PdcId
            Trident.ByteShift.ReadInput(ios, PdcIdArray, 0, PdcIdArray.Length);

            //3 SrcId
            SrcId = Trident.ByteShift.GetUint24FromBuf(ios);

            //3 TrgId
            TrgId = Trident.ByteShift.GetUint24FromBuf(ios);

            //1 PdcEvType
            PdcEvType = (PdcEventType)ios.ReadByte();
        }
        #endregion
    }
}
