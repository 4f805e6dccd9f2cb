/*
 * Checks the framing helpers: big-endian integers written and read back, the inverted CRC-16 over
 * a whole buffer, a slice and no bytes, and a site status list that the message builder encodes
 * and then decodes to the same entries.
 */
using System.IO;
using System.Linq;
using System.Text;
using SytaDor;
using SytaDor.SiteStatus;
using Trident;
using Xunit;

namespace GalroNex.Tests
{
    public class FramingTests
    {
        [Fact]
        public void BigEndianIntegersAreWrittenMostSignificantByteFirstAndReadBack()
        {
            var s = new MemoryStream();
            ByteShift.PutUint16(0x1234, s);
            ByteShift.PutUint24InBuf(0xABCDEF, s);
            ByteShift.PutUint32(0x01020304, s);
            // The 24-bit value takes exactly three bytes, so the 32-bit value starts at offset 5
            // and the stream holds nine bytes in all.
            Assert.Equal(new byte[] { 0x12, 0x34, 0xAB, 0xCD, 0xEF, 0x01, 0x02, 0x03, 0x04 }, s.ToArray());

            // The writes left the position at the end; without rewinding, the reads would start
            // past the data.
            s.Position = 0;
            Assert.Equal(0x1234, ByteShift.GetUint16(s));
            Assert.Equal(0xABCDEF, ByteShift.GetUint24FromBuf(s));
            Assert.Equal(0x01020304, ByteShift.GetUint32(s));
        }

        [Fact]
        public void Crc16CcittUsesPolynomial1021WithZeroStartAndInvertedResult()
        {
            // CRC-16/XMODEM of "123456789" is 0x31C3; the framing inverts it.
            Assert.Equal(0xCE3C, ByteShift.GetCrc16CCITT(Encoding.ASCII.GetBytes("123456789")));
            // Over a slice of a larger buffer only the slice counts; no bytes give the inverted start.
            Assert.Equal(0xCE3C, ByteShift.GetCrc16CCITT(Encoding.ASCII.GetBytes("xx123456789yy"), 2, 9));
            Assert.Equal(0xFFFF, ByteShift.GetCrc16CCITT(new byte[0]));
        }

        [Fact]
        public void ASiteStatusListIsReadBackAsItWasSent()
        {
            NnmSiteStatusListResp sent = new NnmSiteStatusListResp();
            sent.ssiList.Add(new SiteStatusInfo { SiteNo = 3, NetworkId = 12, IsConnected = true, TrafficSlots = 2, SiteAlias = "Harbour" });
            sent.ssiList.Add(new SiteStatusInfo { SiteNo = 4, NetworkId = 12, SiteAlias = "Hill" });
            NtiNetMsgBuilder builder = new NtiNetMsgBuilder();

            // The builder that encoded the frame also reads it back, and Next hands out the
            // decoded message.
            Assert.True(builder.Read(builder.Encode(sent)));
            NnmSiteStatusListResp read = (NnmSiteStatusListResp)builder.Next();

            // Only site number, network id and alias are compared, so IsConnected and TrafficSlots
            // are not checked here.
            Assert.Equal(new[] { "3 12 Harbour", "4 12 Hill" }, read.ssiList.Select(s => s.SiteNo + " " + s.NetworkId + " " + s.SiteAlias));
        }
    }
}
