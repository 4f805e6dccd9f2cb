/*
 * Carries per-endpoint RTP statistics: a site id, an occurrence count, a total packet count, and
 * the remote IP address and port. The address and port are held in NtiSequenceNumberInfo, whose
 * values are fixed by its constructor. Encoding and decoding share one field order: site id as
 * Uint16, both counts as Uint32, the raw address bytes, then the port as Uint16. Details turns
 * these into localized text with a percentage.
 */
using System.Net;

namespace SytaDor.EventLog
{
    public class NtiSequenceNumberInfo
    {
        public IPAddress Address { get; private set; }
        public int Port { get; private set; }

        public NtiSequenceNumberInfo(IPAddress address, int port)
        {
            Address = address;
            Port = port;
        }
    }

    public class NtiRtpOutOfOrderSequenceNumberEvent : NtiEvent
    {
        public const int EV_TYPE = 64;

        public int SiteId;

        public int TotalOccurrences;

        public int TotalPackets;

        public NtiSequenceNumberInfo SequenceNumberInfo;

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Translator.Lang.GetString("@NtiRtpOutOfOrderSequenceNumberEvent_KEY_1"); } }

        /// <summary>
        /// Site id 0 is displayed as N/A. The final argument is occurrences over packets times 100,
        /// truncated to an int, so 1 of 3 packets gives 33.33 and shows as 33.
        /// </summary>
        public override string Details { get { return string.Format(Translator.Lang.GetString("@NtiRtpOutOfOrderSequenceNumberEvent_KEY_2"), (SiteId == 0) ? "N/A" : SiteId.ToString(), SequenceNumberInfo.Address, SequenceNumberInfo.Port, TotalOccurrences, TotalPackets, (int)(((double)TotalOccurrences) / ((double)TotalPackets) * 100.0)); } }

        public override void EncodeBody(System.IO.Stream os)
        {
            Trident.ByteShift.PutUint16(SiteId, os);
            Trident.ByteShift.PutUint32(TotalOccurrences, os);
            Trident.ByteShift.PutUint32(TotalPackets, os);
            byte[] byteStream = SequenceNumberInfo.Address.GetAddressBytes();
            os.Write(byteStream, 0, byteStream.Length);
            Trident.ByteShift.PutUint16(SequenceNumberInfo.Port, os);
        }

        public override void DecodeBody(System.IO.Stream ios)
        {
            SiteId = Trident.ByteShift.GetUint16(ios);
            TotalOccurrences = (int)Trident.ByteShift.GetUint32(ios);
            TotalPackets = (int)Trident.ByteShift.GetUint32(ios);
            // The decoder takes a fixed four bytes for the address, which IPAddress treats as
            // IPv4; the port is read only after them.
            byte[] byteStream = new byte[4];
            ios.Read(byteStream, 0, byteStream.Length);
            int port = Trident.ByteShift.GetUint16(ios);

            SequenceNumberInfo = new NtiSequenceNumberInfo(new IPAddress(byteStream), port);
        }
    }
}
