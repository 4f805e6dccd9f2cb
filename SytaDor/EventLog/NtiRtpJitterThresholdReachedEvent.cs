/*
 * Carries RTP statistics for one remote endpoint: a site id, an occurrence count, a total packet
 * count, and the endpoint's IP address and port. NtiJitterInfo is an address/port pair whose
 * values are set only through its constructor; DecodeBody builds one after reading the address and
 * port. EncodeBody and DecodeBody share one field order: site id, occurrence count, packet count,
 * address bytes, then port. Both methods must keep that order.
 */
using System.Net;

namespace SytaDor.EventLog
{
    public class NtiJitterInfo
    {
        public IPAddress Address { get; private set; }
        public int Port { get; private set; }

        public NtiJitterInfo(IPAddress address, int port)
        {
            Address = address;
            Port = port;
        }
    }

    public class NtiRtpJitterThresholdReachedEvent : NtiEvent
    {
        public const int EV_TYPE = 65;

        public int SiteId;

        public int TotalOccurrences;

        public int TotalPackets;

        public NtiJitterInfo JitterInfo;

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Translator.Lang.GetString("@NtiRtpJitterThresholdReachedEvent_KEY_1"); } }

        public override string Details
        {
            // A site id of 0 prints as N/A. The last argument is the occurrence share as a whole
            // percent, truncated by the int cast: 3 occurrences in 40 packets give 7.5, shown as
            // 7.
            get { return string.Format(Translator.Lang.GetString("@NtiRtpJitterThresholdReachedEvent_KEY_2"), (SiteId == 0) ? "N/A" : SiteId.ToString(), JitterInfo.Address, JitterInfo.Port, TotalOccurrences, TotalPackets, (int)(((double)TotalOccurrences) / ((double)TotalPackets) * 100.0)); }
        }

        public override void EncodeBody(System.IO.Stream os)
        {
            Trident.ByteShift.PutUint16(SiteId, os);
            Trident.ByteShift.PutUint32(TotalOccurrences, os);
            Trident.ByteShift.PutUint32(TotalPackets, os);
            var byteStream = JitterInfo.Address.GetAddressBytes();
            os.Write(byteStream, 0, byteStream.Length);
            Trident.ByteShift.PutUint16(JitterInfo.Port, os);
        }

        public override void DecodeBody(System.IO.Stream ios)
        {
            SiteId = Trident.ByteShift.GetUint16(ios);
            TotalOccurrences = (int)Trident.ByteShift.GetUint32(ios);
            TotalPackets = (int)Trident.ByteShift.GetUint32(ios);
            // Exactly four address bytes are read, and IPAddress built from a four-byte array is
            // an IPv4 address.
            byte[] byteStream = new byte[4];
            ios.Read(byteStream, 0, byteStream.Length);
            int port = Trident.ByteShift.GetUint16(ios);

            JitterInfo = new NtiJitterInfo(new IPAddress(byteStream), port);
        }
    }
}
