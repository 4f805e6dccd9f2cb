/*
 * Decodes a client-initiated generic data call failure record and renders it as a localized title
 * and detail line. DecodeBody fills private fields from a fixed layout whose inline byte counts
 * add up to 29: a 16-byte call id; the source id, octet and UDP port; the target id, octet and
 * port; and a one-byte event code. Details reads those fields back, turns the id bytes into a Guid
 * string and the code into text through GdcEvTypeDesc, and returns an empty string if anything in
 * that path throws. Before DecodeBody runs, every field keeps its default, so the code reads as
 * DataPacketBroadcast, whose value is 0.
 */
using System;

namespace SytaDor.EventLog
{
    public class XrtClientInitGenericDataCallFailureEvent : NtiEvent
    {
        public const int EV_TYPE = 4102; // X010.00

        /// <summary>
        /// Raw call id, filled in place by DecodeBody and handed whole to the Guid constructor,
        /// which needs exactly 16 bytes.
        /// </summary>
        private byte[] GdcIdArray = new byte[16];
        /// <summary>
        /// Values are explicit and equal the wire byte read in DecodeBody; here 0x00 is a real
        /// event, DataPacketBroadcast, and there is no member meaning "none".
        /// </summary>
        public enum GdcEventType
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
        /// Assigned by a plain cast in DecodeBody with no IsDefined check, so it can hold a number
        /// outside the named members; GdcEvTypeDesc covers that case with its default branch.
        /// </summary>
        private GdcEventType GdcEvType;

        ///////////////////////////////////////////////////////
        #region NtiEvent members
        public override int EventType
        {
            get { return EV_TYPE; }
        }

        public override string Title
        {
            get { return Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_Title"); }
        }

        #endregion

        ///////////////////////////////////////////////////////
        #region Public Properities

        int SrcId { get; set; }
        /// <summary>
        /// These properties have default private access, so within this class only DecodeBody
        /// writes them and only Details reads them.
        /// </summary>
        byte SrcOctet { get; set; }
        int SrcUdpPort { get; set; }

        //for GdcEvType, see code above

        int TrgId { get; set; }
        byte TrgOctet { get; set; }
        int TrgUdpPort { get; set; }

        private string GdcEvTypeDesc(GdcEventType gdcEvType)
        {
            string desc = "";
            switch (gdcEvType)
            {
                case GdcEventType.DataPacketBroadcast:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_DataPacketBroadcast");
                    break;
                case GdcEventType.DataPacketScheduled:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_DataPacketScheduled");
                    break;
                case GdcEventType.DataPacketExpired:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_DataPacketExpired");
                    break;
                case GdcEventType.SourceUnknown:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_SourceUnknown");
                    break;
                case GdcEventType.SourceDisabled:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_SourceDisabled");
                    break;
                case GdcEventType.SourceNotAuthorized:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_SourceNotAuthorized");
                    break;
                case GdcEventType.DestinationUnknown:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_DestinationUnknown");
                    break;
                case GdcEventType.DestinationUnavailable:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_DestinationUnavailable");
                    break;
                case GdcEventType.DestinationDisabled:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_DestinationDisabled");
                    break;
                case GdcEventType.DestinationNotAuthorized:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_DestinationNotAuthorized");
                    break;
                case GdcEventType.UnsupportedPacketSize:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_UnsupportedPacketSize");
                    break;
                case GdcEventType.BroadcastFailedRetry:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_BroadcastFailed");
                    break;
                case GdcEventType.UnsupportedPacketTimetoLive:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_UnsupportedPacketTimeToLive");
                    break;
                // Reached by any value without a case, including -1 when DecodeBody hit end of
                // stream, because the enum cast there accepts any int.
                default:
                    desc = Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_ReasonUnknown");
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
                    string gdcEvTypeDesc = GdcEvTypeDesc(GdcEvType);

                    // The Guid constructor reads the first four bytes, then the next two pairs, as
                    // little-endian numbers, so bytes 00 01 02 … 0f print as
                    // 03020100-0504-0706-0809-0a0b0c0d0e0f.
                    System.Guid guid = new System.Guid(GdcIdArray);
                    string gdcIdString = guid.ToString();

                    // Positional arguments: {0} is the event text and {1} the call id; {2} to {4}
                    // are the source id, octet and port; {5} to {7} are the target id, octet and
                    // port. The localized template must keep these indexes.
                    _details = String.Format(Translator.Lang.GetString("@XrtGenericDataCallFailureEvent_Details"),
                          gdcEvTypeDesc,
                          gdcIdString,
                          SrcId.ToString(), SrcOctet.ToString(), SrcUdpPort.ToString(),
                          TrgId.ToString(), TrgOctet.ToString(), TrgUdpPort.ToString());
                }
                catch (Exception)
                {
                    // Any exception, such as a template that names an index beyond the eight
                    // arguments, gives an empty detail line instead of escaping from the property.
                    _details = "";
                }
                return _details;
            }
        }
        #endregion

        ///////////////////////////////////////////////////////
        #region Constructor
        public XrtClientInitGenericDataCallFailureEvent()
        {
        }
        #endregion

        ///////////////////////////////////////////////////////
        #region Body Encode/Decode
        public override void EncodeBody(System.IO.Stream os)
        {
        }

        /// <summary>
        /// The fields must be read in exactly this order because the stream carries no tags; the
        /// number before each name in the comments is its byte count.
        /// </summary>
        public override void DecodeBody(System.IO.Stream ios)
        {
            //16 GdcId
            Trident.ByteShift.ReadInput(ios, GdcIdArray, 0, GdcIdArray.Length);

            //3 SrcId
            SrcId = Trident.ByteShift.GetUint24FromBuf(ios);

            //1 SrcOctet
            SrcOctet = (byte)ios.ReadByte();

            //2 SrcUdpPort
            SrcUdpPort = Trident.ByteShift.GetUint16(ios);

            //3 TrgId
            TrgId = Trident.ByteShift.GetUint24FromBuf(ios);

            //1 TrgOctet
            TrgOctet = (byte)ios.ReadByte();

            //2 TrgUdpPort
            TrgUdpPort = Trident.ByteShift.GetUint16(ios);

            //1 GdcEvType
            GdcEvType = (GdcEventType)ios.ReadByte();
        }
        #endregion
    }
}
